/*
 * Drives a single dragged piece from pickup to drop. f_Start sets the target and home points and
 * the sprite, then starts a scale-up, and Update makes the piece follow the pointer while the
 * button is held. On release the piece glides to the target if it is within 0.7 units of it,
 * otherwise back home, and on arrival it reports to the game and destroys itself.
 */
using UnityEngine;
using System.Collections;

public class C_selItem : MonoBehaviour
{
    public SpriteRenderer m_spRen;
    public AnimationCurve ac_curve;

    private Vector3 m_vec3;

    private Vector3 m_scaleFrom;
    private Vector3 m_scaleTo;

    private C_Game mc_game;
    private C_Enums.setItemFor me_selItemFor;

    private bool m_isBack = false;
    private Vector2 m_centerNOT = Vector2.zero;
    private Vector2 m_centerOK = Vector2.zero;
    private Vector3 m_centerResult = Vector3.zero;
    private float m_radius = 0.7f;
    private int m_indexSelItem;

    void Update()
    {
        // me_selItemFor advances from down (dragging) to up (gliding) to none, after which the
        // object is destroyed.
        if (me_selItemFor == C_Enums.setItemFor.down)
        {
            if (Input.GetMouseButton(0))
            {
                m_vec3 = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                transform.localPosition = new Vector3(m_vec3.x, m_vec3.y, transform.localPosition.z);
            }
            else if (Input.GetMouseButtonUp(0))
            {
                // Example: a release 0.5 units from m_centerOK counts as a hit, while 0.7 or more
                // sends the piece back.
                if (Vector2.Distance(transform.localPosition, m_centerOK) < m_radius)
                {
                    m_isBack = false;
                    mc_game.mc_view.mc_audio.f_PlayMovingOK();
                    m_centerResult = new Vector3(m_centerOK.x, m_centerOK.y, transform.position.z);
                }
                else
                {
                    m_isBack = true;
                    mc_game.mc_view.mc_audio.f_PlayMovingNOT();
                    m_centerResult = new Vector3(m_centerNOT.x, m_centerNOT.y, transform.position.z);
                }

                me_selItemFor = C_Enums.setItemFor.up;
            }
        }
        else if (me_selItemFor == C_Enums.setItemFor.up)
        {
            if (!m_isBack)
            {
                // A correct drop settles slowly at 2.1 units per second, while a rejected one
                // returns at 14.
                transform.localPosition = Vector3.MoveTowards(transform.localPosition, m_centerResult, Time.deltaTime * 2.1f);
            }
            else
                transform.localPosition = Vector3.MoveTowards(transform.localPosition, m_centerResult, Time.deltaTime * 14f);
            if (Vector2.Distance(transform.localPosition, m_centerResult) < 0.01f)
            {
                if (!m_isBack)
                {
                    // Random.Range with ints excludes the upper bound, so 8 to 20 stars burst
                    // around the placed piece.
                    int starCount = Random.Range(8, 21);
                    for (int i = 0; i < starCount; i++)
                    {
                        Instantiate(mc_game.mc_view._starOR, transform.localPosition + new Vector3(Random.Range(-0.55f, 0.55f), Random.Range(-0.55f, 0.55f), -0.1f), Quaternion.identity);
                    }

                    mc_game.f_GameProgress(m_indexSelItem);
                }
                else
                {
                    // A rejected piece calls f_SetOpacity(true) for its index instead of recording
                    // progress.
                    mc_game.f_SetOpacity(true, m_indexSelItem);
                }


                me_selItemFor = C_Enums.setItemFor.none;
                Destroy(gameObject);
            }
        }
    }

    public void f_Start(C_Game _mc_game, C_locaData _locaData, int _indexSelItem, Vector2 _centerOK, Vector2 _centerNOT)
    {
        me_selItemFor = C_Enums.setItemFor.down;
        mc_game = _mc_game;
        m_spRen.sprite = _locaData.ml_sprite[_indexSelItem];
        m_indexSelItem = _indexSelItem;

        m_centerNOT = _centerNOT;
        m_centerOK = _centerOK;

        // The piece starts at the location's per-piece proportion of the global scale and grows to
        // the full global scale.
        m_scaleFrom = Vector3.one * C_LocaPosition.m_proporScale * _locaData.ml_propor[_indexSelItem];
        m_scaleTo = Vector3.one * C_LocaPosition.m_proporScale;

        transform.localScale = m_scaleFrom;
        StartCoroutine("scaleUp");
    }

    private IEnumerator scaleUp()
    {
        float step = 0;

        // Step grows by 5 per second from the fixed start; if the starting x is already at least
        // the target, the loop never runs.
        while (transform.localScale.x < m_scaleTo.x)
        {
            step += (Time.deltaTime * 5f);
            transform.localScale = Vector3.MoveTowards(m_scaleFrom, m_scaleTo, step);
            yield return null;
        }
    }
}
