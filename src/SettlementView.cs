/*
 * Game-over summary. Init settles the round: the gap between GameData.TempCoin and Coin is this
 * round's gain, which is shown and then committed by copying TempCoin into Coin. It also commits
 * the score, updates the best score, logs analytics, requests a banner and subscribes to
 * DelegateCenter.onExtraCoins. Coins granted later are committed the same way in OnExtraCoins, and
 * StartExtraCoinsAnim can count the label up to the new total. InitAnim slides everything in and
 * schedules an interstitial; navigation buttons hide the banner before leaving, and OnDestroy
 * unsubscribes and cancels pending invokes.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class SettlementView : View<SettlementView>
{
	public Text mScoreText;
	public Text mCoinText;
	public Button mUnlockBtn;
	public GameObject mScoreBg;
	public GameObject mUnlockBg;
	public GameObject mFBBtnObj;
	public GameObject mSettingBtnObj;
	public GameObject mStartBtnObj;
	public GameObject mHomeBtnObj;

	/// <summary>
	/// Running total of coins earned on this screen, including any later extra coins.
	/// </summary>
	private int mGainCoins;
	/// <summary>
	/// Number of count-up steps, which also equals the amount the label counts up by.
	/// </summary>
	private int mAddCoinNum;
	/// <summary>
	/// Count-up steps taken so far; the animation ends when it reaches mAddCoinNum.
	/// </summary>
	private int mAddCoinIndex;

	void Awake ()
	{
		base.Awake ();
	}
	
	void Start ()
	{
		base.Start ();
		Init ();
		InitAnim ();
	
	}

	public override void Refresh()
	{
		base.Refresh ();
	}

	void Update ()
	{
		if (MainCanvas.Main.CurrentView as SettlementView == null) {
			return;
		}
		if (Input.GetKeyDown (KeyCode.Escape)) {
			OnClickHome();
		}
	}

	void Init() {
		Analysis.LogGainGoldNumEvent(GameData.TempCoin - GameData.Coin);
		mGainCoins = GameData.TempCoin - GameData.Coin;
		mCoinText.text = string.Empty + mGainCoins;
		GameData.Coin = GameData.TempCoin;

		GameData.GameScore = GameData.TempScore;
		mScoreText.text = string.Empty + GameData.GameScore;
		CanShowUnlockBtn();
		Analysis.LogGameOverDlgShowEvent();
		Analysis.LogGameOverEvent(GameData.GameScore);

		ScoreGuideUtils.ShowScoreDialog(MainCanvas.Main.transform);

		GameData.LastGameScore = GameData.GameScore;
		GameData.UpdateBestScore(GameData.GameScore);
		AppUtils.Instance.showBanner = true;
		AppUtils.Instance.LoadBanner (AppUtils.SETTLEMENT_PAGE_BANNER_ID);
		// Removed again in OnDestroy.
		DelegateCenter.onExtraCoins += OnExtraCoins;

	}

	void OnExtraCoins() {
		// Repeats Init's commit for coins granted after it. With mGainCoins 30 and Coin 130, a
		// TempCoin of 160 makes the total 60 and Coin 160.
		mGainCoins += GameData.TempCoin - GameData.Coin;
		mCoinText.text = string.Empty + mGainCoins;
		GameData.Coin = GameData.TempCoin;
	}

	public void StartExtraCoinsAnim(int addNum) {
		// Starts at the total less the steps to come, as InvokeCoinNum counts.
		mCoinText.text = string.Empty + (mGainCoins - addNum);
		mAddCoinNum = addNum;
		mAddCoinIndex = 0;
		// Spreads the count over about 0.5 s after a 0.3 s delay; addNum 50 gives one step every
		// 0.01 s.
		float time = 0.5f / addNum;
		InvokeRepeating ("InvokeCoinNum", 0.3f, time);
		SoundUtils.PlayGainCoin ();
	}

	void InvokeCoinNum() {
		mAddCoinIndex++;
		if (mAddCoinIndex >= mAddCoinNum) {
			mCoinText.text = string.Empty + mGainCoins;
			// CancelInvoke with no arguments stops every pending Invoke on this component,
			// including ShowInterstitial if it has not fired yet.
			CancelInvoke();

			DOTween.Sequence().Append(mCoinText.gameObject.transform.DOScale(Vector3.one * 1.7f, 0.2f)).Append(mCoinText.gameObject.transform.DOScale(Vector3.one * 0.7f, 0.3f)).Append(mCoinText.gameObject.transform.DOScale(Vector3.one * 1.0f, 0.15f));
		} else {
			// Shows the total minus the steps left. With mGainCoins 80 and 50 steps, step 1 shows
			// 31, step 49 shows 79, and step 50 shows 80 and plays the 1.7 → 0.7 → 1.0 pop.
			mCoinText.text = string.Empty + (mGainCoins - (mAddCoinNum - mAddCoinIndex));
		}
	}

	void OnDestroy() {
		CancelInvoke ();
		DelegateCenter.onExtraCoins -= OnExtraCoins;
	}

	void InitAnim() {
		// The score and unlock panels slide in from x = ∓900, and the four buttons rise from y =
		// -500 to -118 staggered by 0.1 s; all of these run on unscaled time.
		mScoreBg.gameObject.transform.localPosition = new Vector3 (-900.0f, 258, 0.0f);
		mScoreBg.gameObject.transform.DOLocalMoveX (0.0f, 0.4f).SetEase(Ease.OutBack).SetUpdate(true);
		mUnlockBg.gameObject.transform.localPosition = new Vector3 (900.0f, 65, 0.0f);
		mUnlockBg.gameObject.transform.DOLocalMoveX (0.0f, 0.4f).SetEase(Ease.OutBack).SetUpdate(true);
		mSettingBtnObj.gameObject.transform.localPosition = new Vector3 (-360.0f, -500.0f, 0.0f);
		mSettingBtnObj.gameObject.transform.DOLocalMoveY (-118.0f, 0.4f).SetEase(Ease.OutBack).SetUpdate(true);
		mFBBtnObj.gameObject.transform.localPosition = new Vector3 (-120.0f, -500.0f, 0.0f);
		mFBBtnObj.gameObject.transform.DOLocalMoveY (-118.0f, 0.4f).SetEase(Ease.OutBack).SetUpdate(true).SetDelay(0.1f);
		mHomeBtnObj.gameObject.transform.localPosition = new Vector3 (120.0f, -500.0f, 0.0f);
		mHomeBtnObj.gameObject.transform.DOLocalMoveY (-118.0f, 0.4f).SetEase(Ease.OutBack).SetUpdate(true).SetDelay(0.2f);
		mStartBtnObj.gameObject.transform.localPosition = new Vector3 (360.0f, -500.0f, 0.0f);
		mStartBtnObj.gameObject.transform.DOLocalMoveY (-118.0f, 0.4f).SetEase(Ease.OutBack).SetUpdate(true).SetDelay(0.3f);
		// Fires at 0.8 s, after the last button's 0.3 s delay plus its 0.4 s rise.
		Invoke("ShowInterstitial", 0.8f);
	}

	void ShowInterstitial() {
		// Shows only on odd gameCount, the same parity on which OnClickStart preloads an
		// interstitial.
		if ((AppUtils.Instance.gameCount % 2) == 1) {
			AppUtils.Instance.ShowInterstitialAD (AppUtils.GAME_OVER_INTERSTITIAL_ID);
		}
	}

	void CanShowUnlockBtn() {
		bool enable = false;
		// The unlock button stays visible only while at least one of themes 0–8 is still locked.
		for (int i = 0; i < GameData.CharacterMaxNum; i++) {
			bool value = GameData.IsThemeUnLock(i);
			if (!value) {
				enable = true;
				break;
			}
		}
		if (enable == false) {
			mUnlockBtn.gameObject.SetActive(false);
		}
	}

	public void ShowForceVideo() {
	}

	public void OnClickSetting() {
		SoundUtils.PlayClick();
		Analysis.LogSettingFromGameOverEvent();
		MainCanvas.Main.OpenPopupView (SettingView.Info);
		AppUtils.Instance.showBanner = false;
		AppUtils.Instance.HideBanner (AppUtils.SETTLEMENT_PAGE_BANNER_ID);
	}

	public void OnClickStart() {
		SoundUtils.PlayStart();
		Analysis.LogGameAgainEvent();
		AppUtils.Instance.showBanner = false;
		AppUtils.Instance.HideBanner (AppUtils.SETTLEMENT_PAGE_BANNER_ID);
		// ReStart is set just before ReturnRoot, once the fly-out has finished.
		transform.DOLocalMoveY(900.0f, 0.2f).SetEase(Ease.Linear).SetUpdate(true).OnComplete(() => {
			GameData.ReStart = true;
			MainCanvas.Main.ReturnRoot();
		});
		// The count rises immediately rather than after the fly-out. A move from 0 to 1 preloads
		// an ad that the next summary shows; a move from 1 to 2 does neither.
		AppUtils.Instance.gameCount++;
		if ((AppUtils.Instance.gameCount % 2) == 1) {
			Debug.Log("MediationSDK gameCount:" + AppUtils.Instance.gameCount);
			AppUtils.Instance.LoadInerstitialAD(AppUtils.GAME_OVER_INTERSTITIAL_ID, null);		
		}
	}

	public void OnClickHome() {
		SoundUtils.PlayClick();
		Analysis.LogHomeClickFromGameOverEvent();
		AppUtils.Instance.showBanner = false;
		AppUtils.Instance.HideBanner (AppUtils.SETTLEMENT_PAGE_BANNER_ID);
		MainCanvas.Main.ReturnRoot();
	}

	public void OnClickFB() {
		SoundUtils.PlayClick();
		AppUtils.Instance.Share2Facebook();
	}

	public void OnClickUnLock() {
		SoundUtils.PlayClick();
		Analysis.LogUnlockClickFromGameOverEvent();
		MainCanvas.Main.OpenPopupView(UnlockView.Info);
		AppUtils.Instance.showBanner = false;
		AppUtils.Instance.HideBanner (AppUtils.SETTLEMENT_PAGE_BANNER_ID);
	}
}
