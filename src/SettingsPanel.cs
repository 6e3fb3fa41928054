/*
 * Shows and hides a settings panel by scaling it between 0 and 1, together with a blocker object
 * whose CanvasBlocker click closes it. While the panel is open, the promo canvas is hidden and
 * "but"-tagged colliders are disabled. Each show or hide raises OnSettingsShown at once, before
 * any animation ends.
 */
using DG.Tweening;
using UnityEngine;

public class SettingsPanel : MonoBehaviour
{
    public delegate void Callback(bool is_shown);
    public static event Callback OnSettingsShown;

    public GameObject promoCanvas;

    private bool pannel_shown;
    public RectTransform pannel;
    public GameObject blocker;
    public float anim_duration = 0.2f;
    public Ease easing = Ease.InCubic;

    public void OnEnable()
    {
        // Starts hidden without animation each time the object is enabled; this also raises
        // OnSettingsShown(false).
        ShowPannel(false, false);
        CanvasBlocker.OnClick += OnBlockerClick;
    }

    public void OnDisable()
    {
        CanvasBlocker.OnClick -= OnBlockerClick;
    }

    void OnBlockerClick()
    {
        promoCanvas.SetActive(true);
        GameObject[] butList = GameObject.FindGameObjectsWithTag("but");
        for (int i = 0; i < butList.Length; i++)
            butList[i].GetComponent<BoxCollider>().enabled = true;
        ShowPannel(false);
    }

    void ShowPannel(bool param, bool use_tween = true)
    {
        pannel_shown = param;
        if (use_tween)
        {
            // Objects are activated before scaling up so the growth is visible, and deactivated
            // only after scaling down.
            if (pannel_shown)
                ActivatePanelObjects(pannel_shown);
            pannel.DOScale((pannel_shown) ? 1 : 0, anim_duration).SetEase(easing).OnComplete(delegate ()
            {
                // Reads the field when the tween ends, so if the panel was reopened during the
                // shrink its objects stay active.
                if (!pannel_shown)
                    ActivatePanelObjects(pannel_shown);
            });
        }
        else
        {
            pannel.localScale = (pannel_shown) ? Vector3.one : Vector3.zero;
            ActivatePanelObjects(pannel_shown);
        }
        if (OnSettingsShown != null)
            OnSettingsShown(param);
    }

    void ActivatePanelObjects(bool param)
    {
        pannel.gameObject.SetActive(param);
        blocker.SetActive(param);
    }

	

    /// <summary>
    /// Toggles the panel. Opening hides the promo canvas and disables the colliders of "but"-tagged
    /// objects so taps don't reach the scene behind; closing undoes both.
    /// </summary>
    public void OpenSettingsPannel()
    {
        // Uses the state before the toggle: an open panel turns the canvas and colliders back on,
        // a closed one turns them off.
        promoCanvas.SetActive(pannel_shown);
        GameObject[] butList = GameObject.FindGameObjectsWithTag("but");
        for (int i = 0; i < butList.Length; i++)
            butList[i].GetComponent<BoxCollider>().enabled = pannel_shown;
        ShowPannel(!pannel_shown);
    }

    void OnScaleComplete()
    {
        if (!pannel_shown)
            ActivatePanelObjects(pannel_shown);
    }
}
