/*
 * Checks the first start of the app, then replays a scripted round from a text file through the
 * same helpers the other tests use.
 */
using System.IO;
using DG.Tweening;
using UnityEngine;
using Xunit;

public class StartTests : GameTest
{
    [Fact]
    public void StartOpensHomeWithMusicAndSdks()
    {
        Start();
        Assert.Equal("MainMenuView", View);
        Assert.True(Logged("FB.LogAppEvent GameRun"));
        var music = SoundManager.Instance.audioResource;
        Assert.True(music.isPlaying);
        Assert.Equal("woc_sound_bg", music.clip.name);
        // The open-game counter reads 1 on this first start.
        Assert.Equal(1, ScoreGuideUtils.OpenGametimes);
        // First run: the unlock guide shows and the mice stand on the home screen.
        Assert.True(Live<LockGuideCtrl>().meLockGuideView.activeInHierarchy);
        Assert.NotNull(Named("mice(Clone)"));
    }

    [Fact]
    public void SampleInputPlaysARoundToTheSummaryAndHome()
    {
        Start();
        // The path is relative to the test run's working directory. Text after '#' is dropped,
        // blank lines are skipped, the first word picks the action, and unknown words pass
        // silently.
        foreach (string line in File.ReadAllLines("../../../../example/round.txt"))
        {
            string[] w = line.Split('#')[0].Split(' ', System.StringSplitOptions.RemoveEmptyEntries);
            if (w.Length == 0) continue;
            switch (w[0])
            {
                case "wait": Wait(float.Parse(w[1])); break;
                // Presses and releases each get a frame so the input takes effect before the next
                // line. Failed contacts report the script line.
                case "press": Host.Press(float.Parse(w[1]), float.Parse(w[2])); Host.Frame(); break;
                case "release": Host.Release(); Host.Frame(); break;
                case "call": Call(w[1], w[2]); break;
                case "touch": Assert.True(Touch(w[1], w[2]), line); break;
                case "enter": Assert.True(Enter(w[1], w[2]), line); break;
            }
        }
        // The script's round ends at score 2 without a revive, which commits 2 coins and a best of
        // 2 and returns home.
        Assert.True(Logged("FB.LogAppEvent GameOverWithNoRevive 2 {score=2}"));
        Assert.Equal(2, GameData.Coin);
        Assert.Equal(2, GameData.BestScore);
        Assert.Equal("MainMenuView", View);
    }
}
