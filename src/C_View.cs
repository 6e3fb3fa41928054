/*
 * Routes input for both the menu and the game scene, with me_gameType choosing which behaviour
 * applies. Each left click casts a ray and dispatches on the hit collider's tag. Button hits go
 * through ClickBut, which maps a ButType to a scene switch, a purchase, the store page, a sound
 * toggle or an exit. In the game scene it also drags a grabbed fish sprite with the pointer until
 * release, keeping the fish's own z.
 */
using UnityEngine;

public class C_View : MonoBehaviour
{
    public GameObject _promoW;
    public GameObject _objMenu;
    public GameObject _objGame;
    public GameObject _starOR;

    public C_Game mc_game;
    public C_SceneFadeInOut mc_sceneFadeInOut;
    public C_Audio mc_audio;
    public SpriteRenderer _spRenSound;

    public Sprite _spriteSoundOn;
    public Sprite _spriteSoundOff;

    public C_Enums.GameType me_gameType;

    private Ray m_ray;
    private RaycastHit m_hit;
    private bool m_isStarData = false;

    private Transform m_transSeiItemFish;

    void Start()
    {
        // Hands the promo window to the rating module, then hides it whenever that module is
        // currently visible.
        RateMePlugin.RateMeModule.Instance.promoCanvas = _promoW;
        if (RateMePlugin.RateMeModule.Instance.Visible)
        {
            _promoW.SetActive(false);
        }

        // Seeds the "admob" preference with 1 only when it has never been written; f_Buy_Admob
        // later sets it to 0, and that value persists across runs.
        if (!PlayerPrefs.HasKey("admob"))
        {
            PlayerPrefs.SetInt("admob", 1);
        }

        f_SetSpriteSound(mc_audio.m_isSound);
    }

    public void f_Buy_Admob()
    {
        PlayerPrefs.SetInt("admob", 0);
    }

    void Update()
    {
        // Escape only acts in the game scene, where it stops playback and returns to the menu; in
        // the menu it is ignored here.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (me_gameType == C_Enums.GameType.game)
            {
                mc_audio.f_PlayBut();
                mc_audio.f_PlayStop();
                FenveFen.SceneLoader.Instance.SwitchToScene(FenveFen.Scenes.menu, FenveFen.SceneLoader.TransitionMethod.Default);
            }
        }

        if (Input.GetMouseButtonDown(0))
        {
            if (me_gameType == C_Enums.GameType.game)
            {
                m_ray = Camera.main.ScreenPointToRay(Input.mousePosition);

                // Only colliders within 15 world units of the camera along the ray are hit.
                if (Physics.Raycast(m_ray, out m_hit, 15))
                {
                    if (m_hit.collider.CompareTag("item"))
                    {
                        mc_audio.f_PlayScaleUP();
                        mc_game.f_CreateSelItem(Camera.main.ScreenToWorldPoint(Input.mousePosition), m_hit.collider.GetComponent<C_ButItem>().s_index);
                    }
                    else if (m_hit.collider.CompareTag("but"))
                    {
                        ClickBut(m_hit.collider.GetComponent<C_ButType>().f_Click());
                    }
                    else if (m_hit.collider.CompareTag("fish") && m_hit.collider.GetComponent<SpriteRenderer>().sprite.name.Contains("b") && m_transSeiItemFish == null)
                    {
                        // Reached only when the sprite name contains "b" and no fish is already
                        // held, so a second click cannot take over a drag in progress.
                        m_transSeiItemFish = m_hit.collider.transform;
                    }
                    else if (m_hit.collider.CompareTag("ball"))
                    {
                        mc_audio.f_PlayBallLup();
                        Destroy(m_hit.collider.gameObject);
                    }
                }
            }
            else if (me_gameType == C_Enums.GameType.menu)
            {
                m_ray = Camera.main.ScreenPointToRay(Input.mousePosition);

                if (Physics.Raycast(m_ray, out m_hit, 15))
                {
                    if (m_hit.collider.CompareTag("but"))
                    {
                        ClickBut(m_hit.collider.GetComponent<C_ButType>().f_Click());
                    }
                }
            }
        }

        // While the button stays down, the held fish follows the pointer in x and y, and its z is
        // kept from the fish itself.
        if (Input.GetMouseButton(0) && m_transSeiItemFish != null)
        {
            Vector3 vec3 = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            m_transSeiItemFish.position = new Vector3(vec3.x, vec3.y, m_transSeiItemFish.position.z);
        }

        // Releasing the button leaves the fish where it is and frees the slot so the next click
        // can grab another.
        if (Input.GetMouseButtonUp(0) && m_transSeiItemFish != null)
        {
            m_transSeiItemFish = null;
        }
    }

    void ClickBut(C_Enums.ButType _butType)
    {
        if (_butType == C_Enums.ButType.play)
        {
            FenveFen.SceneLoader.Instance.SwitchToScene(FenveFen.Scenes.game, FenveFen.SceneLoader.TransitionMethod.Default);
            mc_audio.f_PlayBut();
        }
        else if (_butType == C_Enums.ButType.admob)
        {
            BillingManager.Instance.Purchase("admob");
        }
        else if (_butType == C_Enums.ButType.rate)
        {
            Application.OpenURL("market://details?id=com.MiroRen.UPuzzle");
        }
        else if (_butType == C_Enums.ButType.music)
        {
            f_SetSpriteSound(mc_audio.f_ChangeStateSound());
            mc_audio.f_PlayBut();
        }
        else if (_butType == C_Enums.ButType.exit)
        {
            if (me_gameType == C_Enums.GameType.game)
            {
                // When the rating dialogue should show, the rating scene is loaded with "menu"
                // stored as the scene to continue to; otherwise the menu loads directly. The
                // sounds and the fade are started after the switch is requested in both cases.
                if (RateMePlugin.RateMeModule.Instance.ShowDialogue(true,false))
                {
                    RateMePlugin.RateMeModule.Instance.nextScene = "menu";
                    FenveFen.SceneLoader.Instance.SwitchToScene(FenveFen.Scenes.RateMe, FenveFen.SceneLoader.TransitionMethod.Default);
                }
                else
                {
                    FenveFen.SceneLoader.Instance.SwitchToScene(FenveFen.Scenes.menu, FenveFen.SceneLoader.TransitionMethod.Default);
                }
                mc_audio.f_PlayBut();
                mc_audio.f_PlayStop();
                mc_sceneFadeInOut.f_ScenaFader("FADE_goMenu", gameObject);
            }
            else if (me_gameType == C_Enums.GameType.menu)
            {
                Application.Quit();
            }
        }
    }

    public void FADE_goMenu()
    {
    }

    public void f_SetSpriteSound(bool _isSound)
    {
        // A missing sound icon renderer is tolerated; the call then changes nothing.
        if (_spRenSound == null)
        {
            return;
        }

        _spRenSound.sprite = _isSound ? _spriteSoundOn : _spriteSoundOff;
    }

    /// <summary>
    /// Spawns one star at a random point within x ±1.55 and y ±0.95 every 1 to 5.5 seconds, for as
    /// long as m_isStarData stays true.
    /// </summary>
    private System.Collections.IEnumerator StarData()
    {
        m_isStarData = true;

        while (m_isStarData)
        {
            yield return new WaitForSeconds(Random.Range(1f, 5.5f));
            Instantiate(_starOR, new Vector3(Random.Range(-1.55f, 1.55f), Random.Range(-0.95f, 0.95f), -0.1f), Quaternion.identity);
        }
    }
}
