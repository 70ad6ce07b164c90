/*
 * The home screen's behaviour. Start plays the music, counts the open, hides the splash, shows the
 * unlock guide while FirstLotteryState holds and builds the selected character. It then subscribes
 * to the select and unlock events so the shown character follows later choices, and OnDestroy
 * unsubscribes. MainCanvas calls Refresh when this view is on top again, and a pending replay goes
 * straight into a new round from there. The buttons open other views through MainCanvas.
 */
using UnityEngine;

/// <summary>
/// The home screen, root of MainCanvas: it shows the selected character, its menu buttons and, on
/// first run, the unlock guide.
/// </summary>
public class MainMenuView : View<MainMenuView>
{
    public GameObject mMenuObj;
    public GameObject mCharParentObj;
    public LockGuideCtrl mLockGuideCtrl;

    /// <summary>
    /// The character now shown; OnSelectTheme destroys it before building the next, so at most one
    /// stands under mCharParentObj.
    /// </summary>
    private GameObject mCharObj;

    void Awake()
    {
        base.Awake();
    }

    void Start()
    {
        base.Start();
        SoundUtils.PlayBg();
        ScoreGuideUtils.UpOpenGametimes();
        AppUtils.Instance.HideSplash();

        mLockGuideCtrl.meLockGuideView.SetActive(GameData.FirstLotteryState);
        OnSelectTheme(GameData.SelectThemeIndex);
        DelegateCenter.onSelectTheme += OnSelectTheme;
        // An unlock also rebuilds the character, using the unlocked index the event carries.
        DelegateCenter.onUnLockTheme += OnSelectTheme;
    }

    void OnDestroy()
    {
        base.OnDestroy();
        // The events are reached through the DelegateCenter type, so they would keep calling this
        // destroyed view without these removals.
        DelegateCenter.onSelectTheme -= OnSelectTheme;
        DelegateCenter.onUnLockTheme -= OnSelectTheme;
    }

    public override void Refresh()
    {
        base.Refresh();
        ShowMenuView(true);
        SoundUtils.PlayBg();

        // SettlementView's replay comes home with ReStart set.
        if (GameData.ReStart)
        {
            // ReStart is cleared first so a later Refresh does not start a second round; IntoView
            // then hides this home screen under the play screen.
            GameData.ReStart = false;
            GameData.GameScore = 0;
            GameData.HasReviveAD = true;
            MainCanvas.Main.IntoView(PopupView.Info);
            Analysis.LogNewGameStartEvent();
        }
    }

    void Update()
    {
        // OpenPopupView leaves the view underneath active, so Update still runs while a popup is
        // open; this check keeps Escape from opening ExitTipsView under another view.
        if (!(MainCanvas.Main.CurrentView is MainMenuView)) return;

        if (Input.GetKeyDown(KeyCode.Escape))
        {
            MainCanvas.Main.OpenPopupView(ExitTipsView.Info);
        }
    }

    public void ShowMenuView(bool state)
    {
        mMenuObj.SetActive(state);
    }

    void OnSelectTheme(int theme)
    {
        if (mCharObj != null)
        {
            Destroy(mCharObj);
        }
        mCharObj = DBCharUtils.AddDBChar(theme, mCharParentObj);
    }

    public void OnClickStart()
    {
        SoundUtils.PlayStart();
        GameData.GameScore = 0;
        GameData.HasReviveAD = true;

        MainCanvas.Main.IntoView(PopupView.Info);
        Analysis.LogGameStartClickFromHomeEvent();
        Analysis.LogNewGameStartEvent();
    }

    public void OnClickSelect()
    {
        SoundUtils.PlayClick();
        // The menu stays hidden while SelectView is open over it; Refresh shows it again once the
        // home screen is on top.
        ShowMenuView(false);
        MainCanvas.Main.OpenPopupView(SelectView.Info);
        Analysis.LogInSelectViewEvent();
    }

    public void OnClickSetting()
    {
        SoundUtils.PlayClick();
        MainCanvas.Main.OpenPopupView(SettingView.Info);
        Analysis.LogSettingFromHomeEvent();
    }

    public void OnClickSurprise()
    {
        SoundUtils.PlayClick();
        MainCanvas.Main.OpenPopupView(ADReviveView.Info);
        View<ADReviveView>.Current.ShowTRYAD();
        Analysis.LogHomeSurpriseClickEvent();
    }
}
