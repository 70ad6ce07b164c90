/*
 * Star-rating dialog: each star handler records a score from 1 to 5, lights that many star images
 * and enables the confirm button, which Start leaves disabled until a star is picked. Confirming
 * replaces this dialog with the feedback dialog under the same parent and passes the score on.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScoreDialogCtrl : MonoBehaviour
{
	public GameObject mScoreDialog;
	public Text mScoreTips;
	public Text mScoreTitleText;
	public Image mScoreImage1;
	public Image mScoreImage2;
	public Image mScoreImage3;
	public Image mScoreImage4;
	public Image mScoreImage5;
	public Button mConfirmBtn;
	private Sprite pressSprite;
	private Sprite unpressSprite;
	
	//Private
	private bool mIsFiveStar;
	private int mScoreNum;
	private bool mOnTouch;
	
	// Use this for initialization
	void Start ()
	{
		// The sprites load in Start, so the star handlers rely on Start having run before any
		// click.
		pressSprite = Resources.Load("ScoreGuide/Textures/feedback_press", typeof(Sprite)) as Sprite;
		unpressSprite = Resources.Load("ScoreGuide/Textures/feedback_unpress", typeof(Sprite)) as Sprite;
		mConfirmBtn.interactable = false;
		mScoreTitleText.text = "What's your rating on " + ScoreGuideUtils.AppName;
	}

	// Update is called once per frame
	void Update ()
	{

	}

	public void OnClickImage_1 ()
	{
		mScoreNum = 1;
		mScoreTips.text = "Strongly dislike!";
		mScoreImage1.overrideSprite = pressSprite;
		mScoreImage2.overrideSprite = unpressSprite;
		mScoreImage3.overrideSprite = unpressSprite;
		mScoreImage4.overrideSprite = unpressSprite;
		mScoreImage5.overrideSprite = unpressSprite;
		mConfirmBtn.interactable = true;
	}

	public void OnClickImage_2 ()
	{
		mScoreNum = 2;
		mScoreTips.text = "Dislike";
		mScoreImage1.overrideSprite = pressSprite;
		mScoreImage2.overrideSprite = pressSprite;
		mScoreImage3.overrideSprite = unpressSprite;
		mScoreImage4.overrideSprite = unpressSprite;
		mScoreImage5.overrideSprite = unpressSprite;
		mConfirmBtn.interactable = true;
	}

	public void OnClickImage_3 ()
	{
		mScoreNum = 3;
		mScoreTips.text = "Neitheher like or dislike";
		mScoreImage1.overrideSprite = pressSprite;
		mScoreImage2.overrideSprite = pressSprite;
		mScoreImage3.overrideSprite = pressSprite;
		mScoreImage4.overrideSprite = unpressSprite;
		mScoreImage5.overrideSprite = unpressSprite;
		mConfirmBtn.interactable = true;
	}

	public void OnClickImage_4 ()
	{
		mScoreNum = 4;
		mScoreTips.text = "Like";
		mScoreImage1.overrideSprite = pressSprite;
		mScoreImage2.overrideSprite = pressSprite;
		mScoreImage3.overrideSprite = pressSprite;
		mScoreImage4.overrideSprite = pressSprite;
		mScoreImage5.overrideSprite = unpressSprite;
		mConfirmBtn.interactable = true;
	}

	/// <summary>
	/// Five stars skip the confirm step and hand over at once.
	/// </summary>
	public void OnClickImage_5 ()
	{
		mScoreNum = 5;
		mScoreTips.text = "Love it!";
		mScoreImage1.overrideSprite = pressSprite;
		mScoreImage2.overrideSprite = pressSprite;
		mScoreImage3.overrideSprite = pressSprite;
		mScoreImage4.overrideSprite = pressSprite;
		mScoreImage5.overrideSprite = pressSprite;
		mConfirmBtn.interactable = true;
		OnClickConfirm();
	}

	public void OnClickConfirm ()
	{
		// mScoreNum keeps its default of 0 until a star is chosen, so confirming with none picked
		// does nothing.
		if (mScoreNum == 0)
			return;
		// The feedback dialog is parented to this dialog's parent before this object is destroyed,
		// so it takes the same place in the UI.
		ScoreGuideUtils.ShowFeedbackDialog(gameObject.transform.parent.transform, mScoreNum);
		GameObject.Destroy(this.gameObject);
	}

	/// <summary>
	/// Closing without rating leaves the prompt enabled, so ShowScoreDialog may show it again on a
	/// later day.
	/// </summary>
	public void OnClickClose ()
	{
		GameObject.Destroy(this.gameObject);
	}
}
