/*
 * Opens GameView directly on a played run and follows the frog through presses, collisions and the
 * skill button. Pressing on the right half of the screen (x 900) runs the frog right, flipped; the
 * left half (x 100) runs it left. The dropped coin is carried to the hole, a new one appears
 * later, and a wall hit leads to the foot and the revive offer. Leaving the view through
 * ReturnRoot must clear the static collision handlers the view set.
 */
using DragonBones;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GameViewTests : GameTest
{
    [Fact]
    public void FrogWalksFacesAndCarriesTheCoin()
    {
        StartPlayed();
        MainCanvas.Main.IntoView(GameView.Info);
        Host.Frame();
        var frog = Named("frog(Clone)");
        var anim = frog.GetComponent<UnityArmatureComponent>();
        float x = frog.transform.position.x;
        Host.Press(900, 900);
        Wait(0.5f);
        // A press at x 900 flips the armature, plays running and moves the frog right.
        Assert.True(anim.armature.flipX);
        Assert.Equal("running", anim.animation.lastAnimationName);
        Assert.True(frog.transform.position.x > x);
        Host.Release();
        Host.Frame();
        Assert.Equal("stand", anim.animation.lastAnimationName);

        // The frog meets the dropped coin: it carries it until the hole.
        Assert.True(Touch("frog(Clone)", "dropCoinsImage"));
        // Picking up the coin sets isCollsion and removes the dropped coin; the run and stand
        // animations switch to their _coin forms.
        Assert.True(GameView.isCollsion);
        Assert.False(Named("dropCoinsImage"));
        Host.Press(100, 900);
        Host.Frame();
        Assert.False(anim.armature.flipX);
        Assert.Equal("running_coin", anim.animation.lastAnimationName);
        Host.Release();
        Host.Frame();
        Assert.Equal("stand_coin", anim.animation.lastAnimationName);

        // Entering the hole top sets isHoleTri and spawns the middle drop; once it falls into the
        // middle hole, a new random coin appears within 2.1 s and isHoleTri is cleared.
        Enter("frog(Clone)", "holeTop");
        Assert.True(GameView.isHoleTri);
        Assert.NotNull(Named("middleDropImage(Clone)"));
        Enter("middleHole", "middleDropImage");
        Assert.False(Named("middleDropImage"));
        Wait(2.1f);
        Assert.NotNull(Named("randomDropCoinsImage(Clone)"));
        Assert.False(GameView.isHoleTri);

        // A wall hit shows the foot frame; the foot's bottom touching the frog ends the round in
        // the revive offer.
        Enter("pifu2", "bottomWall");
        Assert.True(Named("FootFrameImage").activeSelf);
        Touch("frog(Clone)", "foot_2Bottom");
        Assert.Equal("ADReviveView", View);

        // Gone, the screen no longer answers the collision events.
        MainCanvas.Main.ReturnRoot();
        Host.Frame();
        Assert.Null(RolesCollision.onSelectTheme);
        Assert.Null(MiddleHoleCollision.onSelectThemeRandom);
        Assert.Null(WallsCollision.onSelectThemeFootFrame);
    }

    [Fact]
    public void SkillButtonCountsDownAndTheFrogJumps()
    {
        StartPlayed();
        MainCanvas.Main.IntoView(GameView.Info);
        Host.Frame();
        var frog = Named("frog(Clone)");
        float y = frog.transform.position.y;
        // Using the skill removes the button and the bottom wall and plays jump.
        Program.Click("frogSkillButton");
        Host.Frame();
        Assert.False(Named("frogSkillButton(Clone)"));
        Assert.Equal("jump", frog.GetComponent<UnityArmatureComponent>().animation.lastAnimationName);
        Assert.False(Named("bottomWall"));
        var count = Named("skillWhite").transform.Find("Text").GetComponent<Text>();
        Wait(1);
        // The count starts at 30: 29 after one second, and after 29 more the cover goes and the
        // button returns.
        Assert.Equal("29", count.text);
        Assert.True(frog.transform.position.y < y);
        Wait(29);
        Assert.False(Named("skillWhite"));
        Assert.NotNull(Named("frogSkillButton(Clone)"));
    }
}
