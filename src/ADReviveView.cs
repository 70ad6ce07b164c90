/*
 * A popup that offers a rewarded video, first to revive and then to gain extra coins, with a
 * separate loading mode entered through ShowTRYAD. Start slides the title, watch button and score
 * into place and plays a one-shot soul animation, which Update swaps for "stand" once it ends. Two
 * flags, mExtraCoinsState and mTRYADMode, decide what both the close and the ad button do. A
 * failed revive video or an early close with enough score turns the same view into the extra-coins
 * offer instead of closing it.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using DragonBones;
#pragma warning disable 0618

public class ADReviveView : View<ADReviveView>
{
    public GameObject mRatObj;
    public GameObject mWacthBtnObj;
    public GameObject mLoadText;
    public GameObject mTitleText;
    public Text mTitle;
    public Text mScoreText;
    public UnityArmatureComponent mSoulAnim;

    /// <summary>
    /// Endless tween on the rat image in loading mode. It is killed before being recreated and on
    /// destroy, so no tween is left driving this view's transform.
    /// </summary>
    private Tweener mRatTweener;
    /// <summary>
    /// True while the one-shot "blow" animation plays, so that Update can poll for its end.
    /// </summary>
    private bool mSoulAnimState;
    private bool mExtraCoinsState;
    private bool mTRYADMode;
    /// <summary>
    /// Set by ShowTRYAD so that closing can log how many seconds the loading screen was shown.
    /// </summary>
    private float mShowTRYADTime;

    void Awake()
    {
        base.Awake();
    }

    void Start()
    {
        base.Start();
        InitAnim();
    }

    public override void Refresh()
    {
        base.Refresh();
    }

    void OnDestroy()
    {
        base.OnDestroy();
        // Cancels any pending Invoke calls on this component, such as the polling methods below,
        // before it is destroyed.
        CancelInvoke();
        if (mRatTweener != null)
        {
            mRatTweener.Kill();
        }
    }

    void Update()
    {
        // "blow" was started with a play count of 1, so isCompleted becomes true when it ends.
        // Clearing the flag makes the swap to "stand" happen once.
        if (mSoulAnimState && mSoulAnim.animation.isCompleted)
        {
            mSoulAnimState = false;
            mSoulAnim.armature.animation.Play("stand");
        }
        // Escape only acts while this view is the current one, so a view opened above it handles
        // the key itself.
        if (MainCanvas.Main.CurrentView is ADReviveView)
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                OnClickClose();
            }
        }
    }

    void InitAnim()
    {
        mScoreText.text = "Score:" + GameData.TempScore;
        // Each element starts off-screen and tweens home. SetUpdate(true) runs the tweens on
        // unscaled time, so they still play when Time.timeScale is zero.
        mTitleText.gameObject.transform.localPosition = new Vector3(-900, 245, 0);
        mTitleText.gameObject.transform.DOLocalMoveX(0, 0.4f).SetUpdate(true).SetEase(Ease.OutBack);
        mWacthBtnObj.gameObject.transform.localPosition = new Vector3(900, -250, 0);
        mWacthBtnObj.gameObject.transform.DOLocalMoveX(0, 0.4f).SetUpdate(true).SetEase(Ease.OutBack);
        mScoreText.gameObject.transform.localPosition = new Vector3(0, 600, 0);
        // The score drops from y 600 to -75 over 0.6 seconds with an elastic overshoot.
        mScoreText.gameObject.transform.DOLocalMoveY(-75, 0.6f).SetUpdate(true).SetEase(Ease.InOutElastic);
        mSoulAnim.armature.animation.Play("blow", 1);
        mSoulAnimState = true;
    }

    public void SetExtraCoinsState()
    {
        mExtraCoinsState = true;
        mTitle.text = "Gain Extra Coins";
        Analysis.LogDoubleGoldDlgShowEvent();
    }

    /// <summary>
    /// In loading mode, close just leaves. In the extra-coins state, it goes to settlement. In the
    /// revive state, a score below 6 also goes to settlement, while 6 or more becomes the
    /// extra-coins offer: a score of 5 closes, and a score of 6 re-offers.
    /// </summary>
    public void OnClickClose()
    {
        SoundUtils.PlayClick();
        if (!mTRYADMode)
        {
            if (mExtraCoinsState)
            {
                MainCanvas.Main.ReturnLastView();
                MainCanvas.Main.OpenPopupView(View<SettlementView>.Info);
            }
            else
            {
                if (GameData.TempScore < 6)
                {
                    MainCanvas.Main.ReturnLastView();
                    MainCanvas.Main.OpenPopupView(View<SettlementView>.Info);
                }
                else
                {
                    SetExtraCoinsState();
                    // Same widget switch as the failed-revive path: the offer is shown and the
                    // loading text and rat are hidden.
                    mWacthBtnObj.SetActive(true);
                    mSoulAnim.gameObject.SetActive(true);
                    mScoreText.gameObject.SetActive(true);
                    mLoadText.SetActive(false);
                    mRatObj.SetActive(false);
                }
            }
        }
        else
        {
            AppUtils.Instance.showLuck = false;
            MainCanvas.Main.ReturnLastView();
            // Logs the seconds since ShowTRYAD. For example, shown at 10.0 and closed at 13.5 logs
            // 3.5.
            Analysis.LogHomeSurpriseCloseClickEvent(Time.time - mShowTRYADTime);
        }
    }

    public void OnClickADBtn()
    {
        SoundUtils.PlayClick();
        if (mExtraCoinsState)
        {
            Analysis.LogDoubleGoldClickEvent();
            ShowExtraCoinsVideoAD();
        }
        else
        {
            Analysis.LogReviveClickEvent();
            ShowVideoAD();
        }
    }

    void ShowVideoAD()
    {
        // On success, the revive flag and death counter are reset, this popup is left, the
        // now-current view is closed and PopupView is entered. On failure, the player is offered
        // extra coins instead.
        AppUtils.Instance.ShowVideoAD(AppUtils.REVIVE_VIDEO_ID, (state) =>
        {
            if (state)
            {
                GameData.HasReviveAD = false;
                GameData.ContinuityDieTime = 0;
                MainCanvas.Main.ReturnLastView();
                MainCanvas.Main.CloseCurrentView();
                MainCanvas.Main.IntoView(View<PopupView>.Info);
                Analysis.LogReviveSuccessEvent();
            }
            else
            {
                SetExtraCoinsState();
                mWacthBtnObj.SetActive(true);
                mSoulAnim.gameObject.SetActive(true);
                mScoreText.gameObject.SetActive(true);
                mLoadText.SetActive(false);
                mRatObj.SetActive(false);
            }
        });
    }

    void PollingVideo()
    {
        // When the video is ready, CancelInvoke stops any repeated scheduling of this check before
        // the video is shown.
        if(AppUtils.Instance.IsVideoLoaded(AppUtils.REVIVE_VIDEO_ID))
        {
            CancelInvoke();
            ShowVideoAD();
        }
    }

    void ShowExtraCoinsVideoAD()
    {
        // Uses the same video id as the revive path.
        AppUtils.Instance.ShowVideoAD (AppUtils.REVIVE_VIDEO_ID, (state) =>
        {
            if (state)
            {
                GameData.HasReviveAD = false;
                GameData.ContinuityDieTime = 0;
                // The bonus is the score capped at 20. A score of 12 gives 12 coins, and a score
                // of 35 gives 20.
                int extraCoins = 20;
                if (GameData.TempScore <= 20)
                {
                    extraCoins = GameData.TempScore;
                }
                GameData.TempCoin += extraCoins;
                // The null check avoids invoking a delegate with no subscribers, which would
                // throw.
                if (DelegateCenter.onExtraCoins != null)
                {
                    DelegateCenter.onExtraCoins();
                }
                MainCanvas.Main.ReturnLastView();
                MainCanvas.Main.OpenPopupView(View<SettlementView>.Info);
                // Called after the settlement view has been opened, so its coin animation runs
                // with the bonus just added.
                View<SettlementView>.Current.StartExtraCoinsAnim(extraCoins);
                Analysis.LogDoubleGoldSuccessEvent();
            }
            else
            {
                // A failed or skipped video still reaches settlement, but without the bonus.
                MainCanvas.Main.ReturnLastView();
                MainCanvas.Main.OpenPopupView(View<SettlementView>.Info);
            }
        });
    }

    void PollingExtraCoinsVideo()
    {
        if (AppUtils.Instance.IsVideoLoaded(AppUtils.REVIVE_VIDEO_ID))
        {
            CancelInvoke();
            ShowExtraCoinsVideoAD();
        }
    }


    /// <summary>
    /// Switches the view to loading mode. It hides the offer widgets, shows the loading text and a
    /// moving rat, and asks for an interstitial whose callback leaves this view.
    /// </summary>
    public void ShowTRYAD()
    {
        AppUtils.Instance.showLuck = true;
        mTRYADMode = true;
        mShowTRYADTime = Time.time;
        AppUtils.Instance.LoadInerstitialAD(AppUtils.LUCK_INTERSTITIL_ID, () =>
        {
            MainCanvas.Main.ReturnLastView();
        });
        mTitleText.SetActive(false);
        mWacthBtnObj.SetActive(false);
        mSoulAnim.gameObject.SetActive(false);
        mScoreText.gameObject.SetActive(false);
        mLoadText.SetActive(true);
        mRatObj.SetActive(true);
        mRatObj.transform.localPosition = new Vector3(-320, 0, 0);
        // Killing the old tween first stops repeated calls from stacking tweens on the same
        // transform.
        if (mRatTweener != null)
        {
            mRatTweener.Kill();
        }
        // Moves the rat from x -320 to 320 every 1.5 seconds, restarting forever. The linear ease
        // keeps its speed steady.
        mRatTweener = mRatObj.transform.DOLocalMoveX(320, 1.5f).SetLoops(-1);
        mRatTweener.SetEase(Ease.Linear);
    }
}
