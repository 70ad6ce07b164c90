/*
 * Drives whole rounds through the shared test base. Each test starts a played game, seeding
 * GameData in the callback where needed, then starts a round. It then feeds presses, waits,
 * contacts and handler calls, and checks views, animations and saved values. The tests cover
 * moving and scoring, the feet's step count, the skill and cool-down of each of nine themes, the
 * spider's reach during its skill, and pausing.
 */
using DragonBones;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class RoundTests : GameTest
{
    [Fact]
    public void RoundWalksScoresInTheHoleAndEndsInTheReviveOffer()
    {
        // Seeding ten coins makes the pick-up visible in the run coins: 10 plus the one coin
        // dropped in the hole gives TempCoin 11.
        StartPlayed(() => GameData.Coin = 10);
        StartRound();
        Assert.Equal("PopupView", View);
        var mice = Named("mice");
        var anim = mice.GetComponent<UnityArmatureComponent>();
        float x = mice.transform.position.x;

        Host.Press(900, 900);
        Wait(0.5f);
        Assert.True(mice.transform.position.x > x);
        Assert.True(anim.armature.flipX);
        Assert.Equal("running", anim.animation.lastAnimationName);
        Host.Release();
        Host.Frame();
        Assert.Equal("stand", anim.animation.lastAnimationName);

        // Carrying a coin switches the mouse to the coin animations and turns the coin's collider
        // off until it is dropped in the hole, where it comes back on for the next pick-up.
        Assert.True(Touch("mice", "coin"));
        Assert.Equal("stand_coin", anim.animation.lastAnimationName);
        Assert.False(Named("coin").GetComponent<CircleCollider2D>().enabled);
        Assert.True(Enter("mice", "CoinHole"));
        Assert.Equal(1, GameData.TempScore);
        Assert.Equal(11, GameData.TempCoin);
        Assert.Equal("1", Live<PopupView>().mScoreText.text);
        Assert.True(Named("coin").GetComponent<CircleCollider2D>().enabled);
        // An empty-handed visit to the hole scores nothing.
        Enter("mice", "CoinHole");
        Assert.Equal(1, GameData.TempScore);

        // A stomp ends the round in the revive offer and vibrates once, with vibration at its
        // default of on.
        Stomp();
        Assert.Equal("ADReviveView", View);
        Assert.Equal(1, Handheld.vibrations);
    }

    [Fact]
    public void FeetStepUpAndAStandingFootDoesNotStomp()
    {
        StartPlayed();
        StartRound();
        var feet = Live<FootCtrl>();
        // Steps are timed from the round's start: 1 at once, 2 after 2.1 s, 3 after another 1.1 s,
        // and only 4 after a further 180 s.
        Assert.Equal(1, feet.GetStep());
        Wait(2.1f);
        Assert.Equal(2, feet.GetStep());
        Wait(1.1f);
        Assert.Equal(3, feet.GetStep());
        // The foot has not come down past the line: no game over.
        Touch("mice", "foot_Bottom");
        Assert.Equal("PopupView", View);
        Wait(180);
        Assert.Equal(4, feet.GetStep());
    }

    [Theory]
    [InlineData(0, "MiceSkillCtrl")]
    [InlineData(1, "BeeSkillCtrl")]
    [InlineData(2, "FrogSkillCtrl")]
    [InlineData(3, "DragonflySkillCtrl")]
    [InlineData(4, "CaterpillarSkillCtrl")]
    [InlineData(5, "EarthwormSkillCtrl")]
    [InlineData(6, "HedgehogSkillCtrl")]
    [InlineData(7, "SnailSkillCtrl")]
    [InlineData(8, "SpiderSkillCtrl")]
    public void SkillButtonRunsTheSelectedCharactersSkillAndItsCoolDown(int theme, string skill)
    {
        // The index both names the character in the array below and, with the skill string, finds
        // the component type by name in the game's assembly.
        StartPlayed(() => { GameData.SelectThemeIndex = theme; GameData.SetThemeLockState(theme, true); });
        StartRound();
        var character = Named(new[] { "mice", "bee", "frog", "dragonfly", "caterpillar", "earthworm", "hedgehog", "snail", "spider" }[theme]);
        Assert.NotNull(character.GetComponent(typeof(MainCanvas).Assembly.GetType(skill)));
        var anim = character.GetComponent<UnityArmatureComponent>().animation;
        var button = Live<SkillBtnCtrl>();
        Host.Press(940, 160);
        Host.Frame();
        Assert.NotEqual("stand", anim.lastAnimationName);
        // The skill holds at most two seconds after it has started, then its cool-down runs.
        Wait(8);
        Host.Release();
        Wait(2);
        Assert.StartsWith("stand", anim.lastAnimationName);
        Assert.True(character.GetComponent<BoxCollider2D>().enabled);
        Assert.True(character.GetComponent<Rigidbody2D>().simulated);
        Text count = button.transform.Find("Text").GetComponent<Text>();
        // A count under 30 shows the cool-down running. A press during it leaves the character
        // standing, and after 30 s the count clears and the image shows again.
        Assert.True(int.Parse(count.text) < 30);
        Host.Press(940, 160);
        Host.Frame();
        Host.Release();
        Host.Frame();
        Assert.StartsWith("stand", anim.lastAnimationName);
        Wait(30);
        Assert.Equal("", count.text);
        Assert.True(button.transform.Find("Image").gameObject.activeSelf);
    }

    [Fact]
    public void SpiderIsOutOfReachDuringItsSkill()
    {
        StartPlayed(() => GameData.SelectThemeIndex = 8);
        StartRound();
        var anim = Named("spider").GetComponent<UnityArmatureComponent>().animation;
        Touch("spider", "coin");
        Host.Press(940, 160);
        Host.Frame();
        Assert.Equal("climb_coin", anim.lastAnimationName);
        Wait(1.1f);
        Assert.Equal("hang_coin", anim.lastAnimationName);
        Wait(2);
        Assert.Equal("descend_coin", anim.lastAnimationName);
        // With the foot's bottom brought over the line, contact with the spider fails while it
        // descends and succeeds once it stands again.
        Enter("foot_BottomTri", "FootLine");
        Assert.False(Touch("spider", "foot_Bottom"));
        Wait(1.1f);
        Assert.Equal("stand_coin", anim.lastAnimationName);
        Assert.True(Touch("spider", "foot_Bottom"));
    }

    [Fact]
    public void PauseOpensSettingsInPauseModeAndClosingResumes()
    {
        StartPlayed();
        StartRound();
        // Pausing sets the time scale to 0 and logs the click. Closing plus half a second restores
        // scale 1, and Escape opens settings again.
        Tap(90, 1810);
        Assert.Equal("SettingView", View);
        Assert.Equal(0, Time.timeScale);
        Assert.Equal("Pause", Live<SettingView>().mTitleText.text);
        Assert.True(Logged("FB.LogAppEvent PauseClick"));
        Call("SettingView", "OnClickClose");
        Wait(0.5f);
        Assert.Equal("PopupView", View);
        Assert.Equal(1, Time.timeScale);
        Key(KeyCode.Escape);
        Assert.Equal("SettingView", View);
    }
}
