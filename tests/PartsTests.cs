/*
 * Checks several parts of the game on played runs: the rating guide (ScoreGuideUtils), sound
 * (SoundManager, SoundUtils), the Android ad handlers (AppUtils), analytics (Analysis), the
 * character and resource caches (DBCharUtils, PrefabManager, SpriteManager) and the UGUI mesh
 * display. Values that startup reads are set through the saved-state callback, while later ones
 * are set on the statics between steps. Results are read from the live views, the logged lines,
 * PlayerPrefs and the components on each object.
 */
using System.Linq;
using DragonBones;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PartsTests : GameTest
{
    /// <summary>
    /// Plays a round with the given score to the summary; a first close can leave the revive view
    /// up as the extra-coins offer, so it is closed again when still shown.
    /// </summary>
    void SummaryWithScore(int score)
    {
        StartRound();
        GameData.TempScore = score;
        Stomp();
        Call("ADReviveView", "OnClickClose");
        if (View == "ADReviveView") Call("ADReviveView", "OnClickClose");
    }

    [Fact]
    public void RatingGuideShowsOnAGoodThirdOpeningAndFiveStarsEndIt()
    {
        // OpenGametimes is saved as 2, and startup counts this opening, making 3.
        StartPlayed(() => ScoreGuideUtils.OpenGametimes = 2);
        Assert.Equal(3, ScoreGuideUtils.OpenGametimes);
        // 16 on the third opening shows the dialog; confirm stays disabled until a star is chosen.
        SummaryWithScore(16);
        var dialog = Live<ScoreDialogCtrl>();
        Assert.NotNull(dialog);
        Assert.True(Logged("FB.LogAppEvent ShowGuide {openTimes=3, score=16}"));
        Assert.False(dialog.mConfirmBtn.interactable);
        // Three stars press images up to the third and leave the fourth unpressed.
        Call("ScoreDialogCtrl", "OnClickImage_3");
        Assert.Equal("Neitheher like or dislike", dialog.mScoreTips.text);
        Assert.Equal("feedback_press", dialog.mScoreImage3.overrideSprite.name);
        Assert.Equal("feedback_unpress", dialog.mScoreImage4.overrideSprite.name);
        Call("ScoreDialogCtrl", "OnClickConfirm");
        var feedback = Live<FeedbackDialogCtrl>();
        Assert.Equal("Help us to improve", feedback.mFeedbackTitle.text);
        // Rating from the feedback dialog closes it but keeps the guide allowed.
        Call("FeedbackDialogCtrl", "OnClickRateBtn");
        Assert.False(Live<FeedbackDialogCtrl>());
        Assert.True(ScoreGuideUtils.CanShowScoreGuide);

        // Same day again: no dialog.
        Call("SettlementView", "OnClickHome");
        // The same day, even 30 shows no dialog.
        SummaryWithScore(30);
        Assert.False(Live<ScoreDialogCtrl>());

        // Moving the last show to yesterday lets it show again.
        ScoreGuideUtils.LastShowTimeDate = System.DateTime.Now.Date.AddDays(-1);
        Call("SettlementView", "OnClickHome");
        SummaryWithScore(40);
        // Five stars close the dialog at once; rating then turns the guide off and logs GP5Star.
        Call("ScoreDialogCtrl", "OnClickImage_5");
        Assert.False(Live<ScoreDialogCtrl>());
        Call("FeedbackDialogCtrl", "OnClickRateBtn");
        Assert.False(ScoreGuideUtils.CanShowScoreGuide);
        Assert.True(Logged("FB.LogAppEvent GP5Star {openTimes=3, score=40}"));
    }

    [Fact]
    public void RatingGuideWaitsForTheThirdOpeningAndABetterScore()
    {
        StartPlayed(() => ScoreGuideUtils.OpenGametimes = 1);
        // The first opening with 20 shows nothing.
        SummaryWithScore(20);
        Assert.False(Live<ScoreDialogCtrl>());
        Call("SettlementView", "OnClickHome");
        ScoreGuideUtils.OpenGametimes = 3;
        ScoreGuideUtils.IsFirstTime = false;
        GameData.LastGameScore = 18;
        // With three openings, not the first time and a last score of 18, 22 shows nothing, while
        // 28 in the next round does.
        SummaryWithScore(22);
        Assert.False(Live<ScoreDialogCtrl>());
        Call("SettlementView", "OnClickHome");
        SummaryWithScore(28);
        Assert.NotNull(Live<ScoreDialogCtrl>());
    }

    [Fact]
    public void SoundFollowsItsSettings()
    {
        // Read before the scene's SoundManager wakes: a working one on its own object.
        SoundManager early = null;
        StartPlayed(() => early = SoundManager.Instance);
        // The early instance has its own source and plays.
        early.PlayBacksound("Sound/woc_sound_bg", true);
        Assert.True(early.audioResource.isPlaying);
        var sound = SoundManager.Instance;
        // Counts the "One shot audio" sources that a click sound leaves.
        int OneShots() => Object.FindObjectsOfType<AudioSource>().Count(a => a.name == "One shot audio");

        // With sound off or effects disabled there is no click sound; with both on there is one.
        GameData.SoundState = false;
        SoundUtils.PlayClick();
        Assert.Equal(0, OneShots());
        GameData.SoundState = true;
        sound.SetCanPlaySoundEffect(false);
        SoundUtils.PlayClick();
        Assert.Equal(0, OneShots());
        sound.SetCanPlaySoundEffect(true);
        SoundUtils.PlayClick();
        Assert.Equal(1, OneShots());

        // Volume 0 turns CanPlayBackSound off, but the music keeps playing.
        sound.SetBackSoundVolume(0);
        Assert.False(sound.CanPlayBackSound());
        Assert.True(sound.audioResource.isPlaying);
        sound.SetBackSoundVolume(0.8f);
        Assert.True(sound.CanPlayBackSound());
        Assert.Equal(0.8f, sound.GetBackSoundVolume());
        // The volume is stored in PlayerPrefs under BackSoundVolumeKey.
        Assert.Equal(0.8f, PlayerPrefs.GetFloat(SoundManager.BackSoundVolumeKey));
        sound.PlayBacksound("Sound/woc_sound_bg2", true);
        Assert.Equal("woc_sound_bg2", sound.audioResource.clip.name);

        // The expected foot clip for each of the nine theme indexes, 0 to 8.
        string[] foot = { "legfoot", "legfoot", "frogfoot", "legfoot", "charfoot", "charfoot", "legfoot", "charfoot", "legfoot" };
        for (int i = 0; i < foot.Length; i++)
        {
            GameData.SelectThemeIndex = i;
            SoundUtils.PlayCharFoot();
            Assert.Equal("woc_sound_" + foot[i], sound.onlySeAudioResource.clip.name);
            Assert.True(sound.onlySeAudioResource.loop);
        }
        SoundUtils.StopCharFoot();
        // Stopping the foot sound clears its loop.
        Assert.False(sound.onlySeAudioResource.loop);
    }

    [Fact]
    public void AdsBridgeAndroidHandlers()
    {
        // Read before the scene's AppUtils wakes: one on its own object, with the Android handles.
        AppUtils early = null;
        // Scene.Android comes first, so the early instance already has the Android handles.
        StartPlayed(() => { Scene.Android(); early = AppUtils.Instance; });
        var ads = AppUtils.Instance;
        string video = AppUtils.REVIVE_VIDEO_ID;
        Assert.True(early.IsVideoLoaded(video));
        Assert.True(ads.IsVideoLoaded(video));
        bool? shown = null;
        // Showing leaves the callback pending; a close for another id is ignored, and a close for
        // this one gives false.
        ads.ShowVideoAD(video, state => shown = state);
        Assert.Null(shown);
        ads.OnRewardedVideoAdClosed("other");
        Assert.Null(shown);
        ads.OnRewardedVideoAdClosed(video);
        Assert.False(shown);
        // Closed: the next one is loaded; shown, it is used up and a second show fails at once.
        ads.ShowVideoAD(video, state => shown = state);
        shown = null;
        ads.ShowVideoAD(video, state => shown = state);
        Assert.False(shown);
        // A failed load is retried after 10 s.
        ads.OnError(video);
        Wait(9.9f);
        Assert.False(ads.IsVideoLoaded(video));
        Wait(0.2f);
        Assert.True(ads.IsVideoLoaded(video));

        int closed = 0;
        // A failed interstitial calls its close callback once; with showLuck false, a later load
        // does not call it again.
        ads.LoadInerstitialAD(AppUtils.LUCK_INTERSTITIL_ID, () => closed++);
        ads.OnError(AppUtils.LUCK_INTERSTITIL_ID);
        Assert.Equal(1, closed);
        ads.showLuck = false;
        ads.OnAdLoaded(AppUtils.LUCK_INTERSTITIL_ID);
        Assert.Equal(1, closed);

        // With showBanner false, a loaded banner is not shown.
        ads.showBanner = false;
        ads.LoadBanner(AppUtils.SETTLEMENT_PAGE_BANNER_ID);
        ads.OnAdLoaded(AppUtils.SETTLEMENT_PAGE_BANNER_ID);
        Assert.False(Logged("showBanner"));
    }

    [Fact]
    public void AnalyticsLogsGoldOnceADayAndTheReviveFlag()
    {
        StartPlayed(() => GameData.Coin = 12);
        // Startup logs GoldNum with the 12 saved coins; again on the same day logs nothing; with
        // the last date set to yesterday it logs again.
        Assert.True(Logged("FB.LogAppEvent GoldNum 12 {getGold=12}"));
        Host.Log.Clear();
        Analysis.LogGoldEvent();
        Assert.False(Logged("GoldNum"));
        Analysis.LastTimeDate = System.DateTime.Now.Date.AddDays(-1);
        Analysis.LogGoldEvent();
        Assert.True(Logged("FB.LogAppEvent GoldNum 12"));

        // After ReviveSuccess the game over is logged with revive; after NewGameStart it is logged
        // without.
        Analysis.LogReviveSuccessEvent();
        Analysis.LogGameOverEvent(3);
        Assert.True(Logged("FB.LogAppEvent GameOverWithRevive 3 {score=3}"));
        Analysis.LogNewGameStartEvent();
        Analysis.LogGameOverEvent(4);
        Assert.True(Logged("FB.LogAppEvent GameOverWithNoRevive 4 {score=4}"));
        Analysis.LogUnlockBugClickSuccessEvent(GameData.CharacterType.Snail);
        Assert.True(Logged("FB.LogAppEvent UnlockBugClickSuccess {charType=Snail}"));
    }

    [Fact]
    public void DisplayCopyAndCaches()
    {
        StartPlayed();
        var parent = new GameObject("parent");
        // Index 2 gives the frog: inactive, under the parent, scaled 80 in x and y with z 0, at
        // (5, 6, 0), collider and physics off, playing stand.
        var copy = DBCharUtils.AddDBChar(2, parent, false, 80, new Vector3(5, 6, 0));
        Assert.Equal("frog(Clone)", copy.name);
        Assert.False(copy.activeSelf);
        Assert.Equal(parent.transform, copy.transform.parent);
        Assert.Equal(new Vector3(80, 80, 0), copy.transform.localScale);
        Assert.Equal(new Vector3(5, 6, 0), copy.transform.localPosition);
        Assert.False(copy.GetComponent<BoxCollider2D>().enabled);
        Assert.False(copy.GetComponent<Rigidbody2D>().simulated);
        Assert.Equal("stand", copy.GetComponent<UnityArmatureComponent>().animation.lastAnimationName);
        // Index 9 is past the character table and throws.
        Assert.Throws<System.IndexOutOfRangeException>(() => DBCharUtils.AddDBChar(9, parent));

        // A loaded prefab is cached, so both loads return the same object; an unknown path gives
        // null.
        Assert.Same(PrefabManager.Load("Prefabs/DBChar/bee"), PrefabManager.Load("Prefabs/DBChar/bee"));
        Assert.Null(PrefabManager.Load("Prefabs/none"));
        var other = new GameObject("other");
        // SetPrefabs replaces the cached prefab for the path, so New clones the replacement.
        PrefabManager.SetPrefabs("Prefabs/DBChar/bee", other);
        Assert.Equal("other(Clone)", PrefabManager.New("Prefabs/DBChar/bee").name);
        Assert.Same(SpriteManager.Load("SpriteIcon/skill"), SpriteManager.Load("SpriteIcon/skill"));
    }

    [Fact]
    public void MeshDisplayHandsItsMeshAndTextureToTheRenderer()
    {
        StartPlayed();
        var display = new GameObject("display").AddComponent<UnityUGUIDisplay>();
        var renderer = display.GetComponent<CanvasRenderer>();
        var fallback = new Texture();
        display.material.mainTexture = fallback;
        // Without its own texture the display shows the material's.
        Assert.Same(fallback, display.mainTexture);
        var texture = new Texture();
        display.texture = texture;
        Assert.Same(texture, display.mainTexture);

        display.sharedMesh = new Mesh();
        // Rebuild hands the renderer the display's shared mesh.
        display.Rebuild(CanvasUpdate.PreRender);
        Assert.Same(display.sharedMesh, renderer.mesh);
        renderer.cull = true;
        display.sharedMesh = new Mesh();
        display.Rebuild(CanvasUpdate.PreRender);
        // With cull set, Rebuild leaves the old mesh on the renderer; after the next frame the
        // renderer has the new one.
        Assert.NotSame(display.sharedMesh, renderer.mesh);
        Host.Frame();
        Assert.Same(display.sharedMesh, renderer.mesh);
    }
}
