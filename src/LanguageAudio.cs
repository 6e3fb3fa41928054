/*
 * Loads "Sounds/<language>/<name>", such as "Sounds/French/name". Only when common is true does it
 * fall back to "Sounds/<name>", and it returns null if neither exists.
 */
using UnityEngine;

public static class LanguageAudio
{
    public static AudioClip GetSoundByName(string name, bool common)
    {
        AudioClip clip = Resources.Load<AudioClip>("Sounds/" + Languages.GetLanguage() + "/" + name);

        if (clip == null && common)
            clip = Resources.Load<AudioClip>("Sounds/" + name);

        return clip;
    }
}
