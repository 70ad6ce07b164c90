/*
 * Checks home navigation on a played run: popups over a view, full-screen views that hide the one
 * under them, ReturnRoot, the select screen, the surprise button off Android, the Escape exit
 * dialog, replay from the summary and the character shown at home. Each step goes through the
 * views' click handlers or MainCanvas and checks the current view, which views stay active and the
 * logged analytics events.
 */
using UnityEngine;
using Xunit;

public class HomeTests : GameTest
{
    [Fact]
    public void PopupOverAViewAndBack()
    {
        StartPlayed();
        var home = Live<MainMenuView>();
        Call("MainMenuView", "OnClickSetting");
        Assert.Equal("SettingView", View);
        // A popup leaves home active under it.
        Assert.True(home.gameObject.activeSelf);
        Assert.True(Logged("FB.LogAppEvent SettingFromHome"));
        Call("SettingView", "OnClickClose");
        // The half second lets the close finish; the setting view is then gone.
        Wait(0.5f);
        Assert.Equal("MainMenuView", View);
        Assert.False(Live<SettingView>());
    }

    [Fact]
    public void FullScreenViewHidesTheOneUnderAndReturnRootComesHome()
    {
        StartPlayed();
        var home = Live<MainMenuView>();
        StartRound();
        // Entering the round hides home.
        Assert.False(home.gameObject.activeSelf);
        Assert.True(Logged("FB.LogAppEvent GameStartClickFromHome"));
        MainCanvas.Main.OpenPopupView(SettingView.Info);
        // ReturnRoot closes the popup and the round and shows home again.
        MainCanvas.Main.ReturnRoot();
        Host.Frame();
        Assert.Equal("MainMenuView", View);
        Assert.True(home.gameObject.activeSelf);
        Assert.False(Live<PopupView>());
    }

    [Fact]
    public void SelectHidesTheMenuAndClosingShowsIt()
    {
        StartPlayed();
        var home = Live<MainMenuView>();
        Call("MainMenuView", "OnClickSelect");
        Assert.Equal("SelectView", View);
        Assert.False(home.mMenuObj.activeSelf);
        Assert.True(Logged("FB.LogAppEvent InSelectView"));
        Call("SelectView", "OnClickClose");
        Assert.Equal("MainMenuView", View);
        Assert.True(home.mMenuObj.activeSelf);
    }

    [Fact]
    public void SurpriseOffAndroidClosesBackHome()
    {
        StartPlayed();
        // Off Android the surprise only logs its click and stays home.
        Call("MainMenuView", "OnClickSurprise");
        Assert.True(Logged("FB.LogAppEvent HomeSurpriseClick"));
        Assert.Equal("MainMenuView", View);
    }

    [Fact]
    public void EscapeAtHomeOpensExitTipsWhereStayGoesBackAndExitQuits()
    {
        StartPlayed();
        // Escape at home opens the exit dialog; Stay returns home.
        Key(KeyCode.Escape);
        Assert.Equal("ExitTipsView", View);
        Call("ExitTipsView", "OnClickStay");
        Assert.Equal("MainMenuView", View);
        Key(KeyCode.Escape);
        // A second Escape closes the dialog it opened, leaving home.
        Key(KeyCode.Escape);
        Assert.Equal("MainMenuView", View);
        Key(KeyCode.Escape);
        // Exit sets Application.isQuitting.
        Call("ExitTipsView", "OnClickExit");
        Assert.True(Application.isQuitting);
    }

    [Fact]
    public void ReplayFromTheSummaryStartsANewRound()
    {
        StartPlayed();
        StartRound();
        Stomp();
        Call("ADReviveView", "OnClickClose");
        // Replay starts a new round in PopupView and leaves ReStart false.
        Call("SettlementView", "OnClickStart");
        Wait(0.5f);
        Assert.Equal("PopupView", View);
        Assert.False(GameData.ReStart);
        Assert.True(Logged("FB.LogAppEvent GameAgain"));
    }

    [Fact]
    public void HomeFollowsTheSelectedCharacter()
    {
        // Character 1 is saved unlocked, with 500 coins.
        StartPlayed(() => { GameData.SetThemeLockState(1, true); GameData.Coin = 500; });
        Call("MainMenuView", "OnClickSelect");
        Wait(0.5f);
        // The index goes as a string, as Program.Call takes its arguments.
        Call("NewSelectSrcollCtrl", "ItemSelect", "1");
        Assert.Equal(1, GameData.SelectThemeIndex);
        Call("SelectView", "OnClickClose");
        var shown = Live<MainMenuView>().mCharParentObj.transform;
        Assert.Equal(1, shown.childCount);
        // Home shows one character, the selected bee.
        Assert.Equal("bee(Clone)", shown.GetChild(0).name);

        // An unlock on the summary: home shows the unlocked character.
        StartRound();
        Stomp("bee");
        Call("ADReviveView", "OnClickClose");
        Call("SettlementView", "OnClickUnLock");
        // The summary unlock selects another character, which home shows in place of the bee.
        Call("UnlockView", "OnClickUnlock");
        Assert.NotEqual(1, GameData.SelectThemeIndex);
        Call("UnlockView", "OnClickClose");
        Call("SettlementView", "OnClickHome");
        Assert.Equal(1, shown.childCount);
        Assert.Equal(GameData.SelectTheme.ToString().ToLower() + "(Clone)", shown.GetChild(0).name);
    }
}
