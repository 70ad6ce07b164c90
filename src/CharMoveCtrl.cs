/*
 * Moves a DragonBones character left or right while the pointer is held down and switches among
 * four animations depending on whether it is moving and carrying a coin. Update accepts a press or
 * release only while the current view is a PopupView and skill time is off. FixedUpdate then moves
 * the character toward the half of the screen the pointer is on. Collisions pick up coins and end
 * the game on a dropped foot, and a CoinHole trigger puts the carried coin down. Init must be
 * called before input arrives, because every handler uses the controls it injects.
 */
using UnityEngine;

public class CharMoveCtrl : MonoBehaviour {

    public delegate void PCEventDelegate();//放置一个硬币成功处罚的事件
    public event PCEventDelegate OnPutCoinEvent;

    public delegate void GCEventDelegate();//获取一个硬币触发的事件
    public event GCEventDelegate OnGetCoinEvent;

    public delegate void GVEventDelegate();//走到已被销毁区域游戏失败触发的事件
    public event GVEventDelegate OnGameOverEvent;
    

    private enum CharAnim { Stand, Running, StandCoin, RunningCoin };//动画状态
    private DragonBones.UnityArmatureComponent mDBAnim;//骨骼动画组件
    private GameObject mDBObj;//骨骼物体
    private bool mIsClick = false;//是否在点击
    private bool mIsGameOver = false;//游戏是否失败
    /// <summary>
    /// Read once when the component is created, so it holds half the screen width in pixels at that
    /// moment; on a 1080-pixel-wide screen it is 540.
    /// </summary>
    private int mCentre = Screen.width / 2;//中心线
    /// <summary>
    /// Speed in units per second, applied through Transform.Translate in local space.
    /// </summary>
    private float mTransSpeed = 6;
    private SkillBtnCtrl mSkillBtnCtrl;
    private PauseBtnCtrl mPauseBtnCtrl;
    private GuideCtrl mGuideCtrl;
    /// <summary>
    /// Starts as Stand, the enum's first value, so a first PalyAnim(Stand) returns early without
    /// playing anything or stopping footsteps.
    /// </summary>
    private CharAnim mCharAnim;
    /// <summary>
    /// Set on touching a coin and cleared at a CoinHole; it selects the coin variants of the stand
    /// and run animations.
    /// </summary>
    private bool mIsGetCoin = false;
    private bool mIsSkillTime = false;
	/// <summary>
	/// Keeps onCharMoveRevive from firing more than once for this component.
	/// </summary>
	private bool mIsUseRevive = false;

    void Start () {
        
    }

    /// <summary>
    /// Assigning the events with = replaces any handlers already attached rather than adding to
    /// them.
    /// </summary>
    public void Init(GameObject DBObj, DragonBones.UnityArmatureComponent DBAnim, SkillBtnCtrl skillBtnCtrl, PauseBtnCtrl pauseBtnCtrl, GuideCtrl guideCtrl,
        GCEventDelegate getCoinEvent, PCEventDelegate putCoinEvent, GVEventDelegate gameOverEvent)
    {
        mDBObj = DBObj;
        mDBAnim = DBAnim;
        mSkillBtnCtrl = skillBtnCtrl;
        mPauseBtnCtrl = pauseBtnCtrl;
        mGuideCtrl = guideCtrl;

        OnGetCoinEvent = getCoinEvent;
        OnPutCoinEvent = putCoinEvent;
        OnGameOverEvent = gameOverEvent;
    }

    void PalyAnim(CharAnim anim)
    {
        // Skipping a repeat request keeps the animation and footstep sound from restarting on
        // every press.
        if (mCharAnim == anim) { return; }//如果要播放的动画和当前动画一致，直接返回
        mCharAnim = anim;
        switch (anim)
        {
            case CharAnim.Stand:
                mDBAnim.animation.Play("stand");
                SoundUtils.StopCharFoot();
                break;
            case CharAnim.Running:
                mDBAnim.animation.Play("running");
                SoundUtils.PlayCharFoot();
                break;
            case CharAnim.StandCoin:
                mDBAnim.animation.Play("stand_coin");
                SoundUtils.StopCharFoot();
                break;
            case CharAnim.RunningCoin:
                mDBAnim.animation.Play("running_coin");
                SoundUtils.PlayCharFoot();
                break;
        }
    }

