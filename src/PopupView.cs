/*
 * The play screen's behaviour. Start builds the selected character, adds its move and skill
 * controls and passes them this view's callbacks, so coin pickup, coin drop-off, skill start and
 * end, and game over all come back here. The skill and pause buttons are routed through SetEvent.
 * HasReviveAD separates a fresh round from one resumed after a revive. The round's score, coins,
 * start time and difficulty live in GameData statics so they outlive this view between death and
 * revive.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using DragonBones;

/// <summary>
/// The play screen: places the selected character, joins its move and skill controls with the
/// buttons, the feet, the coin and the tutorial, keeps the round's score and ends the round.
/// </summary>
public class PopupView : View<PopupView>
{
    public GameObject mCharLayerObj;
    public FootCtrl mFootCtrl;
    public GameObject mCoinObj;
    public GuideCtrl mGuideCtrl;
    public SkillBtnCtrl mSkillBtnCtrl;
    public PauseBtnCtrl mPauseBtnCtrl;
    public Text mScoreText;

    private GameObject mDBObj;
    private CharMoveCtrl mCharMoveCtrl;
    private CharSkillCtrl mCharSkillCtrl;
    private float mStartTime;

    void Awake()
    {
        base.Awake();
    }

    void Start()
    {
        base.Start();

        mDBObj = DBCharUtils.AddDBChar(GameData.SelectThemeIndex, mCharLayerObj);
        // The collider and physics are switched on here so the character takes part in collisions
        // on the play screen.
        mDBObj.GetComponent<BoxCollider2D>().enabled = true;
        mDBObj.GetComponent<Rigidbody2D>().simulated = true;
        UnityArmatureComponent DBAnim = mDBObj.GetComponent<UnityArmatureComponent>();

        mCharMoveCtrl = mDBObj.AddComponent<CharMoveCtrl>();
        mCharMoveCtrl.Init(mDBObj, DBAnim, mSkillBtnCtrl, mPauseBtnCtrl, mGuideCtrl, OnGetCoin, OnPutCoin, OnGameOver);
        mCharSkillCtrl = mDBObj.AddComponent<CharSkillCtrl>();
        mCharSkillCtrl.Init(mDBObj, DBAnim, OnSkillStartFinish, OnSkillEndFinish);

        mSkillBtnCtrl.SetEvent(OnSkillBtnDown, OnSkillBtnUp);
        // The pause button has no press handler; only its release opens the pause menu.
        mPauseBtnCtrl.SetEvent(null, OnPauseBtnUp);
        mGuideCtrl.Init(mDBObj, mCoinObj, mFootCtrl);
        DelegateCenter.onCharMoveRevive += OnCharMoveRevive;

        // A fresh round (OnClickStart and a replay both set HasReviveAD) starts the timer now and
        // takes TempScore from GameScore, 0 on a new game, and TempCoin from the saved Coin.
        if (GameData.HasReviveAD)
        {
            mStartTime = Time.time;
            GameData.TempScore = GameData.GameScore;
            GameData.TempCoin = GameData.Coin;
            if (GameData.GuideState)
            {
                mGuideCtrl.ShowGuideOne();
            }
            else
            {
                mFootCtrl.StartMove();
                DropCoin();
            }
        }
        else
        {
            // After a revive the feet wait for the first move.
            mStartTime = GameData.DeathTime;
            DropCoin();
        }
        UpdateScoreText();
    }

    void OnDestroy()
    {
        base.OnDestroy();
        DelegateCenter.onCharMoveRevive -= OnCharMoveRevive;
    }

    public override void Refresh()
    {
        base.Refresh();
    }

    void Update()
    {
        // Views under a popup stay active, so Escape is only handled while this view is on top.
        if (!(MainCanvas.Main.CurrentView is PopupView)) return;

        if (Input.GetKeyDown(KeyCode.Escape))
        {
            OnPauseBtnUp();
        }
    }

    private void UpdateScoreText()
    {
        // Concatenating with an empty string turns the int score into text, e.g. 12 becomes "12".
        mScoreText.text = string.Empty + GameData.TempScore;
    }

    private void DropCoin()
    {
        mCoinObj.GetComponent<Image>().DOFade(1.0f, 0.1f);
        // The coin drops anywhere across the screen but over the hole in the middle.
        float randomX = Random.Range(-600, 600);
        if (randomX > -100 && randomX < 100)
            randomX += 300;
        // The coin starts at y 600 in canvas units and falls from there once its body is
        // simulated.
        mCoinObj.transform.localPosition = new Vector3(randomX, 600, 0);
        mCoinObj.GetComponent<CircleCollider2D>().enabled = true;
        mCoinObj.GetComponent<Rigidbody2D>().simulated = true;
        SoundUtils.PlayDropCoin();
    }

    private void OnCharMoveRevive()
    {
        mFootCtrl.StartMove();
    }

    private void OnGetCoin()
    {
        SoundUtils.PlayGetCoin();
        // The coin fades out and leaves the physics until DropCoin shows it and switches it back
        // on.
        mCoinObj.GetComponent<Image>().DOFade(0f, 0.1f);
        mCoinObj.GetComponent<CircleCollider2D>().enabled = false;
        mCoinObj.GetComponent<Rigidbody2D>().simulated = false;

        if (GameData.GuideState)
        {
            mGuideCtrl.ShowGuideThree();
        }
    }

    private void OnPutCoin()
    {
        // Each coin put in adds 1 to the score and 1 to the round's coins. In the tutorial the
        // next coin waits for the guide instead of dropping at once.
        GameData.TempScore++;
        GameData.TempCoin++;
        UpdateScoreText();
        SoundUtils.PlayPutCoin();

        if (GameData.GuideState)
        {
            mGuideCtrl.ShowGuideFour();
        }
        else
        {
            DropCoin();
        }
    }

    private void OnSkillBtnDown()
    {
        // The skill-time flag is raised before the skill starts; OnSkillEndFinish lowers it when
        // CharSkillCtrl reports the skill's end.
        mCharMoveCtrl.SetSkillTimeState(true);
        mCharSkillCtrl.UseSkill(mCharMoveCtrl.IsGetCoin());

        if (GameData.GuideState)
        {
            mGuideCtrl.ShowGuideFourPart2();
        }
    }

    private void OnSkillBtnUp()
    {
        mCharSkillCtrl.ClosureSkill(mCharMoveCtrl.IsGetCoin());
    }

    private void OnSkillStartFinish()
    {
        mSkillBtnCtrl.StartSkillTime();

        if (GameData.GuideState)
        {
            mGuideCtrl.ShowGuideFive();
        }
    }

    private void OnSkillEndFinish()
    {
        mCharMoveCtrl.SetSkillTimeState(false);
    }

    private void OnPauseBtnUp()
    {
        Analysis.LogPauseClickEvent();
        MainCanvas.Main.OpenPopupView(SettingView.Info);
        View<SettingView>.Current.SetPauseMode();
    }

    private void OnGameOver()
    {
        SoundUtils.StopCharFoot();
        SoundUtils.PlayGameOver();
        if (GameData.VibrationState)
        {
            Handheld.Vibrate();
        }
        // The start time and the feet's current step are kept in GameData, which outlives this
        // view.
        GameData.DeathTime = mStartTime;
        GameData.DeathDifficulty = mFootCtrl.GetStep();

        // The revive offer is shown only while HasReviveAD holds; otherwise the round goes to
        // SettlementView.
        if (GameData.HasReviveAD)
        {
            MainCanvas.Main.OpenPopupView(ADReviveView.Info);
            Analysis.LogReviveDlgShowEvent();
        }
        else
        {
            MainCanvas.Main.OpenPopupView(SettlementView.Info);
        }
    }
}
