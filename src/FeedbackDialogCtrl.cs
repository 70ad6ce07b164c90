/*
 * Second step of the rating flow: based on the star count it shows either a feedback request or
 * the prefab's own store prompt, then acts on the main button. SetScoreNum must run before any
 * click, since both paths branch on the stored count.
 */
using UnityEngine;
using UnityEngine.UI;

public class FeedbackDialogCtrl : MonoBehaviour
{
	public Text mFeedbackTitle;
	public Text mFeedbackContent;
	public Text mRateBtnText;
	public Image mFeedbackTitleImage;
	//Private
	private int mScoreNum;

	// Use this for initialization
	void Start ()
	{

	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}

	public void SetScoreNum (int scoreNum)
	{
		mScoreNum = scoreNum;
		// Only counts below 5 replace the text and title image; for 5, the prefab's own content
		// stays.
		if (mScoreNum < 5) {
			mFeedbackTitle.text = "Help us to improve";
			mFeedbackContent.text = "Please leave your opinions about our app,we will reward you for your constructive feedback!";
			mRateBtnText.text = "Feedback";
			mFeedbackTitleImage.overrideSprite = Resources.Load("ScoreGuide/Textures/less_rating_bg", typeof(Sprite)) as Sprite;
		}
	}

	public void OnClickRateBtn ()
	{
		if (mScoreNum < 5) {
			// Builds an Android ACTION_SEND intent with recipient and subject extras and starts it
			// from Unity's current activity. On other platforms this branch does nothing, and the
			// dialog simply closes.
			if (Application.platform.Equals(RuntimePlatform.Android)) {
				AndroidJavaClass intentClass = new AndroidJavaClass ("android.content.Intent");
				AndroidJavaObject intent = new AndroidJavaObject ("android.content.Intent");
				
				// 设置Action
				intent.Call<AndroidJavaObject> ("setAction", intentClass.GetStatic<string>("ACTION_SEND"));
				// 添加收件人
				string[] emailReciver = { "feedback@studio.example" };
				intent.Call<AndroidJavaObject> ("putExtra", intentClass.GetStatic<string>("EXTRA_EMAIL"), emailReciver);
				// 添加邮件主题
				string subject = ScoreGuideUtils.AppName + "_V" + ScoreGuideUtils.VersionName + "_VC" + ScoreGuideUtils.VersionCode + "_FeedBack";
				// The subject uses the values that ScoreGuideUtils.GetAppInfo filled in; for
				// AppName Foo, VersionName 1.2 and VersionCode 7 it reads Foo_V1.2_VC7_FeedBack.
				intent.Call<AndroidJavaObject> ("putExtra", intentClass.GetStatic<string>("EXTRA_SUBJECT"), subject);
				// 添加邮件内容
				intent.Call<AndroidJavaObject> ("setType", "plain/text");

				AndroidJavaClass jc = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
				AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject> ("currentActivity");
				// 调用系统发送
				jo.Call ("startActivity", intent);
			}
		} else {
			if (Application.platform.Equals (RuntimePlatform.Android)) {
				AndroidJavaObject mUnityActivity = new AndroidJavaClass ("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject> ("currentActivity");
				AndroidJavaClass GoogleMarketUtils = new AndroidJavaClass ("com.melvelin.utils.GoogleMarketUtils");
				GoogleMarketUtils.CallStatic("gotoGoogleMarket", mUnityActivity, true);
			}
			// Runs on every platform and switches the rating prompt off for good, so
			// ShowScoreDialog returns early from then on; a rating below 5 leaves the prompt on.
			ScoreGuideUtils.CanShowScoreGuide = false;
			Analysis.LogGP5StarEvent (ScoreGuideUtils.OpenGametimes,GameData.GameScore);	//当5及点击之后打出评
		}
		GameObject.Destroy(this.gameObject);
	}

	public void OnClickLaterBtn ()
	{
		GameObject.Destroy(this.gameObject);
	}
}
