/*
 * Slides a panel out by its own width and height along slide_direction and back, optionally
 * rotating Rotator by 180 degrees, with one DOTween sequence per toggle. When the panel holds a
 * ScrollRect, opening it scrolls to the LangToggle of the current language. Init, called from
 * Start, puts the panel and rotator back at rest.
 */
using DG.Tweening;
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class SlidingPanel:MonoBehaviour
{

    protected bool sliderShown;
    protected bool isMoving;
    protected RectTransform Slider;
    public RectTransform Rotator;
    private ScrollRect scroller;
    [Tooltip("Set y = 1 to slide up or y = -1 to slide down")]
    public Vector2 slide_direction;
    public float sliderDeuration=0.5f;
    private Sequence seq;
    public LangToggle[] children;
    public float scroll_pos;

    void Update()
    {
        // Mirrors the scroller position into a public field each frame.
        if(scroller)
            scroll_pos = scroller.verticalNormalizedPosition;
    }

    void Awake()
    {
        Slider = GetComponent<RectTransform>();
        scroller = GetComponentInChildren<ScrollRect>();
        if (scroller != null)
            children = scroller.content.GetComponentsInChildren<LangToggle>(false);
        else
            Debug.Log("Scroller is null, not lang panel");
    }

    public virtual void Init()
    {
        isMoving = sliderShown = false;
        if (Rotator != null)
            Rotator.localRotation = Quaternion.identity;
        if (Slider != null)
            Slider.localPosition = Vector3.zero;
    }

    // Use this for initialization
    void Start()
    {
        Init();
    }

   
    public void ShowMenu()
    {
        // Toggling during a slide kills the running sequence; the new one tweens from wherever the
        // panel stopped.
        if (seq != null && isMoving)
        {
            seq.Kill();  
        }

        sliderShown = !sliderShown;
        //If slider shown, move scroll to active lang toggle
        //Scroll pos for slider shown

        if (sliderShown && scroller != null && children != null && children.Length>0) {
            Languages.Language lang_to_scroll = Languages.GetLanguage();
            // Stays -1 when no toggle matches the language, and then no scroll is started.
            int child = -1;
            for (int i = 0; i < children.Length; i++) {
                if (children [i].lang == lang_to_scroll) {
                    child = i;
                    break;
                }
            }

            if (child >= 0) {
                StartCoroutine (ScrollToActive (GetScrollPos (child)));
            }
        }

        isMoving = true;
        seq = DOTween.Sequence();
        if (Rotator != null)
            seq.Join(Rotator.DOLocalRotate(sliderShown ? new Vector3(0,0,180) : Vector3.zero, sliderDeuration));
        if (Slider != null)
        {
            // Target is size times direction: with height 400 and slide_direction (0, 1) the panel
            // moves to (0, 400); closing returns it to the origin.
            seq.Join(Slider.DOLocalMove(new Vector2(sliderShown ? Slider.rect.width*slide_direction.x : 0, sliderShown ? Slider.rect.height * slide_direction.y : 0), sliderDeuration).SetEase(Ease.InCubic));
        }
        // Appended after the joined tweens, so isMoving clears only when both have finished.
        seq.AppendCallback(delegate ()
        {
            isMoving = false;
        });
    }

    /// <summary>
    /// Maps an item index to verticalNormalizedPosition, where 1 is the top. The first item gives 1
    /// and the last gives 0. Others use 1 - i/(n-1), so 5 items at index 2 give 0.5.
    /// </summary>
    private float GetScrollPos(int active_item){
        float scroll_pos;
        // With a single item, index 0 takes this branch, so the division by n-1 never sees zero.
        if (active_item == 0) {
            scroll_pos = 1f;
        } else if (active_item == (children.Length-1)) {
            scroll_pos = 0f;
        } else {
            scroll_pos = 1f - ((float)active_item / (children.Length-1));
        }

        return scroll_pos;
    }

    private IEnumerator ScrollToActive(float pos){
        yield  return new WaitForEndOfFrame ();
        // Set at end of frame rather than inside ShowMenu, after the rest of that frame's updates.
        scroller.verticalNormalizedPosition = pos;

    }

    private void OnSlideComplete()
    {
        isMoving = false;
    }
}
