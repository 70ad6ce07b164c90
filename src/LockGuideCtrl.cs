/*
 * Walks a chain of panels on the main menu. Each click handler hides the current panel and shows
 * the next. Step three plays a smoke, box and coin-count animation, and coroutines move on to step
 * five after one second. The last click closes the guide, resets game state and enters the popup
 * view.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class LockGuideCtrl : MonoBehaviour {

    public GameObject meMainMenuView;
    public GameObject meLockGuideView;
    public GameObject meGuideOne;
    public GameObject meGuideTwo;
    public GameObject meGuideThree;
    public GameObject meGuideFour;
    public GameObject meGuideFive;
    public GameObject meGuideSix;
    public GameObject meGuideSeven;
    public GameObject meGuideEight;

    public Image mBoxImage;
    public CanvasGroup mDBAnimCG;
    public Image mSmokeImage;
    public SpriteAnimation mSpriteAnimation;

    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    /// <summary>
    /// Each click handler keeps exactly one step panel visible by hiding the current one before
    /// showing the next.
    /// </summary>
    public void OnClickGuideOneBtn()
    {
        meGuideOne.SetActive(false);
        meGuideTwo.SetActive(true);
    }

    public void OnClickGuideTwoBtn()
    {
        meGuideTwo.SetActive(false);
        meGuideThree.SetActive(true);
    }

    public void OnClickGuideThreeBtn()
    {
        meGuideThree.SetActive(false);
        meGuideFour.SetActive(true);

        mSmokeImage.gameObject.SetActive(true);
        mSpriteAnimation.Play();

        mBoxImage.gameObject.SetActive(true);
        mBoxImage.DOFade(0, 1.0f);
        mDBAnimCG.DOFade(0, 1.0f);

        GameObject CoinsGo = meGuideFour.transform.Find("CoinsText").gameObject;

        string CoinsStr = CoinsGo.GetComponent<Text>().text;

        // Throws if the text is not an integer. The displayed count sets how many decrement
        // coroutines start.
        int nums = int.Parse(CoinsStr);

        // Spreads the decrements evenly across one second. For example, 4 coins are scheduled at
        // 0, 0.25, 0.5 and 0.75 s, so the count reaches zero in under a second.
        float delayStep = 1f / nums;

        float delay = 0f;


        for (int i = 0; i < nums; i ++) {
            StartCoroutine(dropDown(delay));
            delay += delayStep;
        }

        // Spins the light image endlessly, half a turn every five seconds at constant speed.
        meGuideFour.transform.Find("LightImage").transform.DORotate(new Vector3(0, 0, -180), 5, RotateMode.Fast).SetEase(Ease.Linear).SetLoops(-1);


        StartCoroutine(waitForStepFive());
    }

    /// <summary>
    /// Each run re-reads the current text rather than the starting value, so the overlapping
    /// coroutines count down by one each.
    /// </summary>
    IEnumerator dropDown(float delay)
    {
        yield return new WaitForSeconds(delay);

        GameObject CoinsObj = meGuideFour.transform.Find("CoinsText").gameObject;
        string CoinsStr = CoinsObj.GetComponent<Text>().text;

        int nums = int.Parse(CoinsStr);

        nums = nums - 1;

        CoinsObj.GetComponent<Text>().text = "" + nums;
    }

    /// <summary>
    /// Switches to panel five after one second, after the last decrement scheduled above. Its light
    /// then spins the same way.
    /// </summary>
    IEnumerator waitForStepFive()
    {
        yield return new WaitForSeconds(1);

        meGuideFour.SetActive(false);
        meGuideFive.SetActive(true);

        meGuideFive.transform.Find("LightImage").transform.DORotate(new Vector3(0, 0, -180), 5, RotateMode.Fast).SetEase(Ease.Linear).SetLoops(-1);

    }

    public void OnClickGuideFiveBtn()
    {
        meGuideFive.SetActive(false);
        meGuideSix.SetActive(true);


        StartCoroutine(waitForStepSeven());
    }

    /// <summary>
    /// After one second, reveals panel six's image and close button and hides its tip and arrow.
    /// </summary>
    IEnumerator waitForStepSeven()
    {
        yield return new WaitForSeconds(1);

        GameObject ImageGo = meGuideSix.transform.Find("Image").gameObject;
        ImageGo.SetActive(true);

        GameObject CloseButton = meGuideSix.transform.Find("CloseButton").gameObject;
        CloseButton.SetActive(true);

        GameObject Tips = meGuideSix.transform.Find("Tips").gameObject;
        Tips.SetActive(false);

        GameObject ArrrowImage = meGuideSix.transform.Find("ArrrowImage").gameObject;
        ArrrowImage.SetActive(false);
    }

    public void OnClickGuideSevenBtn()
    {
        meGuideSix.SetActive(false);
        meGuideEight.SetActive(true);
    }


    /// <summary>
    /// Clears the first-lottery flag so this guide is marked done. It then starts a game with score
    /// zero and revive ad enabled, entering the popup view and logging both start events.
    /// </summary>
    public void OnClickGuideEightBtn()
    {
        meLockGuideView.SetActive(false);
        GameData.FirstLotteryState = false;

        SoundUtils.PlayStart();
        GameData.GameScore = 0;

        GameData.HasReviveAD = true;

        MainCanvas.Main.IntoView(View<PopupView>.Info);
        Analysis.LogGameStartClickFromHomeEvent();
        Analysis.LogNewGameStartEvent();
    }
}
