/*
 * Decides when to show the rating prompt and keeps its state in PlayerPrefs: a launch counter, a
 * first-time flag, an on/off flag and the day the prompt was last shown. UpOpenGametimes feeds the
 * launch counter, which ShowScoreDialog needs to reach 3. ShowFeedbackDialog and GetAppInfo serve
 * the dialogs it creates.
 */
using UnityEngine;
using System;

public class ScoreGuideUtils : MonoBehaviour
{
	public static string AppName = string.Empty;
	public static string VersionName = string.Empty;
	public static int VersionCode = 1;
	private static bool mIsStart = true;
	public static bool IsFirstTime
	{
		get {
			// Stored inverted: a missing key or 0 means true and 1 means false, so a fresh install
			// starts as first time; CanShowScoreGuide uses the same scheme.
			if (PlayerPrefs.GetInt("IsFirstTime", 0) < 1) {
				return true;
			} else {
				return false;
			}
		}
		set {
			if (value) {
				PlayerPrefs.SetInt("IsFirstTime", 0);
			} else {
				PlayerPrefs.SetInt("IsFirstTime", 1);
			}
		}
	}
	
	public static bool CanShowScoreGuide
	{
		get {
			if (PlayerPrefs.GetInt("CanShowScoreGuide", 0) < 1) {
				return true;
			} else {
				return false;
			}
		}
		set {
			if (value) {
				PlayerPrefs.SetInt("CanShowScoreGuide", 0);
			} else {
				PlayerPrefs.SetInt("CanShowScoreGuide", 1);
			}
		}
	}
	
	public static int OpenGametimes
	{
		get {
			return PlayerPrefs.GetInt("OpenGametimes", 0);
		}
		set {
			PlayerPrefs.SetInt("OpenGametimes", value);
		}
	}

	public static DateTime LastShowTimeDate
	{
		get{
			return Convert.ToDateTime(PlayerPrefs.GetString("LastShowTimeDate", "001/1/1 00:00:00"));
		}
		set {
			PlayerPrefs.SetString("LastShowTimeDate", value.ToString());
		}
	}
	
	public static void UpOpenGametimes ()
	{
		// mIsStart is static, so the counter rises at most once per launch, and it stops counting
		// once the prompt is switched off.
		if (mIsStart && CanShowScoreGuide) {
			mIsStart = false;
			OpenGametimes ++;
		}
	}

	public static void ShowScoreDialog (Transform parentTransform)
	{
		if (!CanShowScoreGuide) {
			return;
		}
		
		if (OpenGametimes < 3) {
			return;
		}
		
		if (DateTime.Now.Date == LastShowTimeDate) {
			return;
		}
		
		bool isPopScoreDialog = false;
		// Examples: on the first time, a score of 20 with a best of 18 shows the prompt, but 15
		// never does, since the score must exceed 15. Later, a last score of 30 and a current
		// score of 36 with a best of 35 shows it, since 36 - 30 = 6 and 36 beats 35.
		if(IsFirstTime) {
			if (GameData.GameScore> 15 && GameData.GameScore > GameData.BestScore) {
				isPopScoreDialog = true;
			}
		} else if ((GameData.GameScore-GameData.LastGameScore)>=5 && GameData.GameScore > GameData.BestScore) {
			isPopScoreDialog = true;
		}
		
		if (isPopScoreDialog) {
			IsFirstTime = false;
			// App info is fetched before the dialog exists, so the name and version are ready for
			// its title and for the feedback subject; off Android the defaults stay.
			GetAppInfo();
			GameObject scoreDialog = GameObject.Instantiate(Resources.Load<GameObject>("ScoreGuide/Prefabs/ScoreDialog"));
			scoreDialog.transform.SetParent(parentTransform, false);
			//Log
			Analysis.LogShowGuideEvent(ScoreGuideUtils.OpenGametimes,GameData.GameScore);	//引导评分对话框显示事件
			LastShowTimeDate = DateTime.Now.Date;
		}
	}
	
	public static void ShowFeedbackDialog(Transform parentTransform, int scoreNum)
	{
		GameObject feedbackDialog = GameObject.Instantiate(Resources.Load<GameObject>("ScoreGuide/Prefabs/FeedbackDialog"));
		FeedbackDialogCtrl feedbackDialogCtrl = feedbackDialog.GetComponent<FeedbackDialogCtrl>();
		feedbackDialogCtrl.SetScoreNum(scoreNum);
		feedbackDialog.transform.SetParent(parentTransform, false);
	}

	public static void GetAppInfo ()
	{
		if (Application.platform.Equals(RuntimePlatform.Android)) {
			AndroidJavaObject mUnityActivity = new AndroidJavaClass ("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject> ("currentActivity");
			AndroidJavaClass GoogleMarketUtils = new AndroidJavaClass ("com.melvelin.utils.GoogleMarketUtils");
			AppName = GoogleMarketUtils.CallStatic<string>("getAppName", mUnityActivity);
			VersionName = GoogleMarketUtils.CallStatic<string>("getVersionName", mUnityActivity);
			VersionCode = GoogleMarketUtils.CallStatic<int>("getVersionCode", mUnityActivity);
		}
	}
}
