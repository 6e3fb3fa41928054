/*
 * Broadcasts through static events: enabling the blocker signals a lock, disabling it signals an
 * unlock, and any pointer click on it raises OnClick. Because the events are static, subscribers
 * hear every blocker instance alike.
 */
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine;

public class CanvasBlocker : MonoBehaviour, IPointerClickHandler
{
    public delegate void Callback(bool locked);

    public static event Callback OnCanvasLocked;
    private void OnEnable()
    {
        if (OnCanvasLocked != null)
        {
            OnCanvasLocked(true);
        }
    }
    private void OnDisable()
    {
        if (OnCanvasLocked != null)
        {
            OnCanvasLocked(false);
        }
    }

    public delegate void ActionCallback();

    public static event ActionCallback OnClick;
    
    private void Action()
    {
        if (OnClick != null)
        {
            OnClick();
        }
    }
    
    public void OnPointerClick(PointerEventData eventData)
    {
        Action();
    }
}
