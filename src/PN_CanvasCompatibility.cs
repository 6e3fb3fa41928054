/*
 * Button handlers for a push-message canvas: news opens the push scene only when the service
 * reports news to show, action runs the service's action, and menu returns to the loader's first
 * scene, captured in Awake.
 */
using UnityEngine;
using FenveFen;

public class PN_CanvasCompatibility : MonoBehaviour
{
    Scenes menu_scene;
    void Awake()
    {
        menu_scene = SceneLoader.Instance.first_scene; 
    }
    void OnEnable()
    {

    }

    public void NewsBtn()
    {
        if (ObtavelPushService.PSShowNews(true))
        {
            SceneLoader.Instance.SwitchToScene(Scenes.Push);
        }
    }

    public void ActionBtn()
    {
        Debug.Log("ActionBtn");
        ObtavelPushService.PSRunAction();
    }

    public void MenuButton()
    {
        SceneLoader.Instance.SwitchToScene(menu_scene);
    }
}