    void Update()
    {
        if (!(MainCanvas.Main.CurrentView is PopupView)) { return; }
        if (mIsSkillTime)
        {
            return;
        }
        if (Input.GetMouseButtonDown(0))
        {
            // A press counts only if it is not on the skill or pause button and the guide allows
            // movement; otherwise mIsClick stays false and the matching release is ignored below.
            if (!mSkillBtnCtrl.IsClockSkillBtn(Input.mousePosition) && !mPauseBtnCtrl.IsClockPauseBtn(Input.mousePosition) && mGuideCtrl.CanMove())
            {
                mIsClick = true;
                if (mIsGetCoin)
                {
                    PalyAnim(CharAnim.RunningCoin);
                }
                else
                {
                    PalyAnim(CharAnim.Running);
                }
            }
        }
        else if (Input.GetMouseButtonUp(0))
        {
            // Ignores a release whose press was rejected, so the animation is not forced back to
            // standing.
            if (!mIsClick) { return; }
            mIsClick = false;
            if (mIsGetCoin)
            {
                PalyAnim(CharAnim.StandCoin);
            }
            else
            {
                PalyAnim(CharAnim.Stand);
            }
        }
    }

    void FixedUpdate()
    {
        // CanMove is checked again on each physics step, so the guide can halt a hold that is
        // already in progress.
        if (mIsClick && mGuideCtrl.CanMove())
        {
            // Direction comes from the pointer's x relative to mCentre. Example: centre 540 and
            // pointer at 700 give 160 > 0, so the character moves right. FixedUpdate's
            // Time.deltaTime is the fixed step, so at 0.02 s it moves 6 × 0.02 = 0.12 units. A
            // pointer exactly on the centre line does not move it.
            if (Input.mousePosition.x - mCentre > 0)
            {
                mDBObj.transform.Translate(Vector3.right * mTransSpeed * Time.deltaTime);
                // flipX is true while facing right and false while facing left, and it is written
                // only when it changes.
                if (!mDBAnim.armature.flipX)
                {
                    mDBAnim.armature.flipX = true;
                }
            }
            else if (Input.mousePosition.x - mCentre < 0)
            {
                mDBObj.transform.Translate(Vector3.left * mTransSpeed * Time.deltaTime);
                if (mDBAnim.armature.flipX)
                {
                    mDBAnim.armature.flipX = false;
                }
            }

            if (GameData.GuideState)
            {
                DelegateCenter.onCharMove();
            }

			// The first accepted movement while GameData.HasReviveAD is false raises
			// onCharMoveRevive once.
			if(!mIsUseRevive && !GameData.HasReviveAD) {
                mIsUseRevive = true;
				DelegateCenter.onCharMoveRevive();
			}
        }
    }

    void OnCollisionEnter2D(Collision2D collision)
    {
        // Name matching uses Contains, so any object whose name includes the text qualifies. The
        // sibling foot_BottomTri's FootEventCtrl decides whether the foot has dropped, and
        // mIsGameOver lets the game-over event fire only once.
        if (collision.gameObject.name.Contains("foot_Bottom"))
        {
            if (mIsGameOver) { return; }
            GameObject footSubObj = collision.gameObject.transform.parent.Find("foot_BottomTri").gameObject;
            bool isEmpty = footSubObj.transform.GetComponent<FootEventCtrl>().FootIsDrop();
            if (isEmpty)
            {
                mIsGameOver = true;
                if (OnGameOverEvent != null)
                {
                    OnGameOverEvent();
                }
            }
        }
        else if(collision.gameObject.name.Contains("coin"))
        {
            // Each coin contact sets the flag and raises OnGetCoinEvent, even if a coin is already
            // carried.
            mIsGetCoin = true;

            if(OnGetCoinEvent != null)
            {
                OnGetCoinEvent();
            }

            // Only the plain animations are swapped for coin variants; a coin animation that is
            // already playing is left alone.
            switch (mCharAnim)
            {
                case CharAnim.Stand:
                    PalyAnim(CharAnim.StandCoin);
                    break;
                case CharAnim.Running:
                    PalyAnim(CharAnim.RunningCoin);
                    break;
            }
        }
        else if(collision.gameObject.name.Contains("foot_Forhead") || collision.gameObject.name.Contains("foot_Behind"))
        {
            SoundUtils.PlayCharblock();
        }
    }

    void OnTriggerEnter2D(Collider2D collider)
    {
        if (collider.gameObject.name.Contains("CoinHole"))
        {
            // The coin is put down only when one is carried and OnGetCoinEvent is assigned. The
            // flag is cleared before the animation is switched back to its non-coin form and
            // OnPutCoinEvent is raised.
            if (mIsGetCoin)
            {
                if (OnGetCoinEvent != null)
                {
                    mIsGetCoin = false;
                    switch (mCharAnim)
                    {
                        case CharAnim.StandCoin:
                            PalyAnim(CharAnim.Stand);
                            break;
                        case CharAnim.RunningCoin:
                            PalyAnim(CharAnim.Running);
                            break;
                    }
                    
                    if (OnPutCoinEvent != null)
                    {
                        OnPutCoinEvent();
                    }
                }
            }
        }
    }

    public bool IsGetCoin()
    {
        return mIsGetCoin;
    }

    /// <summary>
    /// While the state is true, Update ignores every press and release.
    /// </summary>
    public void SetSkillTimeState(bool state)
    {
        mIsSkillTime = state;
    }
}
