/*
 * Exercises the screens outside play: the first-run unlock guide, character select and its scroll,
 * the timed coin video, buying an unlock, settings, the revive offer and the end-of-round summary.
 * Most tests start a played game with GameData seeded in the callback and reach a screen by
 * calling its handlers by name. They then check the live view's fields, GameData and logged
 * events, waiting wherever a step plays out over time.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ScreenTests : GameTest
{
    [Fact]
    public void UnlockGuideCountsDownItsCoinsAndEndsInARound()
    {
        Start();
        var guide = Live<LockGuideCtrl>();
        // Each guide button hides its own step and shows the next. Step three starts the smoke and
        // a coin count that sits between 1 and 299 after half a second and reaches 0 by 1.1 s,
        // when step five appears.
        Call("LockGuideCtrl", "OnClickGuideOneBtn");
        Assert.False(guide.meGuideOne.activeSelf);
        Call("LockGuideCtrl", "OnClickGuideTwoBtn");
        Call("LockGuideCtrl", "OnClickGuideThreeBtn");
        Assert.True(guide.mSmokeImage.gameObject.activeSelf);
        var coins = guide.meGuideFour.transform.Find("CoinsText").GetComponent<Text>();
        Wait(0.5f);
        Assert.InRange(int.Parse(coins.text), 1, 299);
        Wait(0.6f);
        Assert.Equal("0", coins.text);
        Assert.True(guide.meGuideFive.activeSelf);
        Call("LockGuideCtrl", "OnClickGuideFiveBtn");
        Assert.True(guide.meGuideSix.transform.Find("Tips").gameObject.activeSelf);
        // Step six swaps its tips for a close button after about a second. The last button starts
        // a round and clears the first-lottery flag.
        Wait(1.1f);
        Assert.True(guide.meGuideSix.transform.Find("CloseButton").gameObject.activeSelf);
        Assert.False(guide.meGuideSix.transform.Find("Tips").gameObject.activeSelf);
        Call("LockGuideCtrl", "OnClickGuideSevenBtn");
        Assert.True(guide.meGuideEight.activeSelf);
        Call("LockGuideCtrl", "OnClickGuideEightBtn");
        Assert.Equal("PopupView", View);
        Assert.False(GameData.FirstLotteryState);
    }

    [Fact]
    public void SelectShowsPicksAndRefusesLockedCharacters()
    {
        // Unlocking and selecting theme 3 makes select open on the dragonfly, with the best score
        // read from the ThemeBestScore3 key.
        StartPlayed(() => { GameData.SetThemeLockState(3, true); GameData.SelectThemeIndex = 3; PlayerPrefs.SetInt("ThemeBestScore3", 9); });
        Call("MainMenuView", "OnClickSelect");
        var select = Live<SelectView>();
        var scroll = Live<NewSelectSrcollCtrl>();
        Assert.Equal("Clyde the Dragonfly", select.mNameText.text);
        Assert.Equal("Best score : 9", select.mScoreText.text);
        // Unlocked characters stand first: mice, then the dragonfly; the others follow, locked.
        Assert.Equal(3, scroll.mItemObj2.GetComponent<SrcollItemData>().CharTheme);
        // Item 0 switches the choice to the mouse, while item 5, still locked, leaves it
        // unchanged.
        Call("NewSelectSrcollCtrl", "ItemSelect", "0");
        Assert.Equal(0, GameData.SelectThemeIndex);
        Assert.Equal("Carl the Mouse", select.mNameText.text);
        Call("NewSelectSrcollCtrl", "ItemSelect", "5");
        Assert.Equal(0, GameData.SelectThemeIndex);
        Wait(1);

        // A drag past the last unlocked character stops at the lock, shakes the lock button and
        // selects the character it ends on.
        Program.Drag(0.6f);
        // The drag ends on the lock: the scroll rests at 0.175 within three decimals, the lock
        // button is mid-shake because its scale is not one, and theme 3 is chosen.
        Assert.Equal(0.175f, scroll.GetComponent<ScrollRect>().horizontalNormalizedPosition, 3);
        Assert.NotEqual(Vector3.one, scroll.mLockBtnObj.transform.localScale);
        Assert.Equal(3, GameData.SelectThemeIndex);
        Assert.Equal("Clyde the Dragonfly", select.mNameText.text);

        Call("SelectView", "OnClickStart");
        Assert.Equal("PopupView", View);
        // Starting the round logs the character's type with the game start event.
        Assert.True(Logged("FB.LogAppEvent NewGameStart {charType=Dragonfly}"));
    }

    [Fact]
    public void CoinVideoCountdownCarriesOverAndEnds()
    {
        // No video is available, and one minute remains from a last date of now, so select shows a
        // countdown and the video button opens the not-yet dialog.
        StartPlayed(() =>
        {
            GameData.VideoAvailable = 0;
            GameData.RemainHour = 0;
            GameData.RemainMinute = 1;
            GameData.LastDate = System.DateTime.Now.Ticks.ToString();
        });
        Call("MainMenuView", "OnClickSelect");
        var select = Live<SelectView>();
        Assert.Equal("00:01:58 to unlock", select.mTimeText.text);
        Call("SelectView", "OnClickVideoAD");
        Assert.True(select.mUnWacthObj.activeSelf);
        Call("SelectView", "OnClickDialogClose");
        Wait(0.3f);
        Assert.False(select.mDialogView.activeSelf);
        // Once sixty seconds have run, the countdown is over and one video is available.
        Wait(60);
        Assert.Equal(1, GameData.VideoAvailable);
        // Off Android there is no video: the dialog stays on watch and no coins come.
        Call("SelectView", "OnClickVideoAD");
        Call("SelectView", "OnClickADBtn");
        Assert.Equal(0, GameData.Coin);
    }

    [Fact]
    public void UnlockTakesARandomLockedCharacterForItsPrice()
    {
        // With 600 coins the first unlock costs 300, which moves from Coin to UseCoin and is
        // logged. The pick is random, so the test only checks that it is not theme 0 and is now
        // unlocked.
        StartPlayed(() => GameData.Coin = 600);
        Call("MainMenuView", "OnClickSelect");
        Call("SelectView", "OnClickLockStart");
        var unlock = Live<UnlockView>();
        Assert.Equal("300", unlock.mCoinText.text);
        Call("UnlockView", "OnClickUnlock");
        Assert.Equal(300, GameData.Coin);
        Assert.Equal(300, GameData.UseCoin);
        int chosen = GameData.SelectThemeIndex;
        Assert.NotEqual(0, chosen);
        Assert.True(GameData.IsThemeUnLock(chosen));
        Assert.False(unlock.mUnlockBtnObj.activeSelf);
        Assert.True(Logged("FB.LogAppEvent UseGoldNum 300 {useGold=300}"));
        // The select screen follows: the new character is named and stands second.
        Assert.Equal(chosen, Live<NewSelectSrcollCtrl>().mItemObj2.GetComponent<SrcollItemData>().CharTheme);
        // Closing returns to select, which shows the reduced balance of 300.
        Call("UnlockView", "OnClickClose");
        Assert.Equal("SelectView", View);
        Assert.Equal("300", Live<SelectView>().mCoinText.text);
    }

    [Fact]
    public void UnlockPriceRisesAfterFourAndShortCoinsShowATip()
    {
        // With themes 1 to 4 unlocked, the price is 500. 499 coins fall one short, so a tip shows
        // for about two seconds and nothing is taken, while 500 coins buy it down to exactly 0.
        StartPlayed(() => { GameData.Coin = 499; for (int i = 1; i < 5; i++) GameData.SetThemeLockState(i, true); });
        MainCanvas.Main.OpenPopupView(UnlockView.Info);
        Host.Frame();
        var unlock = Live<UnlockView>();
        Assert.Equal("500", unlock.mCoinText.text);
        Call("UnlockView", "OnClickUnlock");
        Assert.True(unlock.mTipsObj.activeSelf);
        Assert.Equal(499, GameData.Coin);
        Wait(2.1f);
        Assert.False(unlock.mTipsObj.activeSelf);
        GameData.Coin = 500;
        Call("UnlockView", "OnClickUnlock");
        Assert.Equal(0, GameData.Coin);
        // The explain popup leads back to unlock once its close has had a short wait to finish.
        Call("UnlockView", "OnClickExplainBtn");
        Assert.Equal("ExplainView", View);
        Call("ExplainView", "OnClickCloseBtn");
        Wait(0.3f);
        Assert.Equal("UnlockView", View);
    }

    [Fact]
    public void SettingsTogglesAndHomeConfirm()
    {
        StartPlayed();
        Call("MainMenuView", "OnClickSetting");
        var setting = Live<SettingView>();
        // Each toggle flips its GameData flag and its label or mute sprite. Turning music back on
        // restarts the background audio.
        Assert.Equal("Vibration On", setting.mVibrationText.text);
        Call("SettingView", "OnClickVibration");
        Assert.False(GameData.VibrationState);
        Assert.Equal("Vibration Off", setting.mVibrationText.text);
        Call("SettingView", "OnClickSounds");
        Assert.False(GameData.SoundState);
        Assert.Equal("mute", setting.mSoundImage.overrideSprite.name);
        Call("SettingView", "OnClickMusic");
        Assert.False(GameData.MusicState);
        Assert.Equal("mute", setting.mMusicImage.overrideSprite.name);
        Assert.False(SoundManager.Instance.audioResource.isPlaying);
        Call("SettingView", "OnClickMusic");
        Assert.True(SoundManager.Instance.audioResource.isPlaying);
        // Outside a round the close button shows the quit sprite, and Escape closes settings back
        // to the home menu.
        Assert.Equal("quit", setting.mCloseBtnObj.GetComponent<Image>().overrideSprite.name);
        Key(KeyCode.Escape);
        Wait(0.3f);
        Assert.Equal("MainMenuView", View);

        // In a round, pause then home: no goes back to the round, yes comes home.
        StartRound();
        Key(KeyCode.Escape);
        Host.Frame();
        // In a round, settings add a home button with a confirmation. No resumes the round at time
        // scale 1, and yes returns home, also at scale 1.
        Assert.True(Live<SettingView>().mHomeBtnObj.activeSelf);
        Call("SettingView", "OnClickHome");
        Assert.True(Live<SettingView>().mConfirmObj.activeSelf);
        Call("SettingView", "OnClickNo");
        Wait(0.3f);
        Assert.Equal("PopupView", View);
        Assert.Equal(1, Time.timeScale);
        Key(KeyCode.Escape);
        Host.Frame();
        Call("SettingView", "OnClickHome");
        Call("SettingView", "OnClickYes");
        Wait(0.3f);
        Assert.Equal("MainMenuView", View);
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void ReviveOfferWithoutVideoClosesIntoExtraCoinsOrTheSummaryByScore()
    {
        StartPlayed();
        StartRound();
        GameData.TempScore = 5;
        Stomp();
        // At score 5 a single close reaches the summary, whereas the score-8 test below needs two
        // closes.
        Assert.Equal("Score:5", Live<ADReviveView>().mScoreText.text);
        Call("ADReviveView", "OnClickClose");
        Assert.Equal("SettlementView", View);
        Call("SettlementView", "OnClickHome");

        StartRound();
        GameData.TempScore = 6;
        Stomp();
        // No video to show: the revive falls through to the extra-coins offer, whose close leads on.
        Call("ADReviveView", "OnClickADBtn");
        Assert.Equal("Gain Extra Coins", Live<ADReviveView>().mTitle.text);
        Call("ADReviveView", "OnClickADBtn");
        Assert.Equal("SettlementView", View);
    }

    [Fact]
    public void SummaryCommitsCoinsScoreAndBestAndHidesUnlockWhenAllAreUnlocked()
    {
        // Starting from 40 coins and a best of 3, a round ending with 48 run coins and score 8
        // commits Coin 48. The summary shows 8 earned coins (48 minus 40), and best and last score
        // both become 8.
        StartPlayed(() => { GameData.Coin = 40; GameData.BestScore = 3; for (int i = 1; i < 9; i++) GameData.SetThemeLockState(i, true); });
        StartRound();
        GameData.TempScore = 8;
        GameData.TempCoin = 48;
        Stomp();
        Call("ADReviveView", "OnClickClose");
        Call("ADReviveView", "OnClickClose");
        var summary = Live<SettlementView>();
        Assert.Equal("8", summary.mCoinText.text);
        Assert.Equal("8", summary.mScoreText.text);
        Assert.Equal(48, GameData.Coin);
        Assert.Equal(8, GameData.BestScore);
        Assert.Equal(8, GameData.LastGameScore);
        // With themes 1 to 8 unlocked as well as the mouse, the summary hides its unlock button.
        Assert.False(summary.mUnlockBtn.gameObject.activeSelf);
        // Sharing logs the click, but since no share completes, no success event is logged.
        Call("SettlementView", "OnClickFB");
        Assert.True(Logged("FB.LogAppEvent ShareClick"));
        Assert.False(Logged("ShareSuccess"));
        Call("SettlementView", "OnClickSetting");
        Assert.Equal("SettingView", View);
    }
}
