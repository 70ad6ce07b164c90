/*
 * Drives the skill button with the same screen-rectangle hit test as the pause button, gated on a
 * PopupView being current and on mEnabled. A press fires the down event, stops the footstep sound
 * and swaps the sprite. Releasing, or StartSkillTime's 2-second timeout while still held, fires
 * the up event and, outside the guide, starts a 30-second cooldown ticked once per second by
 * InvokeRepeating that re-enables the button at zero. The guide-five event can instead lock the
 * button or start that cooldown.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class SkillBtnCtrl : MonoBehaviour
{
    public delegate void BDEventDelegate();
    public delegate void BUEventDelegate();

    public event BDEventDelegate OnButtonDownEvent;
    public event BUEventDelegate OnButtonUpEvent;

    private GameObject mImageObj;
    private Text mTimeText;

    private float mSBtnLpos;
    private float mSBtnRpos;
    private float mSBtnUpos;
    private float mSBtnDpos;
    private bool mIsClick;

    /// <summary>
    /// Icon names indexed by GameData.SelectThemeIndex; Start loads "SpriteIcon/" plus the entry
    /// onto the child Image.
    /// </summary>
    private string[] mPrefabsPathArray = new string[]
    {
        "mice_jn",              //쥐
        "bee_jn",               //꿀벌
        "frog_jn",              //개구리
        "dragonfly_jn",         //잠자리
        "caterpillar_jn",       //애벌레
        "earthworm_jn",         //지렁이
        "hedgehog_jn",          //고슴도치
        "snail_jn",             //달팽이
        "spider_jn",            //거미
    };

    /// <summary>
    /// False during cooldown or while the guide locks the button; Update ignores presses then.
    /// </summary>
    private bool mEnabled = true;
    /// <summary>
    /// 초기 쿨타임
    /// </summary>
    private int mCoolTime = 30;

    private void Start()
    {
        // Hit rectangle computed once from the screen position and half the sizeDelta times the
        // canvas scaleFactor.
        Vector3 pos = Camera.main.WorldToScreenPoint(transform.position);
        float width = GetComponent<RectTransform>().sizeDelta.x / 2 * MainCanvas.Main.Canvas.scaleFactor;
        float height = GetComponent<RectTransform>().sizeDelta.y / 2 * MainCanvas.Main.Canvas.scaleFactor;

        mSBtnLpos = pos.x - width;
        mSBtnRpos = pos.x + width;
        mSBtnUpos = pos.y + height;
        mSBtnDpos = pos.y - height;

        mTimeText = transform.Find("Text").gameObject.GetComponent<Text>();
        mImageObj = transform.Find("Image").gameObject;
        mImageObj.transform.GetComponent<Image>().overrideSprite = SpriteManager.Load("SpriteIcon/" + mPrefabsPathArray[GameData.SelectThemeIndex]);

        // Unsubscribed in OnDestroy.
        DelegateCenter.onGuideFive += OnGuideFive;
    }

    private void OnDestroy()
    {
        DelegateCenter.onGuideFive -= OnGuideFive;
    }

    private void Update()
    {
        if (!(MainCanvas.Main.CurrentView is PopupView))
            return;

        if (Input.GetMouseButtonDown(0))
        {
            if (IsClockSkillBtn(Input.mousePosition) && !mIsClick && mEnabled)
            {
                mIsClick = true;
                if (OnButtonDownEvent != null) OnButtonDownEvent();
                OnDown();
            }
        }
        else if (Input.GetMouseButtonUp(0))
        {
            if (mIsClick)
            {
                mIsClick = false;
                if (OnButtonUpEvent != null) OnButtonUpEvent();

                // While GameData.GuideState is true, a release does not start the cooldown.
                if (!GameData.GuideState)
                OnUp();
            }
        }
    }

    private void OnDown()
    {
        SoundUtils.StopCharFoot();
        transform.GetComponent<Image>().overrideSprite = SpriteManager.Load("SpriteIcon/skill_btn");
    }

    /// <summary>
    /// 스킬 버튼 누른 뒤 올릴 때 호출
    /// </summary>
    private void OnUp()
    {
        // Locks the button, hides the icon and shows 30 as the countdown.
        mEnabled = false;

        transform.GetComponent<Image>().overrideSprite = SpriteManager.Load("SpriteIcon/skill2");
        mImageObj.SetActive(false);
        mCoolTime = 30;
        mTimeText.text = "" + mCoolTime;

        // CancelInvoke first, so only one countdown runs; ticks start after 1 s, e.g. 30, then 29
        // after one second, reaching 0 and re-enabling after 30 s.
        CancelInvoke();
        InvokeRepeating("InvokeCoolTime", 1, 1);
    }

    private void OnGuideFive(bool state)
    {
        // true locks the button showing the idle sprite; false starts the cooldown through OnUp.
        if (state)
        {
            mEnabled = false;
            transform.GetComponent<Image>().overrideSprite = SpriteManager.Load("SpriteIcon/skill");
        }
        else
        {
            OnUp();
        }
    }

    /// <summary>
    /// 스킬 시간 조절
    /// </summary>
    public void StartSkillTime()
    {
        StartCoroutine(WaitSkillTime());
    }

    private IEnumerator WaitSkillTime()
    {
        // If the press is still held 2 s after the call, it is ended as a release would end it; if
        // already released, mIsClick is false and nothing happens.
        yield return new WaitForSeconds(2f);
        if (mIsClick)
        {
            mIsClick = false;
            if (OnButtonUpEvent != null) OnButtonUpEvent();

            if (!GameData.GuideState)
            {
                OnUp();
            }
        }
    }

    /// <summary>
    /// 쿨타임 진행중
    /// </summary>
    private void InvokeCoolTime()
    {
        mCoolTime--;

        // At zero the idle sprite, icon and empty text return, the repeating call stops and
        // presses are accepted again.
        if (mCoolTime <= 0)
        {
            transform.GetComponent<Image>().overrideSprite = SpriteManager.Load("SpriteIcon/skill");
            mImageObj.SetActive(true);
            mTimeText.text = "";
            CancelInvoke();

            mEnabled = true;
        }
        else
        {
            mTimeText.text = "" + mCoolTime;
        }
    }

    public void SetEvent(BDEventDelegate buttonDownEvent, BUEventDelegate buttonUpEvent)
    {
        // Replaces any handlers already attached.
        OnButtonDownEvent = buttonDownEvent;
        OnButtonUpEvent = buttonUpEvent;
    }

    public bool IsClockSkillBtn(Vector3 mousePosition)
    {
        // Strict comparisons, so points exactly on an edge count as outside.
        if (mousePosition.x < mSBtnRpos && mousePosition.x > mSBtnLpos && mousePosition.y > mSBtnDpos && mousePosition.y < mSBtnUpos)
            return true;
        else
            return false;
    }
}
