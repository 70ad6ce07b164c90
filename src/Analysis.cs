/*
 * Sends gameplay and UI events to Facebook App Events through static methods, covering home-screen
 * clicks, rewarded-video prompts, revives, game over and the rating prompt. Most methods send a
 * fixed event name with no parameters. The others put one or two values into a dictionary, and
 * counts are also passed as the summed value. Calls are tied together by shared state: a
 * per-process flag fires the startup event once; IsUseRevive is cleared at each new game, set on a
 * successful revive and read at game over; a date in PlayerPrefs limits the coin snapshot to one
 * per calendar day.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Facebook.Unity;

public class Analysis : MonoBehaviour 
{
	/// <summary>
	/// Receives the trace text that each Log method builds; the body is empty, so these strings are
	/// not written anywhere.
	/// </summary>
	static void LogError(string str)
	{
	}

    /// <summary>
    /// The day on which the coin snapshot was last sent. It is stored as DateTime.ToString text and
    /// parsed back with Convert.ToDateTime, both in the current culture; until the key exists, the
    /// getter parses the fallback string instead.
    /// </summary>
    public static DateTime LastTimeDate
    {
        get{
            return Convert.ToDateTime(PlayerPrefs.GetString("LastTimeDate", "001/1/1 00:00:00"));
        }
        set {
            PlayerPrefs.SetString("LastTimeDate", value.ToString());
        }
    }

    /// <summary>
    /// Static, so it lives for the whole process: the GameRun event and the coin check that follows
    /// it happen at most once per launch, however often LogGameRunEvent is called.
    /// </summary>
    static bool mIsLogGameStartUp;
    public static void LogGameRunEvent()
    {
        if(mIsLogGameStartUp) return;
        mIsLogGameStartUp = true;
        FB.LogAppEvent("GameRun");
        LogError("LogGameRunEvent=================>");
        LogGoldEvent();
    }

    public static void LogGoldEvent()
    {
        // Both sides are midnight values, because the setter is given DateTime.Now.Date, so
        // equality means the same calendar day. Example: a call at 09:00 stores today's midnight,
        // a second call at 21:00 compares equal and sends nothing, and the first call after
        // midnight sends again.
        if(DateTime.Now.Date != LastTimeDate)
        {
            LastTimeDate = DateTime.Now.Date;
			int goldNum = GameData.Coin;
            var parmas = new Dictionary<string, object>();
			parmas["getGold"] =  goldNum;
			FB.LogAppEvent("GoldNum", goldNum, parmas);
            LogError ("LogGoldEvent=================>getGold:" + goldNum);
        }
    }
    /// <summary>
    /// Reports coins spent. As in LogGainGoldNumEvent, the amount goes both as the summed value and
    /// as a parameter, so totals can be read either way.
    /// </summary>
    public static void LogUseGoldEvent(int useGold)
    {
        var parmas = new Dictionary<string, object>();
        parmas["useGold"] =  useGold;
        FB.LogAppEvent("UseGoldNum", useGold, parmas);
        LogError ("LogUseGoldEvent=================>useGold:" + useGold);
    }
    public static void LogGainGoldNumEvent(int gainGold)
    {
        var parmas = new Dictionary<string, object>();
        parmas["gainGold"] =  gainGold;
        FB.LogAppEvent("GainGoldNum", gainGold, parmas);
        LogError ("LogGainGoldNumEvent=================>gainGold:" + gainGold);
    }
    public static void LogGameStartClickFromHomeEvent()
    {
        FB.LogAppEvent("GameStartClickFromHome");
        LogError ("LogGameStartClickFromHomeEvent=================>");
    }
	public static void LogSettingFromHomeEvent()
    {
        FB.LogAppEvent("SettingFromHome");
        LogError ("LogSettingFromHomeEvent=================>");
    }

    public static void LogHomeSurpriseClickEvent()
    {
        FB.LogAppEvent("HomeSurpriseClick");
        LogError ("LogHomeSurpriseClickEvent=================>");
    }
    public static void LogHomeSurpriseCloseClickEvent(float waitTime)
    {
        var parmas = new Dictionary<string, object>();
        parmas["waitTime"] =  waitTime;
        FB.LogAppEvent("HomeSurpriseCloseClick", waitTime, parmas);
        LogError ("HomeSurpriseCloseClick=================>waitTime:" + waitTime);
    }
    public static void LogInSelectViewEvent()
    {
        FB.LogAppEvent("InSelectView");
        LogError ("LogInSelectViewEvent=================>");
    }
    public static void LogGameStartClickFromSelViewEvent()
    {
        FB.LogAppEvent("GameStartClickFromSelView");
        LogError ("LogGameStartClickFromSelViewEvent=================>");
    }
    public static void LogWatchVideoForGoldEvent()
    {
        FB.LogAppEvent("WatchVideoForGold");
        LogError ("LogWatchVideoForGoldEvent=================>");
    }
    public static void LogWatchVideoForGoldConfirmEvent()
    {
        FB.LogAppEvent("WatchVideoForGoldConfirm");
        LogError ("LogWatchVideoForGoldConfirmEvent=================>");
    }
    public static void LogWatchVideoForGoldCancelEvent()
    {
        FB.LogAppEvent("WatchVideoForGoldCancel");
        LogError ("LogWatchVideoForGoldCancelEvent=================>");
    }
    public static void LogWatchVideoForGoldSuccessEvent()
    {
        FB.LogAppEvent("WatchVideoForGoldSuccess");
        LogError ("LogWatchVideoForGoldSuccessEvent=================>");
    }
    public static void LogUnlockClickFromSelectEvent()
    {
        FB.LogAppEvent("UnlockClickFromSelect");
        LogError ("LogUnlockClickFromSelectEvent=================>");
    }
    public static void LogUnlockViewShowEvent()
    {
        FB.LogAppEvent("UnlockViewShow");
        LogError ("LogUnlockViewShowEvent=================>");
    }
    public static void LogUnlockBugClickEvent()
    {
        FB.LogAppEvent("UnlockBugClick");
        LogError ("LogUnlockBugClickEvent=================>");
    }
	public static void LogUnlockBugClickSuccessEvent(GameData.CharacterType charType)
	{
		var parmas = new Dictionary<string, object>();
		// Adding the enum to string.Empty turns it into its member name rather than its number;
		// null means no summed value is sent.
		parmas["charType"] = ( string.Empty + charType);
		FB.LogAppEvent("UnlockBugClickSuccess", null, parmas);
		LogError ("LogUnlockBugClickSuccessEvent=================>charType:" + charType);
	}
    public static void LogWelcomeEvent()
    {
        FB.LogAppEvent("Welcome");
        LogError ("LogWelcomeEvent=================>");
    }
    public static void LogWatchClickEvent()
    {
        FB.LogAppEvent("WatchClick");
        LogError ("LogWatchClickEvent=================>");
    }

    /// <summary>
    /// Records whether the current round was continued by a revive. LogNewGameStartEvent clears it
    /// and LogReviveSuccessEvent sets it, so LogNewGameStartEvent must run at the start of every
    /// round, or a revive from the previous round carries into the next game-over event.
    /// </summary>
    public static bool IsUseRevive = false;
    public static void LogNewGameStartEvent()
    {
        IsUseRevive = false;
		var parmas = new Dictionary<string, object>();
		parmas["charType"] = ( string.Empty + GameData.SelectTheme);
        FB.LogAppEvent("NewGameStart", null, parmas);
		LogError ("LogNewGameStartEvent=================>charType:" + GameData.SelectTheme);
    }
    public static void LogPauseClickEvent()
    {
        FB.LogAppEvent("PauseClick");
        LogError ("LogPauseClickEvent=================>");
    }
    public static void LogReviveDlgShowEvent()
    {
        FB.LogAppEvent("ReviveDlgShow");
        LogError ("LogReviveDlgShowEvent=================>");
    }
    public static void LogReviveClickEvent()
    {
        FB.LogAppEvent("ReviveClick");
        LogError ("LogReviveClickEvent=================>");
    }
    public static void LogReviveSuccessEvent()
    {
        FB.LogAppEvent("ReviveSuccess");
        IsUseRevive = true;
        LogError ("LogReviveSuccessEvent=================>");
    }
    public static void LogDoubleGoldDlgShowEvent()
    {
        FB.LogAppEvent("DoubleGoldDlgShow");
        LogError ("LogDoubleGoldDlgShowEvent=================>");
    }
    public static void LogDoubleGoldClickEvent()
    {
        FB.LogAppEvent("DoubleGoldClick");
        LogError ("LogDoubleGoldClickEvent=================>");
    }
    public static void LogDoubleGoldSuccessEvent()
    {
        FB.LogAppEvent("DoubleGoldSuccess");
        LogError ("LogDoubleGoldSuccessEvent=================>");
    }
    public static void LogGameOverEvent(int score)
    {
        // Picks one of two event names from IsUseRevive. The score goes both as the summed value
        // and as a parameter, and the trace text is built from the chosen name.
        var eventName = "GameOverWithNoRevive";
        if(IsUseRevive)
            eventName = "GameOverWithRevive";
		var parmas = new Dictionary<string, object>();
		parmas["score"] =  score;
        FB.LogAppEvent(eventName, score, parmas);
		LogError ("Log" + eventName + "Event=================>score:" + score);
    }
    public static void LogGameOverDlgShowEvent()
    {
        FB.LogAppEvent("GameOverDlgShow");
		LogError ("LogGameOverDlgShowEvent=================>");
    }
    public static void LogUnlockClickFromGameOverEvent()
    {
        FB.LogAppEvent("UnlockClickFromGameOver ");
		LogError ("LogUnlockClickFromGameOverEvent=================>");
    }
    public static void LogHomeClickFromGameOverEvent()
    {
        FB.LogAppEvent("HomeClickFromGameOver ");
		LogError ("LogHomeClickFromGameOverEvent=================>");
    }
    public static void LogGameAgainEvent()
    {
        FB.LogAppEvent("GameAgain ");
		LogError ("LogGameAgainEvent=================>");
    }
	public static void LogSettingFromGameOverEvent()
    {
        FB.LogAppEvent("SettingFromGameOver ");
		LogError ("LogSettingFromGameOverEvent=================>");
    }
    public static void LogShareClickEvent()
    {
        FB.LogAppEvent("ShareClick");
		LogError ("LogShareClickEvent=================>");
    }
    public static void LogShareSuccessEvent()
    {
        FB.LogAppEvent("ShareSuccess");
		LogError ("LogShareSuccessEvent=================>");
    }

    /// <summary>
    /// ScoreGuideUtils.ShowScoreDialog calls this right after creating the rating dialog; both
    /// values go only as parameters, with no summed value.
    /// </summary>
    public static void LogShowGuideEvent(int num,int score) // 打开游戏次数，游戏分数
	{
		var parmas = new Dictionary<string, object>();
		parmas["openTimes"] =  num;
		parmas["score"] = score;
		FB.LogAppEvent("ShowGuide", null, parmas);
		LogError ("LogShowGuideEvent=================>openTimes:" + num + "score:" + score);
	}
	
	/// <summary>
	/// FeedbackDialogCtrl calls this when a five-star rater presses the rate button, after the
	/// rating prompt has been switched off.
	/// </summary>
	public static void LogGP5StarEvent(int num,int score) // 打开游戏次数，游戏分数
	{
		var parmas = new Dictionary<string, object>();
		parmas["openTimes"] =  num;
		parmas["score"] = score;
		FB.LogAppEvent("GP5Star", null, parmas);
		LogError ("LogGP5StarEvent=================>openTimes:" + num + "score:" + score);
	}
}
