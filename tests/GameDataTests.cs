/*
 * Checks two GameData and animation rules: best scores are kept overall and for the selected
 * character, and a sprite animation steps through its frames once. Each test starts a first run;
 * the animation's frames are swapped for three Smoke sprites before the guide clicks that start
 * it.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GameDataTests : GameTest
{
    [Fact]
    public void BestScoreIsKeptOverallAndPerCharacter()
    {
        Start();
        // 12 goes to theme 0 and overall; 7 to theme 2 leaves overall at 12; a later 3 changes
        // neither, and untouched theme 1 reads 0.
        GameData.UpdateBestScore(12);
        GameData.SelectThemeIndex = 2;
        GameData.UpdateBestScore(7);
        Assert.Equal(12, GameData.BestScore);
        Assert.Equal(12, GameData.GetThemeBestScore(0));
        Assert.Equal(7, GameData.GetThemeBestScore(2));
        GameData.UpdateBestScore(3);
        Assert.Equal(7, GameData.GetThemeBestScore(2));
        Assert.Equal(0, GameData.GetThemeBestScore(1));
    }

    [Fact]
    public void SpriteAnimationShowsItsFramesOnceInTurn()
    {
        Start();
        var smoke = Live<LockGuideCtrl>().mSpriteAnimation;
        Sprite[] frames = { Resources.Load<Sprite>("Smoke/0"), Resources.Load<Sprite>("Smoke/1"), Resources.Load<Sprite>("Smoke/2") };
        smoke.mFrames = frames;
        Call("LockGuideCtrl", "OnClickGuideOneBtn");
        Call("LockGuideCtrl", "OnClickGuideTwoBtn");
        Call("LockGuideCtrl", "OnClickGuideThreeBtn");
        var image = smoke.GetComponent<Image>();
        Assert.Equal(frames[0], image.sprite);
        // Frame 1 shows 0.1 s in; frame 2 still shows a further 0.5 s on.
        Wait(0.1f);
        Assert.Equal(frames[1], image.sprite);
        Wait(0.5f);
        Assert.Equal(frames[2], image.sprite);
    }
}
