/*
 * Runs the in-game tutorial as a state machine over GuideStep. Init wires in the collectible, the
 * foot controller and the onCharMove event, then ShowGuideOne freezes play. The remaining steps
 * advance from button clicks, external Show calls and DOTween delays. Each step shows or hides
 * overlay panels, toggles the coin's physics and sets mCanMove, which CanMove reports while
 * GameData.GuideState is on. Skipping or finishing clears that flag and restores normal play.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DG.Tweening;

public class GuideCtrl : MonoBehaviour
{
    /// <summary>
    /// Order matters: ShowGuideThree, OnCharMove and OnClickGuideFive check the current value
    /// before acting. The field starts at One, the enum default.
    /// </summary>
    private enum GuideStep
    {
        One,
        Two,
        Three,
        Three2,
        Four,
        Five,
        Six,
        Seven,
    }

    public CanvasGroup mCanvasGroup;
    public GameObject mGuideView;
    public GameObject mGuideOne;
    public GameObject mGuideTwo;
    public GameObject mGuideThree;
    public GameObject mGuideFour;
    public GameObject mGuideFive;

    public GameObject mPauseBtn;
    public GameObject mSkillBtn;

    private GameObject mDBObj;
    private GameObject mCoinObj;
    private FootCtrl mFootCtrl;

    /// <summary>
    /// Holds the looping skill-button pulse so ShowGuideFourPart2 can kill it. Only the latest
    /// pulse is tracked.
    /// </summary>
    private Sequence mSequence;
    /// <summary>
    /// Movement gate used only while the guide is active. Steps clear it while an overlay must be
    /// read and set it again when the player is released.
    /// </summary>
    private bool mCanMove = true;

    private Button mGuideTwoBtn;
    private Button mGuideThreeBtn;
    private Button mGuideFourBtn;
    private Button mGuideFiveBtn;
    private GuideStep mGuideStep;

    // Use this for initialization
    void Start()
    {
        // Cached here because the guide steps toggle these buttons' interactable flag after their
        // fade delays.
        mGuideTwoBtn = mGuideTwo.GetComponent<Button>();
        mGuideThreeBtn = mGuideThree.GetComponent<Button>();
        mGuideFourBtn = mGuideFour.GetComponent<Button>();
        mGuideFiveBtn = mGuideFive.GetComponent<Button>();
    }

    // Update is called once per frame
    void Update()
    {
    }

    void OnDestroy()
    {
        // Balances the subscription made in Init so a destroyed controller no longer receives move
        // events.
        DelegateCenter.onCharMove -= OnCharMove;
    }

    /// <summary>
    /// Outside the guide, movement is never blocked, whatever mCanMove holds.
    /// </summary>
    public bool CanMove()
    {
        if (GameData.GuideState)
            return mCanMove;
        return true;
    }

    /// <summary>
    /// Leaves the guide at any point and restores the hidden UI. It then drops the coin from a
    /// random x so play starts at once.
    /// </summary>
    public void OnClickSkip()
    {
        GameData.GuideState = false;

        mPauseBtn.SetActive(true);
        mSkillBtn.SetActive(true);
        mDBObj.SetActive(true);

        mGuideView.SetActive(false);

        float randomX = UnityEngine.Random.Range(-600, 600);
        // Keeps the coin out of the centre band: for example, -50 becomes 250. Values in (-100,
        // 100) end up between 201 and 399.
        if (randomX > -100 && randomX < 100)
            randomX += 300;

        mCoinObj.transform.localPosition = new Vector3(randomX, 600, 0);
        mCoinObj.GetComponent<CircleCollider2D>().enabled = true;
        mCoinObj.GetComponent<Rigidbody2D>().simulated = true;

        mFootCtrl.StartMove();
    }

    public void OnClickGoOn()
    {
        ShowGuideTwo();
    }


    /// <summary>
    /// Must run before any Show method, since they all use the three references stored here.
    /// </summary>
    public void Init(GameObject DBObj, GameObject CoinObj, FootCtrl FootCtrl)
    {
        mDBObj = DBObj;
        mCoinObj = CoinObj;
        mFootCtrl = FootCtrl;
        DelegateCenter.onCharMove += OnCharMove;
    }

    public void ShowGuideOne()
    {
        mGuideStep = GuideStep.One;

        // The coin's collider and physics stay off until ShowGuideTwo drops it.
        mCoinObj.GetComponent<CircleCollider2D>().enabled = false;
        mCoinObj.GetComponent<Rigidbody2D>().simulated = false;

        mDBObj.SetActive(false);
        mPauseBtn.SetActive(false);
        mSkillBtn.SetActive(false);

        mGuideView.SetActive(true);

        mCanMove = false;

        Analysis.LogWelcomeEvent();
    }

    private void ShowGuideTwo()
    {
        mGuideStep = GuideStep.Two;

        mGuideOne.SetActive(false);
        mDBObj.SetActive(true);
        PalyCoinDropAnim();

        Analysis.LogWatchClickEvent();
    }

    /// <summary>
    /// Drops the coin from the right side, scaled by the canvas width factor. After two seconds it
    /// brings up the second overlay.
    /// </summary>
    private void PalyCoinDropAnim()
    {
        mCoinObj.GetComponent<Image>().DOFade(1.0f, 0.1f);
        mCoinObj.transform.localPosition = new Vector3(465 * GameConst.CanvasScaleX, 600, 0);
        mCoinObj.GetComponent<CircleCollider2D>().enabled = true;
        mCoinObj.GetComponent<Rigidbody2D>().simulated = true;

        DOTween.Sequence().AppendInterval(2).OnComplete(() =>
        {
            WaitGuideTwo();
        }).Play();
    }

    private void WaitGuideTwo()
    {
        mGuideTwo.SetActive(true);
        // The quick fade to zero, followed by the longer fade to one, makes the panel fade in from
        // transparent.
        mGuideTwo.GetComponent<Image>().DOFade(0f, 0.05f);
        mGuideTwo.GetComponent<Image>().DOFade(1f, 0.5f);
        // The button only becomes clickable two seconds after the panel appears, so the overlay
        // cannot be dismissed instantly.
        DOTween.Sequence().AppendInterval(2f).OnComplete(() =>
        {
            mGuideTwoBtn.interactable = true;
        }).Play();
    }

    public void OnClickGuideTwo()
    {
        mGuideTwo.SetActive(false);
        mCanMove = true;
    }


    public void ShowGuideThree()
    {
        // Runs only after the second overlay has been reached, so repeated calls do nothing.
        if (mGuideStep != GuideStep.Two)
            return;

        mGuideStep = GuideStep.Three;

        mFootCtrl.StepForGuideThree();
        // The character takes its guided step. Movement is locked at 0.3 s, and at 1 s the step
        // stops and the third overlay shows.
        DOTween.Sequence().AppendInterval(1).OnComplete(() =>
        {
            WaitGuideThree();
        }).Play();
        DOTween.Sequence().AppendInterval(0.3f).OnComplete(() =>
        {
            mCanMove = false;
        }).Play();
    }

    private void WaitGuideThree()
    {
        mFootCtrl.StopGuideThreeStep();
        mGuideThree.SetActive(true);
        mGuideThree.GetComponent<Image>().DOFade(0f, 0.05f);
        mGuideThree.GetComponent<Image>().DOFade(1f, 0.5f);
        DOTween.Sequence().AppendInterval(3f).OnComplete(() =>
        {
            mGuideThreeBtn.interactable = true;
        }).Play();
    }

    public void OnClickGuideThree()
    {
        mGuideThree.SetActive(false);
        mCanMove = true;
        // Three2 enables OnCharMove, which restarts the guided step one second after each move.
        mGuideStep = GuideStep.Three2;
    }

    private void OnCharMove()
    {
        if (mGuideStep != GuideStep.Three2)
            return;
        DOTween.Sequence().AppendInterval(1).OnComplete(() =>
        {
            mFootCtrl.StartGuideThreeStep();
        }).Play();
    }


    public void ShowGuideFour()
    {
        // Proceeds when the step is Three2 or when the current view is a PopupView. It returns
        // only when neither holds.
        if (mGuideStep != GuideStep.Three2 && !(MainCanvas.Main.CurrentView is PopupView))
            return;
        mGuideStep = GuideStep.Four;

        mCoinObj.GetComponent<Image>().DOFade(1.0f, 0.1f);
        // Drops a second coin from the top-left corner.
        mCoinObj.transform.localPosition = new Vector3(-600, 600, 0);
        mCoinObj.GetComponent<CircleCollider2D>().enabled = true;
        mCoinObj.GetComponent<Rigidbody2D>().simulated = true;

        // The canvas fades out over one second and changes happen while it is hidden. The fourth
        // overlay then shows, movement locks, the player is centred horizontally and the skill
        // button starts pulsing endlessly. Finally the canvas fades back in.
        mCanvasGroup.DOFade(0, 1.0f).OnComplete(() =>
        {
            mFootCtrl.StepForGuideFour();
            mGuideFour.SetActive(true);
            mSkillBtn.SetActive(true);
            mCanMove = false;

            mDBObj.transform.localPosition = new Vector3(0, mDBObj.transform.localPosition.y, 0);

            mSequence = DOTween.Sequence();
            // Each loop scales to 1.05 and then to 0.95 over 0.3 s each, so one pulse takes 0.6 s.
            mSequence.Append(mSkillBtn.transform.DOScale(Vector3.one * 1.05f, 0.3f)).Append(mSkillBtn.transform.DOScale(Vector3.one * 0.95f, 0.3f)).SetLoops(-1);

            mCanvasGroup.DOFade(1, 1.0f);
        });
    }

    private void WaitGuideFour()
    {
        // Only acts while a PopupView is current. The overlay then appears after two seconds with
        // the same pulse as ShowGuideFour.
        if (!(MainCanvas.Main.CurrentView is PopupView))
            return;

        DOTween.Sequence().AppendInterval(2).OnComplete(() =>
        {
            mFootCtrl.StopGuideFourStep();
            mGuideFour.SetActive(true);
            mSkillBtn.SetActive(true);
            mCanMove = false;

            mSequence = DOTween.Sequence();
            mSequence.Append(mSkillBtn.transform.DOScale(Vector3.one * 1.05f, 0.3f)).Append(mSkillBtn.transform.DOScale(Vector3.one * 0.95f, 0.3f)).SetLoops(-1);

        }).Play();
    }

    public void ShowGuideFourPart2()
    {
        // Stops the pulse and returns the button to normal scale. Expects mSequence to be set by
        // ShowGuideFour or WaitGuideFour.
        mSequence.Kill();
        mSkillBtn.transform.DOScale(Vector3.one * 1, 0.3f);
        mGuideFour.transform.Find("Text").transform.GetComponent<Text>().text = "Release the button when you are save.";
    }

    public void ShowGuideFive()
    {
        // Raises onGuideFive with true here. ShowGuideSix raises it with false.
        DelegateCenter.onGuideFive(true);
        mGuideStep = GuideStep.Five;
        mGuideFour.transform.Find("Text").transform.GetComponent<Text>().text = "The button will release itself after 2 seconds press.";
        DOTween.Sequence().AppendInterval(1).OnComplete(() =>
        {
            mGuideFourBtn.interactable = true;
        }).Play();
    }

    /// <summary>
    /// One button drives two steps: Five leads to Six, and Six leads to Seven. Disabling it first
    /// means a second click is ignored until the next step re-enables it a second later.
    /// </summary>
    public void OnClickGuideFive()
    {
        mGuideFourBtn.interactable = false;

        if (mGuideStep == GuideStep.Five)
        {
            ShowGuideSix();
        }
        else if (mGuideStep == GuideStep.Six)
        {
            ShowGuideSeven();
        }
    }

    private void ShowGuideSix()
    {
        DelegateCenter.onGuideFive(false);

        mGuideStep = GuideStep.Six;
        mGuideFour.transform.Find("Text").transform.GetComponent<Text>().text = "Hiding skill will be cool down after 30 seconds.";
        DOTween.Sequence().AppendInterval(1).OnComplete(() =>
        {
            mGuideFourBtn.interactable = true;
        }).Play();
    }

    private void ShowGuideSeven()
    {
        mGuideStep = GuideStep.Seven;

        mGuideFour.SetActive(false);
        mGuideFive.SetActive(true);
        DOTween.Sequence().AppendInterval(1).OnComplete(() =>
        {
            mGuideFiveBtn.interactable = true;
        }).Play();
    }

    public void OnClickGuideSeven()
    {
        mGuideFiveBtn.interactable = false;

        FinishGuide();
    }

    /// <summary>
    /// Unlike OnClickSkip, this also calls GuideEnd on the foot controller before movement
    /// restarts.
    /// </summary>
    private void FinishGuide()
    {
        mCanMove = true;
        GameData.GuideState = false;

        mPauseBtn.SetActive(true);

        mGuideView.SetActive(false);

        mFootCtrl.GuideEnd();
        mFootCtrl.StartMove();
    }


}
