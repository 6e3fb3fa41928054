/*
 * Base for button scripts: on Awake it routes the Button's clicks to OnButtonCLick.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Button))]
public abstract class ButtonClickHandler : MonoBehaviour
{
    void Awake()
    {
        GetComponent<Button>().onClick.AddListener(OnButtonCLick);
    }

    protected abstract void OnButtonCLick();
}
