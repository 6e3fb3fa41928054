/*
 * Keeps the music, sound and vibration switches and two volumes in PlayerPrefs. Each switch is
 * stored as 1 or 0 and reads as on when never set; volumes default to 1. Changing music or sounds
 * also tells AudioController right away, while vibration is only stored and checked later by
 * Vibration.
 */
using UnityEngine;

public static class GameSettings
{
    const string music_key = "GameSettings:music";
    const string sounds_key = "GameSettings:sounds";
    const string vibro_key = "GameSettings:vibro";
    const string music_vol_key = "GameSettings:music_vol";
    const string sounds_vol_key = "GameSettings:sounds_vol";

    public static bool IsMusicEnabled()
    {
        // Only a stored 1 counts as on; any other stored number reads as off.
        return PlayerPrefs.GetInt(music_key, 1) == 1;
    }

    public static bool IsSoundsEnabled()
    {
        return PlayerPrefs.GetInt(sounds_key, 1) == 1;
    }

    public static bool IsVibroEnabled()
    {
        return PlayerPrefs.GetInt(vibro_key, 1) == 1;
    }

    public static void EnableMusic(bool enable)
    {
        Save(music_key, enable);
        AudioController.EnableMusic(enable);
    }

    public static void EnableSounds(bool enable)
    {
        Save(sounds_key, enable);
        AudioController.EnableSounds(enable);
    }

    public static void EnableVibro(bool enable)
    {
        Save(vibro_key, enable);
    }

    public static float GetMusicVol()
    {
        return PlayerPrefs.GetFloat(music_vol_key, 1f);
    }

    public static float GetSoundsVol()
    {
        return PlayerPrefs.GetFloat(sounds_vol_key, 1f);
    }

    static void Save(string key, bool enable)
    {
        PlayerPrefs.SetInt(key, enable ? 1 : 0);
        PlayerPrefs.Save();
    }
}
