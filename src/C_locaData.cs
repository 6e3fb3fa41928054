/*
 * Holds a location's piece positions and sprites and tracks which pieces are placed as a bit sum.
 * Each placed piece index adds its power of two, and the location counts as complete when the sum
 * reaches 7, or 15 when the fourth position is active.
 */
using System.Collections.Generic;
using UnityEngine;
public class C_locaData : MonoBehaviour
{
    public List<Transform> ml_pos;
    public List<Sprite> ml_sprite;
    public List<Sprite> ml_spritesmall;

    public List<float> ml_propor = new List<float>();

    private int m_progress = 0;
    private List<int> ml_progress = new List<int>();
    private int m_progressMax = 7;
    void Start()
    {
        ml_progress.Add(1);
        ml_progress.Add(2);
        ml_progress.Add(4);
        ml_progress.Add(8);

        if (ml_pos[ml_pos.Count - 1].gameObject.activeSelf)
            m_progressMax = 15;
    }

    public int f_GetCountSpriteMini()
    {
        return ml_spritesmall.Count;
    }

    public Vector2 f_GetCenterCurSprite(int _index)
    {
        return ml_pos[_index].gameObject.transform.position;
    }

    public void f_DestroyLoca()
    {
        Destroy(gameObject);
    }

    public bool f_GameProgress(int _progress)
    {
        ml_pos[_progress].GetComponent<SpriteRenderer>().sprite = ml_sprite[_progress];
        ml_pos[_progress].GetComponent<BoxCollider>().enabled = false;

        // Example: placing pieces 0, 2 and 1 adds 1, 4 and 2, reaching 7; with the fourth position
        // active, piece 3 must also add 8 to reach 15.
        m_progress += ml_progress[_progress];

        if (m_progress == m_progressMax)
            return true;

        return false;
    }
}
