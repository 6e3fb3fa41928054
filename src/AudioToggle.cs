/*
 * Binds a toggle to one of three game settings, chosen by ToggleType, with inverted meaning: the
 * toggle is on when the setting is disabled. OnEnable pulls the current setting into the toggle,
 * and OnValueChanged writes the negated toggle state back to the setting.
 */
using UnityEngine;

public class AudioToggle : ToggleButton
{
    public enum Toggles
    {
        Music = 0, Sounds = 1, Vibro = 2
    }

    public Toggles ToggleType;

    void OnEnable()
    {
        SetValues();
    }

    void SetValues()
    {
        // Stays false if ToggleType matches none of the three cases, so the toggle then shows off.
        bool value = false;

        switch (ToggleType)
        {
            case Toggles.Music:
                value = !GameSettings.IsMusicEnabled();

                break;
            case Toggles.Sounds:
                value = !GameSettings.IsSoundsEnabled();
             
                break;
            case Toggles.Vibro:
                value = !GameSettings.IsVibroEnabled();

                break;
        }

        SetToggle(value);
    }
    protected override void OnValueChanged(bool param)
    {
        switch (ToggleType)
        {
            case Toggles.Music:
                GameSettings.EnableMusic(!param);
                break;
            case Toggles.Sounds:
                GameSettings.EnableSounds(!param);
                break;
            case Toggles.Vibro:
                GameSettings.EnableVibro(!param);
                break;
        }
    }
}
