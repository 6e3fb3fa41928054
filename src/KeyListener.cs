/*
 * Each enabled instance raises the shared static OnKeyPressed event with Escape on any frame
 * Escape goes down.
 */
using UnityEngine;

public class KeyListener : MonoBehaviour
{
    public delegate void Callback(KeyCode key);
    public static event Callback OnKeyPressed;

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape) && OnKeyPressed != null)
            OnKeyPressed(KeyCode.Escape);
    }
}
