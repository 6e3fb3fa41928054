/*
 * Stores the chosen language in PlayerPrefs and raises OnLangChange after each save. Until a
 * language is chosen, the system language is used.
 */
using UnityEngine;

public static class Languages
{
    public enum Language
    {
        English, French, German, Portuguese, Russian, Spanish
    }

    public delegate void Callback(Language lang);
    public static event Callback OnLangChange;

    const string lang_key = "Languages:lang";

    public static Language GetLanguage()
    {
        string lang = PlayerPrefs.GetString(lang_key, Application.systemLanguage.ToString());

        // A system or stored name that isn't one of the six values, such as Italian, gives
        // English.
        if (System.Enum.IsDefined(typeof(Language), lang))
            return (Language)System.Enum.Parse(typeof(Language), lang);

        return Language.English;
    }

    public static void SetLanguage(Language lang)
    {
        PlayerPrefs.SetString(lang_key, lang.ToString());
        PlayerPrefs.Save();

        if (OnLangChange != null)
            OnLangChange(lang);
    }
}
