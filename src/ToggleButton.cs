/*
 * Base for toggle scripts: on Awake it caches the Toggle and routes its value changes to
 * OnValueChanged. SetToggle sets the state.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Toggle))]
public abstract class ToggleButton : MonoBehaviour
{
    Toggle toggle;

    void Awake()
    {
        toggle = GetComponent<Toggle>();
        toggle.onValueChanged.AddListener(OnValueChanged);
    }

    public void SetToggle(bool value)
    {
        toggle.isOn = value;
    }

    protected abstract void OnValueChanged(bool param);
}
