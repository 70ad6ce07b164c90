/*
 * Shop popup that spends coins to unlock a random still-locked animal among nine. Start hides the
 * smoke, and InitCoinNum shows the price and the player's balance. OnClickUnlock runs Unlock when
 * the balance is at least 500; otherwise it shows a tip for two seconds. Unlock picks a locked
 * index, spawns that animal's prefab as a static display, and plays the reveal effects. It then
 * charges coins, records the unlock and the selection in GameData, and notifies DelegateCenter
 * listeners and analytics.
 */
using UnityEngine;
using UnityEngine.UI;
using DragonBones;
using DG.Tweening;
using System.Collections;

public class UnlockView : View<UnlockView>
{
	public Text mCoinText;
	public Text mMyCoinText;
	public GameObject mUnlockBtnObj;
	public Image mUnlockBtnImage;
	public Image mBoxImage;
	public CanvasGroup mDBAnimCG;
	public Image mSmokeImage;
	public SpriteAnimation mSpriteAnimation;
	public GameObject mTipsObj;
	public Image mLightObj;

	/// <summary>
	/// Indexed by the same 0–8 theme index that GameData.IsThemeUnLock takes; Unlock appends the
	/// chosen name to Prefabs/DBChar/.
	/// </summary>
	string[] mPrefabsPathArray = new string[] { "mice", "bee","frog", "dragonfly", "caterpillar", "earthworm", "hedgehog", "snail", "spider" };

	void Awake ()
	{
		base.Awake ();
	}
	
	void Start ()
	{
		base.Start ();
		mSmokeImage.gameObject.SetActive (false);
		InitCoinNum ();
		Analysis.LogUnlockViewShowEvent();
	}

	void InitCoinNum() {
		int unlockNum = 0;
		for (int i = 0; i < GameData.CharacterMaxNum; i++) {
			bool value = GameData.IsThemeUnLock(i);
			if (value) {
				unlockNum++;
			}
		}
		// With 1–4 unlocked the label shows 300, and with 5 or more it shows 500; with none
		// unlocked the label is left as it is.
		if (unlockNum >= 1 && unlockNum <= 4) {
			mCoinText.text = string.Empty + 300;
		} else if (unlockNum >= 5) {
			mCoinText.text = string.Empty + 500;
		}
		mMyCoinText.text = string.Empty + GameData.Coin;

		// Dims the button below 500 coins, the same threshold OnClickUnlock checks.
		if (GameData.Coin < 500) {
			mUnlockBtnImage.DOFade(0.5f, 0.1f);
		}
	}

	public override void Refresh()
	{
		base.Refresh ();
	}

	void Update() {
		if (MainCanvas.Main.CurrentView as UnlockView == null) {
			return;
		}
		if (Input.GetKeyDown (KeyCode.Escape)) {
			OnClickClose();
		}
	}

	public void OnClickClose() {
		SoundUtils.PlayClick();
		MainCanvas.Main.ReturnLastView();
	}

	public void OnClickUnlock() {
		SoundUtils.PlayClick();
		Analysis.LogUnlockBugClickEvent();
		if (GameData.Coin >= 500) {
			Unlock();
		} else if (!mTipsObj.activeSelf) {
			StartCoroutine(ShowTips());
		}
	}

	public void OnClickExplainBtn() {
		MainCanvas.Main.OpenPopupView (ExplainView.Info);
	}

	void Unlock() {
		// Hiding the button first stops a second tap from unlocking again.
		mUnlockBtnObj.SetActive (false);
		ArrayList list = new ArrayList();
		int lockNum = 0;
		for (int i = 0; i < GameData.CharacterMaxNum; i++) {
			bool value = GameData.IsThemeUnLock(i);
			if (!value) {
				list.Add(i);
				lockNum++;
			}
		}

		int index = 0;
		int selectIndex = 0;
		// A single locked entry is taken directly; otherwise the int Random.Range picks an index
		// in [0, Count).
		if (list.Count <= 1) {
			selectIndex = (int)list[0];
		} else {
			index = Random.Range(0, list.Count);
			selectIndex = (int)list[index];
		}
		string prefabPath = "Prefabs/DBChar/" + mPrefabsPathArray[selectIndex];	
		GameObject prefab = GameObject.Instantiate (PrefabManager.Load (prefabPath));
		// worldPositionStays false keeps the local scale of 180, and the collider and physics are
		// turned off so the animal stays still as a display.
		prefab.transform.localScale = new Vector3 (180, 180, 0);
		prefab.transform.SetParent (this.gameObject.transform, false);
		prefab.GetComponent<BoxCollider2D>().enabled = false;
		prefab.GetComponent<Rigidbody2D>().simulated = false;
		mSmokeImage.gameObject.SetActive (true);
		mSpriteAnimation.Play ();
		mBoxImage.DOFade (0.0f, 1.0f);
		mDBAnimCG.DOFade (0.0f, 1.0f);
		mLightObj.gameObject.SetActive (true);
		// Spins the light half a turn every 5 s and loops forever.
		mLightObj.transform.DORotate (new Vector3 (0.0f, 0.0f, -180.0f), 5.0f).SetEase (Ease.Linear).SetLoops (-1);
		int useCoins = 0;
		// Price from CharacterMaxNum minus the locked count. With CharacterMaxNum 9 and 6 locked,
		// unlockNum is 3 and 300 is charged; outside both ranges nothing is charged and useCoins
		// stays 0.
		int unlockNum = GameData.CharacterMaxNum - lockNum;
		if (unlockNum >= 1 && unlockNum <= 4) {
			useCoins = 300;
			GameData.ChangeCoin (-300);
			mMyCoinText.text = string.Empty + GameData.Coin;
			GameData.UseCoin += 300;
		} else if (unlockNum >= 5) {
			useCoins = 500;
			GameData.ChangeCoin (-500);
			mMyCoinText.text = string.Empty + GameData.Coin;
			GameData.UseCoin += 500;
		}

		GameData.SetThemeLockState (selectIndex, true);
		GameData.SelectThemeIndex = selectIndex;
		// Listeners receive the unlocked index, and onUseGold listeners receive the amount
		// actually charged.
		if (DelegateCenter.onUnLockTheme != null) {
			DelegateCenter.onUnLockTheme(selectIndex);
		}
		if (DelegateCenter.onUseGold != null) {
			DelegateCenter.onUseGold(useCoins);
		}
		Analysis.LogUseGoldEvent(useCoins);
		Analysis.LogUnlockBugClickSuccessEvent(GameData.SelectTheme);
	}

	IEnumerator ShowTips() {
		mTipsObj.SetActive (true);
		yield return new WaitForSeconds (2.0f);
		mTipsObj.SetActive (false);
	}
}
