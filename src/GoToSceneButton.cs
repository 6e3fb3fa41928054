/*
 * Loads the scene chosen in the inspector when the attached button is clicked.
 */
using FenveFen;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Button))]
public class GoToSceneButton : ButtonClickHandler
{
    public Scenes target;

    protected override void OnButtonCLick()
    {
        SceneLoader.Instance.SwitchToScene(target);
    }
}
