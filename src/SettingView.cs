/*
 * Settings popup that doubles as a pause menu. Start slides the panel down from above the screen
 * with a bounce, and Init paints the sound, music and vibration controls from GameData. Each
 * toggle flips its GameData flag and repaints only its own control. Close, Home followed by the
 * confirm panel, and No all slide content back up and then hand control to MainCanvas.
 * SetPauseMode sets timeScale to 0; because Init reads mPauseMode inside Start, the pause layout
 * appears only if SetPauseMode runs before Start, and every exit path restores timeScale 1 in
 * pause mode.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class SettingView : View<SettingView>
{

	public Text mTitleText;
	public Text mVibrationText;
	public Image mSoundImage;
	public Image mMusicImage;
	public GameObject mHomeBtnObj;
	public GameObject mConfirmObj;
	public GameObject mSettingObj;
	public GameObject mCloseBtnObj;

	private bool mPauseMode = false;
	/// <summary>
	/// Y position above the visible area; panels start here and slide back here when leaving.
	/// </summary>
	private const float TopHight = 900.0f;
	/// <summary>
	/// Drop-in tween of the settings panel, kept so OnClickHome can kill it before moving the panel
	/// away.
	/// </summary>
	Sequence mSequence;
	/// <summary>
	/// Drop-in tween of the confirm panel, killed by OnClickYes and OnClickNo before the view flies
	/// out.
	/// </summary>
	Sequence mConfirSequence;

	void Awake ()
	{
		base.Awake ();
	}
	
	void Start ()
	{
		base.Start ();
		Init ();
		mSettingObj.transform.localPosition = new Vector3 (0.0f, TopHight, 0.0f);
		// Falls from 900 past rest to -130, rebounds to -20, then settles at 0, which gives a
		// bounce. SetUpdate(true) runs it on unscaled time, so it still plays after SetPauseMode
		// sets timeScale to 0.
		mSequence = DOTween.Sequence ().Append (mSettingObj.transform.DOLocalMoveY (-130.0f, 0.25f)).Append (mSettingObj.transform.DOLocalMoveY (-20.0f, 0.1f)).Append (mSettingObj.transform.DOLocalMoveY (0.0f, 0.2f)).SetUpdate (true);
	
	}

	public override void Refresh()
	{
		base.Refresh ();
	}

	void Update ()
	{
		// Escape is handled only while this is the current view, so a popup opened above it keeps
		// the key.
		if (MainCanvas.Main.CurrentView as SettingView == null) {
			return;
		}
		if (Input.GetKeyDown (KeyCode.Escape)) {
			// Escape backs out of the confirm panel first and closes settings only when no confirm
			// is showing.
			if (mConfirmObj.activeSelf) {
				OnClickNo ();
			} else {
				OnClickClose ();
			}
		}
	}

	void Init() {
		if (GameData.MusicState) {
			mMusicImage.overrideSprite = SpriteManager.Load("SpriteIcon/voice");
		} else {
			mMusicImage.overrideSprite = SpriteManager.Load("SpriteIcon/mute");
		}
		if (GameData.SoundState) {
			mSoundImage.overrideSprite = SpriteManager.Load("SpriteIcon/voice");
		} else {
			mSoundImage.overrideSprite = SpriteManager.Load("SpriteIcon/mute");
		}
		if (GameData.VibrationState) {
			mVibrationText.text = "Vibration On";
		} else {
			mVibrationText.text = "Vibration Off";
		}

		// In pause mode the close button shows a start icon, and close and home move to opposite
		// sides of the bottom row.
		if (mPauseMode) {
			mCloseBtnObj.GetComponent<Image>().overrideSprite = SpriteManager.Load("SpriteIcon/start");
			mCloseBtnObj.transform.localPosition = new Vector3(380.0f, -270.0f, 0.0f);
			mHomeBtnObj.transform.localPosition = new Vector3(-380.0f, -270.0f, 0.0f);
		} else {
			mCloseBtnObj.GetComponent<Image>().overrideSprite = SpriteManager.Load("SpriteIcon/quit");
		}
	}

	public void OnClickVibration() {
		SoundUtils.PlayClick();
		GameData.VibrationState = !GameData.VibrationState;
		if (GameData.VibrationState) {
			mVibrationText.text = "Vibration On";
		} else {
			mVibrationText.text = "Vibration Off";
		}
	}

	public void OnClickSounds() {
		GameData.SoundState = !GameData.SoundState;
		if (GameData.SoundState) {
			mSoundImage.overrideSprite = SpriteManager.Load("SpriteIcon/voice");
		} else {
			mSoundImage.overrideSprite = SpriteManager.Load("SpriteIcon/mute");
		}

		SoundUtils.PlayClick();
	}
	
	public void OnClickMusic() {
		SoundUtils.PlayClick();
		GameData.MusicState = !GameData.MusicState;
		if (GameData.MusicState) {
			mMusicImage.overrideSprite = SpriteManager.Load("SpriteIcon/voice");
		} else {
			mMusicImage.overrideSprite = SpriteManager.Load("SpriteIcon/mute");
		}
		// Passes the new music flag to SoundUtils so background playback follows the toggle.
		SoundUtils.SetCanPlayBackSound(GameData.MusicState);
	}

	public void OnClickClose() {
		SoundUtils.PlayClick();
		transform.GetComponent<Image>().DOFade(0.0f, 0.2f);
		// The view is left only after the slide finishes, and pause mode resumes the game at that
		// moment. The slide uses unscaled time, so it completes even while the game is frozen.
		mSettingObj.transform.DOLocalMoveY(TopHight, 0.2f).SetEase(Ease.Linear).SetUpdate(true).OnComplete(() => {
			MainCanvas.Main.ReturnLastView();
			if (mPauseMode) {
				Time.timeScale = 1.0f;
			}
		});
	}

	public void OnClickHome() {
		SoundUtils.PlayClick();
		// Stops the drop-in so it cannot fight the upward move if Home is tapped mid-bounce.
		mSequence.Kill();
		mSettingObj.transform.DOLocalMoveY(TopHight, 0.2f).SetUpdate(true).SetEase(Ease.Linear);

		mConfirmObj.SetActive(true);
		// The confirm panel reuses the settings panel's start height and bounce timings.
		mConfirmObj.transform.localPosition = new Vector3 (0.0f, TopHight, 0.0f);
		mConfirSequence = DOTween.Sequence ().Append (mConfirmObj.transform.DOLocalMoveY (-130.0f, 0.25f)).Append (mConfirmObj.transform.DOLocalMoveY (-20.0f, 0.1f)).Append (mConfirmObj.transform.DOLocalMoveY (0.0f, 0.2f)).SetUpdate(true);
	}

	public void OnClickYes() {
		SoundUtils.PlayClick();
		mConfirSequence.Kill();
		transform.GetComponent<Image>().DOFade(0.0f, 0.2f).SetUpdate(true);
		// Moves the whole view rather than one panel; on completion it jumps to the root view.
		transform.DOLocalMoveY(TopHight, 0.2f).SetEase(Ease.Linear).SetUpdate(true).OnComplete(() => {
			MainCanvas.Main.ReturnRoot();
			if (mPauseMode) {
				Time.timeScale = 1.0f;
			}
		});
	}

	public void OnClickNo() {
		SoundUtils.PlayClick();
		mConfirSequence.Kill();
		transform.GetComponent<Image>().DOFade(0.0f, 0.2f).SetUpdate(true);
		// Leaves the settings view entirely through ReturnLastView instead of bringing the
		// settings panel back.
		transform.DOLocalMoveY(TopHight, 0.2f).SetEase(Ease.Linear).SetUpdate(true).OnComplete(() => {
			MainCanvas.Main.ReturnLastView();
			if (mPauseMode) {
				Time.timeScale = 1.0f;
			}
		});
	}

	public void SetPauseMode() {
		// Freezing scaled time pauses gameplay, while this view's tweens keep running on unscaled
		// time.
		Time.timeScale = 0;
		mPauseMode = true;
		mTitleText.text = "Pause";
		mHomeBtnObj.SetActive(true);
	}
}
