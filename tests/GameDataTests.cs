using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GameDataTests : GameTest
{
    [Fact]
    public void FirstRunDefaults()
    {
        Start();
        Assert.True(GameData.IsThemeUnLock(0));
        for (int i = 1; i < GameData.CharacterMaxNum; i++) Assert.False(GameData.IsThemeUnLock(i));
        Assert.Equal(GameData.CharacterType.Rat, GameData.SelectTheme);
        Assert.True(GameData.SoundState && GameData.MusicState && GameData.VibrationState);
        Assert.True(GameData.GuideState && GameData.FirstLotteryState);
        Assert.Equal(1, GameData.VideoAvailable);
        Assert.Equal(0L, long.Parse(GameData.LastDate));
        Assert.All(GameData.MaxSizeArray, size => Assert.True(size >= 60));
        Assert.Equal(GameData.CharacterMaxNum, GameData.MaxSizeArray.Length);
    }

    [Fact]
    public void CoinsUnlockAndSelectionRules()
    {
        Start(() => GameData.Coin = 100);
        GameData.ChangeCoin(-30);
        Assert.Equal(70, GameData.Coin);
        GameData.SetThemeLockState(8, true);
        Assert.True(GameData.IsThemeUnLock(8));
        GameData.SetThemeLockState(8, false);
        Assert.False(GameData.IsThemeUnLock(8));
        GameData.SelectThemeIndex = 5;
        Assert.Equal(GameData.CharacterType.Earthworm, GameData.SelectTheme);
    }

    [Fact]
    public void BestScoreIsKeptOverallAndPerCharacter()
    {
        Start();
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
        Wait(0.1f);
        Assert.Equal(frames[1], image.sprite);
        Wait(0.5f);
        Assert.Equal(frames[2], image.sprite);
    }
}
