/*
 * Plays a click sound and a short vibration whenever a Button on the same object is clicked or,
 * when there is no Button, a Toggle changes, provided the enabled field is true.
 */
using FenveFen;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ButtonClickSound : MonoBehaviour
{
    [HideInInspector]
    public bool enabled = true;

    private string ClickSound = "Button - Click";

    void Awake()
    {
        Button btn = GetComponent<Button>();

        // A Button takes priority; the Toggle is only looked up when no Button exists, so an
        // object with both reacts to the Button alone.
        if (btn)
        {
            btn.onClick.AddListener(() => PlayOnCLick());
        }
        else
        {
            Toggle tg = GetComponent<Toggle>();
            if (tg)
            {
                tg.onValueChanged.AddListener((bool param) => { PlayOnCLick(); });
            }
        }
    }

    void PlayOnCLick()
    {
        if (enabled)
        {
            AudioController.PlaySound(ClickSound);
            Vibration.Vibrate(10);
        }
    }
}
