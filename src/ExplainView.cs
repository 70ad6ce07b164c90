/*
 * An explanation panel that bounces into place when the view starts and slides up out of sight
 * when closed. The previous view is restored only after that slide ends.
 */
using UnityEngine;
using DG.Tweening;

#pragma warning disable 0618

public class ExplainView : View<ExplainView> {

    #region values

    public GameObject ExplainObj;

    private Sequence mSequence;

    /// <summary>
    /// Local y the panel slides to on close, far enough up to leave the screen.
    /// </summary>
    private const float TopHight = 900f;

    #endregion

    #region functions

    void Awake()
    {
        base.Awake();
    }

    void Start()
    {
        base.Start();

        // Steps the panel to y -130, then -20, then 0 over 0.4 seconds in total. It runs on
        // unscaled time, so it plays while the game is paused.
        mSequence = DOTween.Sequence()
                .Append(ExplainObj.transform.DOLocalMoveY(-130f, 0.1f))
                .Append(ExplainObj.transform.DOLocalMoveY(-20f, 0.1f))
                .Append(ExplainObj.transform.DOLocalMoveY(0f, 0.2f))
                .SetUpdate(true);
    }

    public override void Refresh()
    {
        base.Refresh();
    }

    void Update()
    {
        if (!(MainCanvas.Main.CurrentView is ExplainView)) return;

        if (Input.GetKeyDown(KeyCode.Escape))
        {
            OnClickCloseBtn();
        }
    }

    public void OnClickCloseBtn()
    {
        // Stops the entry bounce so it does not fight the exit slide if the panel is closed
        // mid-entry.
        mSequence.Kill();
        // The view is returned only in OnComplete, so the panel finishes leaving before the
        // previous view comes back.
        ExplainObj.transform.DOLocalMoveY(TopHight, 0.2f).SetEase(Ease.Linear).SetUpdate(true).OnComplete(() =>
        {
            MainCanvas.Main.ReturnLastView();
        });
    }

    #endregion
}
