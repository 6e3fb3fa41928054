/*
 * Keeps a language toggle in step with the chosen language: it is on only for its own language,
 * and switching it on sets that language.
 */
using UnityEngine;

public class LangToggle : ToggleButton
{
    public Languages.Language lang;

    void OnEnable()
    {
        SetState(Languages.GetLanguage());
        Languages.OnLangChange += SetState;
    }

    void OnDisable()
    {
        Languages.OnLangChange -= SetState;
    }

    void SetState(Languages.Language current_lang)
    {
        SetToggle(lang == current_lang);
    }

    protected override void OnValueChanged(bool param)
    {
        // Switching a toggle off directly is undone by re-reading the current language. Setting
        // the language already chosen does nothing.
        if (!param)
            SetState(Languages.GetLanguage());
        else if (lang != Languages.GetLanguage())
            Languages.SetLanguage(lang);
    }
}
