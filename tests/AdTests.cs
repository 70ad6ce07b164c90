/*
 * Each test starts a played run on Android, drives the views through their click handlers, and
 * answers for the ad network by calling AppUtils' callbacks (OnRewarded, OnAdLoaded) after the
 * view has asked for an ad, which the logged AdController lines show. The checks then read the
 * current view, GameData, the live views' texts and the logged analytics events. Rewards are
 * traced for the revive, the extra coins on the summary and the coin video on the select screen;
 * the banner and the surprise interstitial are traced through their show and hide lines.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// On Android, with the stand-in for the ad network's Android side (stubs/AdController), as the
/// example starts with --android; the test answers for the network through AppUtils' handlers, as
/// the player watches or closes the ad.
/// </summary>
public class AdTests : GameTest
{
    /// <summary>
    /// Scene.Android runs inside the saved-state callback, so it takes effect before the scene's
    /// objects wake, ahead of any saved values the caller adds.
    /// </summary>
    void OnAndroid(System.Action saved = null) => StartPlayed(() => { Scene.Android(); saved?.Invoke(); });

    [Fact]
    public void RewardedReviveOpensANewRoundWithTheScoreKeptAndItsFeetOnTheFirstMove()
    {
        OnAndroid();
        StartRound();
        Wait(3.5f);
        GameData.TempScore = 4;
        Stomp();
        // Watching asks AdController for the revive video; nothing is rewarded until the test
        // reports OnRewarded for that same id.
        Call("ADReviveView", "OnClickADBtn");
        Assert.True(Logged("AdController.showVideo " + AppUtils.REVIVE_VIDEO_ID));
        AppUtils.Instance.OnRewarded(AppUtils.REVIVE_VIDEO_ID);
        Wait(0.1f);
        Assert.Equal("PopupView", View);
        Assert.False(GameData.HasReviveAD);
        // The 4 set on TempScore before the stomp is what the new round shows.
        Assert.Equal("4", Live<PopupView>().mScoreText.text);
        Assert.True(Logged("FB.LogAppEvent ReviveSuccess"));
        // The feet keep their step and wait for the first move.
        Assert.Equal(3, Live<FootCtrl>().GetStep());
        // Two seconds on, no foot trigger exists yet; the tap below is the first move that brings
        // it.
        Wait(2);
        Assert.False(Named("foot_BottomTri"));
        Tap(100, 900);
        Assert.NotNull(Named("foot_BottomTri"));
        Stomp();
        Assert.Equal("SettlementView", View);
        // The game over after a revive is logged as GameOverWithRevive with the kept score of 4.
        Assert.True(Logged("FB.LogAppEvent GameOverWithRevive 4 {score=4}"));
    }

    [Fact]
    public void ExtraCoinsVideoAddsTheLesserOfScoreAndTwentyAndCountsUp()
    {
        OnAndroid(() => GameData.Coin = 100);
        StartRound();
        GameData.TempScore = 30;
        GameData.TempCoin = 130;
        Stomp();
        // Closing the revive offer once leaves the same view up as the extra-coins offer, as its
        // title shows.
        Call("ADReviveView", "OnClickClose");
        Assert.Equal("Gain Extra Coins", Live<ADReviveView>().mTitle.text);
        Call("ADReviveView", "OnClickADBtn");
        AppUtils.Instance.OnRewarded(AppUtils.REVIVE_VIDEO_ID);
        Wait(0.5f);
        Assert.Equal("SettlementView", View);
        // Score 30 against the cap of 20 gives 20: the count starts from the 30 coins gained this
        // round (130 − 100), is partway at 0.5 s, and reaches 50, with Coin at 130 + 20 = 150, a
        // second later.
        Assert.InRange(int.Parse(Live<SettlementView>().mCoinText.text), 31, 49);
        Wait(1);
        Assert.Equal(150, GameData.Coin);
        Assert.Equal("50", Live<SettlementView>().mCoinText.text);
        Assert.True(Logged("FB.LogAppEvent DoubleGoldSuccess"));
    }

    [Fact]
    public void CoinVideoOnTheSelectScreenAddsFiftyAndStartsTheCountdown()
    {
        // The reward is 50, so the 5 saved coins become 55.
        OnAndroid(() => GameData.Coin = 5);
        Call("MainMenuView", "OnClickSelect");
        Call("SelectView", "OnClickVideoAD");
        var select = Live<SelectView>();
        Assert.True(select.mWacthObj.activeSelf);
        Call("SelectView", "OnClickADBtn");
        AppUtils.Instance.OnRewarded(AppUtils.REVIVE_VIDEO_ID);
        // One frame lets the reward reach GameData and the select screen before the checks.
        Host.Frame();
        Assert.Equal(55, GameData.Coin);
        Assert.Equal("55", select.mCoinText.text);
        Assert.True(select.mGainObj.activeSelf);
        Assert.Equal(0, GameData.VideoAvailable);
        // Using the video sets VideoAvailable to 0 and starts a four-hour lock, shown from
        // 03:59:59 and two seconds lower after Wait(2).
        Assert.Equal("03:59:59 to unlock", select.mTimeText.text);
        Wait(2);
        Assert.Equal("03:59:57 to unlock", select.mTimeText.text);
        Call("SelectView", "OnClickVideoAD");
        // Clicking again while locked shows the not-watchable panel instead of the offer.
        Assert.True(select.mUnWacthObj.activeSelf);
    }

    [Fact]
    public void SummaryShowsItsBannerAndSurpriseWaitsForItsInterstitial()
    {
        OnAndroid();
        StartRound();
        Stomp();
        Call("ADReviveView", "OnClickClose");
        // The summary banner is shown only once the test reports it loaded.
        AppUtils.Instance.OnAdLoaded(AppUtils.SETTLEMENT_PAGE_BANNER_ID);
        Assert.True(Logged("AdController.showBanner " + AppUtils.SETTLEMENT_PAGE_BANNER_ID));
        Call("SettlementView", "OnClickHome");
        Assert.True(Logged("AdController.hideBanner " + AppUtils.SETTLEMENT_PAGE_BANNER_ID));
        Call("MainMenuView", "OnClickSurprise");
        // While the surprise interstitial is not loaded, the loading screen (ADReviveView) stays
        // up; its load shows the ad and returns home.
        Wait(3);
        Assert.Equal("ADReviveView", View);
        AppUtils.Instance.OnAdLoaded(AppUtils.LUCK_INTERSTITIL_ID);
        Host.Frame();
        Assert.True(Logged("AdController.showInterstitial " + AppUtils.LUCK_INTERSTITIL_ID));
        Assert.Equal("MainMenuView", View);
        // Or the player closes the loading screen.
        Call("MainMenuView", "OnClickSurprise");
        Call("ADReviveView", "OnClickClose");
        Assert.Equal("MainMenuView", View);
        // Closing the loading screen also clears showLuck.
        Assert.False(AppUtils.Instance.showLuck);
    }
}
