/*
 * Walks the first-run tutorial from its welcome to its end, and checks that skipping it starts the
 * round at once. Each test saves only FirstLotteryState as false, so GuideState keeps its initial
 * value and the guide opens with the round. The steps advance by timed waits and the guide's own
 * click handlers, with pointer presses on the skill button in between.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GuideTests : GameTest
{
    /// <summary>
    /// Default 4.5 s: the wait used between guide steps.
    /// </summary>
    static void Continue(float seconds = 4.5f) => Wait(seconds);

    [Fact]
    public void TutorialStepsThroughToItsEnd()
    {
        Start(() => GameData.FirstLotteryState = false);
        StartRound();
        var guide = Live<GuideCtrl>();
        Assert.True(guide.mGuideView.activeSelf);
        // The character is only placed after OnClickGoOn.
        Assert.False(Named("mice"));
        Assert.True(Logged("FB.LogAppEvent Welcome"));

        Call("GuideCtrl", "OnClickGoOn");
        Assert.NotNull(Named("mice"));
        Continue();
        Assert.True(guide.mGuideTwo.activeSelf);
        Assert.True(guide.mGuideTwo.GetComponent<Button>().interactable);
        // The character cannot move until the second guide step is clicked.
        Assert.False(guide.CanMove());
        Call("GuideCtrl", "OnClickGuideTwo");
        Assert.True(guide.CanMove());

        Touch("mice", "coin");
        Continue();
        Assert.True(guide.mGuideThree.activeSelf);
        Call("GuideCtrl", "OnClickGuideThree");
        Host.Press(100, 900);
        Wait(0.2f);
        Host.Release();
        // The character carrying the coin enters the hole, scoring 1; the fourth step and the
        // skill button follow within 2.5 s.
        Enter("mice", "CoinHole");
        Assert.Equal(1, GameData.TempScore);
        Wait(2.5f);
        Assert.True(guide.mGuideFour.activeSelf);
        Assert.True(guide.mSkillBtn.activeSelf);

        // (940, 160) presses the skill button; its hint changes after 1.5 s, and the button
        // releases itself after 2 s held.
        Host.Press(940, 160);
        Host.Frame();
        Assert.Equal("Release the button when you are save.", guide.mGuideFour.transform.Find("Text").GetComponent<Text>().text);
        Wait(1.5f);
        Assert.Equal("The button will release itself after 2 seconds press.", guide.mGuideFour.transform.Find("Text").GetComponent<Text>().text);
        Wait(3);
        Host.Release();
        Call("GuideCtrl", "OnClickGuideFive");
        Assert.Equal("Hiding skill will be cool down after 30 seconds.", guide.mGuideFour.transform.Find("Text").GetComponent<Text>().text);
        // The skill count starts at 30 once the press ends.
        Assert.Equal("30", Live<SkillBtnCtrl>().transform.Find("Text").GetComponent<Text>().text);
        Wait(1.1f);
        Call("GuideCtrl", "OnClickGuideFive");
        Assert.True(guide.mGuideFive.activeSelf);
        Wait(1.1f);
        // The last step clears GuideState and hides the guide; the feet start 1.2 s later.
        Call("GuideCtrl", "OnClickGuideSeven");
        Assert.False(GameData.GuideState);
        Assert.False(guide.mGuideView.activeSelf);
        Wait(1.2f);
        Assert.NotNull(Named("foot_BottomTri"));
    }

    [Fact]
    public void SkipStartsTheRoundAtOnce()
    {
        Start(() => GameData.FirstLotteryState = false);
        StartRound();
        // Skipping clears GuideState, places the character and turns on the coin's physics at
        // once.
        Call("GuideCtrl", "OnClickSkip");
        Assert.False(GameData.GuideState);
        Assert.NotNull(Named("mice"));
        Assert.True(Named("coin").GetComponent<Rigidbody2D>().simulated);
        Wait(1.2f);
        Assert.NotNull(Named("foot_BottomTri"));
    }
}
