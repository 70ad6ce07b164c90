/*
 * Runs a selection screen that offers 50 coins for watching a rewarded video and then locks that
 * offer behind a countdown of 3 hours 59 minutes. On Start it subtracts the time since the screen
 * last closed from the stored hours and minutes, then starts a one-second coroutine that counts
 * seconds and minutes down. Refresh re-reads GameData.VideoAvailable, and that flag decides
 * whether the dialog shows the watch panel or the locked panel. The coin label follows the
 * onUseGold event, which is subscribed in Start and removed in OnDestroy.
 */
using System;
using System.Collections;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class SelectView : View<SelectView>
{
    public GameObject mDialogView;
    public GameObject mWacthObj;
    public GameObject mUnWacthObj;
    public GameObject mGainObj;
    public GameObject mWacthADBtnObj;
    public GameObject mDialogViewBg;

    public Text mTimeText;
    public Text mCoinText;
    public Text mNameText;
    public Text mScoreText;

    /// <summary>
    /// Counts up from 1 to 60 each minute, and the label shows 60 - cntSeconds, so a value of 1
    /// displays as 59 seconds.
    /// </summary>
    int cntSeconds = 1;
    /// <summary>
    /// Mirrors GameData.VideoAvailable == 1 and is set only in Refresh; OnClickVideoAD uses it to
    /// choose the dialog panel.
    /// </summary>
    bool mVideoAvailable = true;

    #region Unity lifecycle

    void Awake()
    {
        base.Awake();
    }

    void Start()
    {
        base.Start();
        // 获得剩余时间
        RemainTime();
        // RemainTime runs before the coroutine starts so that it ticks from the stored time after
        // elapsed minutes are removed.
        StartCoroutine(CountDown());
        Refresh();

        UpdateCoinText();
        InitAnim();

        DelegateCenter.onUseGold += OnUseGold;
    }

    void OnDestroy()
    {
        base.OnDestroy();
        // Saves the close time as a tick string, which RemainTime parses with long.Parse on the
        // next Start.
        GameData.LastDate = DateTime.Now.Ticks.ToString();

        DelegateCenter.onUseGold -= OnUseGold;
    }

    #endregion

    #region Function

    public override void Refresh()
    {
        base.Refresh();

        if (GameData.VideoAvailable == 1)
        {
            mVideoAvailable = true;  // 可以观看 
        }
        else
        {
            mVideoAvailable = false; // 不可观看
            // The countdown label is redrawn only while the offer is locked.
            SetTime();
        }
    }

    private void InitAnim()
    {
        // Each element starts off-screen at x -900 and slides in with an OutBack overshoot;
        // SetUpdate(true) lets the tween ignore Time.timeScale. The 0.1 and 0.2 second delays
        // stagger the arrivals.
        mNameText.gameObject.transform.localPosition = new Vector3(-900, 303, 0);
        mNameText.gameObject.transform.DOLocalMoveX(0, 0.4f).SetUpdate(true).SetEase(Ease.OutBack);
        mScoreText.gameObject.transform.localPosition = new Vector3(-900, 226, 0);
        mScoreText.gameObject.transform.DOLocalMoveX(0, 0.4f).SetUpdate(true).SetDelay(0.1f).SetEase(Ease.OutBack);

        mCoinText.gameObject.transform.localPosition = new Vector3(-900, 300, 0);
        mCoinText.gameObject.transform.DOLocalMoveX(-507, 0.4f).SetUpdate(true).SetEase(Ease.OutBack);
        mWacthADBtnObj.transform.localPosition = new Vector3(-900, 178, 0);
        mWacthADBtnObj.transform.DOLocalMoveX(-477, 0.4f).SetUpdate(true).SetDelay(0.2f).SetEase(Ease.OutBack);
    }


    void OnUseGold(int gold)
    {
        mCoinText.text = string.Empty + GameData.Coin;
    }

    void UpdateCoinText()
    {
        mCoinText.text = string.Empty + GameData.Coin;
    }

    #endregion

    void Update()
    {
        // Escape is handled only while this view is the current one.
        if (!(MainCanvas.Main.CurrentView is SelectView))
        {
            return;
        }

        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // An open dialog takes Escape first, so one press closes the dialog and a second press
            // closes the view.
            if (mDialogView.activeSelf)
            {
                OnClickDialogClose();
            }
            else
            {
                OnClickClose();
            }
        }
    }

    #region Click Event

    public void OnClickVideoAD()
    {
        SoundUtils.PlayClick();
        ShowDialogView(mVideoAvailable);

        Analysis.LogWatchVideoForGoldEvent();
    }

    public void OnClickLockStart()
    {
        SoundUtils.PlayClick();
        MainCanvas.Main.OpenPopupView(UnlockView.Info);

        Analysis.LogUnlockClickFromSelectEvent();
    }

    public void OnClickStart()
    {
        SoundUtils.PlayStart();
        MainCanvas.Main.ReturnLastView(1);

        // Score and revive-ad state are reset before the game view opens.
        GameData.GameScore = 0;
        GameData.HasReviveAD = true;
        MainCanvas.Main.IntoView(PopupView.Info);

        Analysis.LogGameStartClickFromSelViewEvent();
        Analysis.LogNewGameStartEvent();
    }

    public void OnClickLock()
    {
        SoundUtils.PlayClick();
        MainCanvas.Main.OpenPopupView(UnlockView.Info);
    }

    public void OnClickClose()
    {
        SoundUtils.PlayClick();
        MainCanvas.Main.ReturnLastView(1);

        View < MainMenuView >.Current.ShowMenuView(true);
    }

    public void OnClickDialogClose()
    {
        SoundUtils.PlayClick();

        mDialogView.transform.GetComponent<Image>().DOFade(0, 0.2f);
        // The dialog rises 900 units while fading and is deactivated only on completion, so the
        // exit animation stays visible.
        mDialogView.transform.DOLocalMoveY(900, 0.2f).SetEase(Ease.Linear).SetUpdate(true)
            .OnComplete(() =>
        {
            mDialogView.SetActive(false);
        });

        Analysis.LogWatchVideoForGoldCancelEvent();
    }

    public void OnClickADBtn()
    {
        SoundUtils.PlayClick();

        // The reward is granted only when the callback reports true, while the confirm event below
        // is logged whatever the result.
        AppUtils.Instance.ShowVideoAD(AppUtils.REVIVE_VIDEO_ID, (state) => {
            if (state)
            {
                OnReward();

                Analysis.LogWatchVideoForGoldSuccessEvent();
            }
        });

        Analysis.LogWatchVideoForGoldConfirmEvent();
    }

    public void OnReward()
    {
        // Grants 50 coins and restarts the lock at 3h59m with cntSeconds 1, so SetTime, reached
        // through Refresh, shows 03:59:59.
        GameData.ChangeCoin(50);

        GameData.DailyRewardDate = DateTime.Now.Date;
        GameData.RemainHour = 3;
        GameData.RemainMinute = 59;
        GameData.VideoAvailable = 0;
        cntSeconds = 1;

        Refresh();
        ShowDialogGain();
        UpdateCoinText();
    }

    #endregion


    #region Dialog

    void ShowDialogView(bool canWacth)
    {
        mDialogView.transform.GetComponent<Image>().DOFade(1, 0.1f);
        mDialogView.transform.localPosition = new Vector3(0, 0, 0);
        mDialogViewBg.transform.localPosition = new Vector3(0, 900, 0);

        // Drops the panel from y 900, overshoots to -130, bounces to 40 and -20, then settles at
        // 0, taking 0.4 seconds in total.
        DOTween.Sequence()
            .Append(mDialogViewBg.transform.DOLocalMoveY(-130, 0.15f))
            .Append(mDialogViewBg.transform.DOLocalMoveY(40, 0.1f))
            .Append(mDialogViewBg.transform.DOLocalMoveY(-20, 0.1f))
            .Append(mDialogViewBg.transform.DOLocalMoveY(0, 0.05f)).SetUpdate(true);

        mDialogView.SetActive(true);
        if (canWacth)
        {
            mWacthObj.SetActive(true);
            mUnWacthObj.SetActive(false);
            mGainObj.SetActive(false);
        }
        else
        {
            mWacthObj.SetActive(false);
            mUnWacthObj.SetActive(true);
            mGainObj.SetActive(false);
        }
    }

    void ShowDialogGain()
    {
        mDialogView.SetActive(true);

        mWacthObj.SetActive(false);
        mUnWacthObj.SetActive(false);
        mGainObj.SetActive(true);
    }



    #endregion


    #region 剩余时间控制
    public void RemainTime()
    {
        // Example: a stored 2h10m with the screen closed 75 minutes ago gives 130 - 75 = 55,
        // stored as 0h55m. Partial minutes are truncated.
        long passedTicks = DateTime.Now.Ticks - long.Parse(GameData.LastDate);
        int passedMinutes = (int)(passedTicks / TimeSpan.TicksPerMinute);
        int remainMinutes = GameData.RemainHour * 60 + GameData.RemainMinute - passedMinutes;
        if (remainMinutes <= 0)
        {
            // On unlock the stored hour and minute are left unchanged.
            GameData.VideoAvailable = 1;
        }
        else
        {
            GameData.RemainHour = remainMinutes / 60;
            GameData.RemainMinute = remainMinutes % 60;
            SetTime();
        }
    }


    public void SetTime()
    {
        // The hour always gets a leading "0", while the minute and second get one only below 10.
        // For example, 3h5m with cntSeconds 1 gives "03:05:59 to unlock".
        string hourstr = "0" + GameData.RemainHour;
        string minutestr = string.Empty + GameData.RemainMinute;
        if (GameData.RemainMinute < 10)
        {
            minutestr = "0" + GameData.RemainMinute;
        }
        string secondstr = string.Empty + (60 - cntSeconds);
        if (60 - cntSeconds < 10)
        {
            secondstr = "0" + secondstr;
        }
        mTimeText.text = hourstr + ":" + minutestr + ":" + secondstr + " to unlock";
    }

    IEnumerator CountDown()
    {
        while (true)
        {
            if (cntSeconds >= 60)
            {
                cntSeconds = 1;
                // After 60 ticks a minute elapses, and at 0h1m the offer unlocks instead of
                // reaching 0:00. A zero minute borrows from the hour, so 1h00m becomes 0h59m.
                if (GameData.RemainHour == 0 && GameData.RemainMinute == 1)
                {
                    GameData.VideoAvailable = 1;
                }
                else
                {
                    if (GameData.RemainMinute > 0)
                    {
                        GameData.RemainMinute--;
                    }
                    else
                    {
                        GameData.RemainMinute = 59;
                        GameData.RemainHour--;
                    }
                }
                // Refresh updates the availability flag and redraws the time if the offer is still
                // locked.
                Refresh();
            }
            else
            {
                cntSeconds++;
                SetTime();
            }
            yield return new WaitForSeconds(1);
        }
    }
    #endregion

}
