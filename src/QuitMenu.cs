/*
 * Shows a quit confirmation panel when KeyListener reports Escape, and quits the application on
 * OK. Start hides the backdrop, disables the panel's raycaster and moves the panel to MenuShift.
 * After a hide animation ends, OnMenuAnimationComplete turns the music object, the "but"-tagged
 * colliders and the backdrop back on.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.SceneManagement;

public partial class QuitMenu : MonoBehaviour {

    public GameObject music;
    private bool isMoving;
    private bool menuShown;
    public GraphicRaycaster PanelRaycaster;
    public GameObject BackObject;
    public RectTransform QuitMenuPanel;
    public Image BackPanel;
    private Sequence seq;
    private Vector2 MenuShift = new Vector2(0, 1000);
	private float TargetAlpha = 0.8f;
	private float AnimationDuration = 0.25f;
	

	public void ProcessKey(KeyCode key)
	{
		if (key == KeyCode.Escape) {
			ShowMenu ();
		}
			
	}

    void Awake()
    {
    }
	// Use this for initialization
	void Start () {
        BackObject.SetActive(false);
        PanelRaycaster.enabled = false;
        BackPanel.color = new Color(0, 0, 0, 0);
        QuitMenuPanel.localPosition = MenuShift;
        isMoving = menuShown = false;
	}
	void OnEnable()
	{
		// Subscribed only while enabled; paired with the removal in OnDisable.
		KeyListener.OnKeyPressed += ProcessKey;
	}

	void OnDisable()
	{
		KeyListener.OnKeyPressed -= ProcessKey;
	}

    public void OkPressed()
    {
        Application.Quit();
    }

    public void CancelPressed()
    {
        // Cancel goes through ShowMenu, the same call Escape makes.
        ShowMenu();
    }

    void OnMenuAnimationComplete()
    {
        isMoving = false;
        // Restores only after hiding; each "but"-tagged object needs a BoxCollider or GetComponent
        // returns null.
        if (!menuShown)
        {
            music.SetActive(true);
            GameObject[] butList = GameObject.FindGameObjectsWithTag("but");
            foreach (GameObject gb in butList)
                gb.GetComponent<BoxCollider>().enabled = true;
            BackObject.SetActive(false);
        }
    } 
}
