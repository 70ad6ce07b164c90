using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// On Android, with the ad SDK stood in for by test code: it answers "loaded" and records what the
/// game asks of it; the test then calls AppUtils' handlers as the Android side would.
/// </summary>
public class AdTests : GameTest
{
    readonly List<string> asked = new List<string>();

    void OnAndroid(System.Action saved = null) => StartPlayed(() =>
    {
        Application.platform = RuntimePlatform.Android;
        AndroidJavaObject.StandIn = (cls, method, args) =>
        {
            asked.Add(method + " " + string.Join(",", args));
            return method.StartsWith("is") ? (object)true : null;
        };
        saved?.Invoke();
    });

    [Fact]
    public void RewardedReviveOpensANewRoundWithTheScoreKept()
    {
        OnAndroid();
        StartRound();
        GameData.TempScore = 4;
        Stomp();
        Call("ADReviveView", "OnClickADBtn");
        Assert.Contains("showVideo " + AppUtils.REVIVE_VIDEO_ID, asked);
        AppUtils.Instance.OnRewarded(AppUtils.REVIVE_VIDEO_ID);
        Wait(0.1f);
        Assert.Equal("PopupView", View);
        Assert.False(GameData.HasReviveAD);
        Assert.Equal("4", Live<PopupView>().mScoreText.text);
        Assert.True(Logged("FB.LogAppEvent ReviveSuccess"));
        Tap(100, 900);
        Stomp();
        Assert.Equal("SettlementView", View);
        Assert.True(Logged("FB.LogAppEvent GameOverWithRevive 4 {score=4}"));
    }

    [Fact]
    public void ExtraCoinsVideoAddsTheLesserOfScoreAndTwenty()
    {
        OnAndroid(() => GameData.Coin = 100);
        StartRound();
        GameData.TempScore = 30;
        GameData.TempCoin = 130;
        Stomp();
        Call("ADReviveView", "OnClickClose");
        Assert.Equal("Gain Extra Coins", Live<ADReviveView>().mTitle.text);
        Call("ADReviveView", "OnClickADBtn");
        AppUtils.Instance.OnRewarded(AppUtils.REVIVE_VIDEO_ID);
        Wait(1.5f);
        Assert.Equal("SettlementView", View);
        Assert.Equal(150, GameData.Coin);
        Assert.Equal("50", Live<SettlementView>().mCoinText.text);
        Assert.True(Logged("FB.LogAppEvent DoubleGoldSuccess"));
    }

    [Fact]
    public void CoinVideoOnTheSelectScreenAddsFiftyAndStartsTheCountdown()
    {
        OnAndroid(() => GameData.Coin = 5);
        Call("MainMenuView", "OnClickSelect");
        Call("SelectView", "OnClickVideoAD");
        var select = Live<SelectView>();
        Assert.True(select.mWacthObj.activeSelf);
        Call("SelectView", "OnClickADBtn");
        AppUtils.Instance.OnRewarded(AppUtils.REVIVE_VIDEO_ID);
        Host.Frame();
        Assert.Equal(55, GameData.Coin);
        Assert.Equal("55", select.mCoinText.text);
        Assert.True(select.mGainObj.activeSelf);
        Assert.Equal(0, GameData.VideoAvailable);
        Assert.Equal("03:59:59 to unlock", select.mTimeText.text);
        Wait(2);
        Assert.Equal("03:59:57 to unlock", select.mTimeText.text);
        Call("SelectView", "OnClickVideoAD");
        Assert.True(select.mUnWacthObj.activeSelf);
    }

    [Fact]
    public void SummaryShowsItsBannerAndSurpriseItsInterstitialByTheirIds()
    {
        OnAndroid();
        StartRound();
        Stomp();
        Call("ADReviveView", "OnClickClose");
        AppUtils.Instance.OnAdLoaded(AppUtils.SETTLEMENT_PAGE_BANNER_ID);
        Assert.Contains("showBanner " + AppUtils.SETTLEMENT_PAGE_BANNER_ID, asked);
        Call("SettlementView", "OnClickHome");
        Call("MainMenuView", "OnClickSurprise");
        Assert.Equal("ADReviveView", View);
        AppUtils.Instance.OnAdLoaded(AppUtils.LUCK_INTERSTITIL_ID);
        Host.Frame();
        Assert.Contains("showInterstitial " + AppUtils.LUCK_INTERSTITIL_ID, asked);
        Assert.Equal("MainMenuView", View);
    }
}
