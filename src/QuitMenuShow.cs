/*
 * Opens or closes the quit menu with an animation. Opening shows the backdrop, enables the panel
 * raycaster, deactivates the music object and turns off colliders on every "but"-tagged object;
 * closing only disables the raycaster. Panel slide and shade fade run together, then
 * OnMenuAnimationComplete runs.
 */
using UnityEngine;
using DG.Tweening;

public partial class QuitMenu
{
    public void ShowMenu()
    {
        if (seq != null && isMoving)
        {
            // Kills a running animation, so a quick second call starts from wherever the panel
            // stopped.
            seq.Kill();
        }

        menuShown = !menuShown;

        if (menuShown)
        {
            BackObject.SetActive(true);
            PanelRaycaster.enabled = true;
            music.SetActive(false);
            GameObject[] butList = GameObject.FindGameObjectsWithTag("but");
            foreach (GameObject gb in butList)
                gb.GetComponent<BoxCollider>().enabled = false;
        }
        else
            PanelRaycaster.enabled = false;

        isMoving = true;
        seq = DOTween.Sequence();
        seq.Join(QuitMenuPanel.DOLocalMove(menuShown ? Vector2.zero : MenuShift, AnimationDuration));
        seq.Join(BackPanel.DOFade(menuShown ? TargetAlpha : 0, AnimationDuration));
        seq.AppendCallback(OnMenuAnimationComplete);
    }
}
