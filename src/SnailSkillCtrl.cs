/*
 * Runs a sprint skill with no timed animation phases. UseSkill plays the speed clip, fires the
 * start callback at once and lets Update slide the object sideways at 15 units per second.
 * ClosureSkill stops the slide, plays the stand clip and fires the end callback in the same call.
 * Collider and physics are never touched.
 */
using UnityEngine;
using DG.Tweening;
using DragonBones;

public class SnailSkillCtrl : MonoBehaviour
{
    private UnityArmatureComponent mDBAnim;
    private GameObject mDBObj;

    private enum AnimType
    {
        None,
        Speed,
    }

    private AnimType mAnimState;
    private bool mIsGetCoin;

    /// <summary>
    /// Sprint speed in units per second; nothing clamps the resulting position.
    /// </summary>
    private float mTransSpeed = 15;

    public delegate void SkillStartEventDelegate();
    public event SkillStartEventDelegate OnSkillStartFinishEvent;

    public delegate void SkillEndEventDelegate();
    public event SkillEndEventDelegate OnSkillEndFinishEvent;

    void Start()
    {
    }

    void Update()
    {
        if (mAnimState == AnimType.Speed)
        {
            // flipX false moves left and true moves right, the same convention the other
            // controllers use.
            if (!mDBAnim.armature.flipX)
            {
                mDBObj.transform.Translate(Vector3.left * mTransSpeed * Time.deltaTime);
            }
            else
            {
                mDBObj.transform.Translate(Vector3.right * mTransSpeed * Time.deltaTime);
            }
        }
    }

    public void Init(GameObject DBObj, UnityArmatureComponent DBAnim, SkillStartEventDelegate SkillStartFinish, SkillEndEventDelegate SkillEndFinish)
    {
        mDBObj = DBObj;
        mDBAnim = DBAnim;
        OnSkillStartFinishEvent = SkillStartFinish;
        OnSkillEndFinishEvent = SkillEndFinish;
    }

    public void UseSkill(bool isGetCoin)
    {
        mIsGetCoin = isGetCoin;
        if (mIsGetCoin)
        {
            mDBAnim.animation.Play("speed_coin", -1);
        }
        else
        {
            mDBAnim.animation.Play("speed", -1);
        }
        mAnimState = AnimType.Speed;
        UseSkillAnimFinish();
    }

    public void ClosureSkill(bool isGetCoin)
    {
        // Clearing the phase stops movement from the next Update on. The stand clip is picked from
        // the flag passed in, and mIsGetCoin is left unchanged.
        mAnimState = AnimType.None;
        if (isGetCoin)
        {
            mDBAnim.animation.Play("stand_coin", -1);
        }
        else
        {
            mDBAnim.animation.Play("stand", -1);
        }
        ClosureSkillAnimFinish();
    }

    private void UseSkillAnimFinish()
    {
        if (OnSkillStartFinishEvent != null)
        {
            OnSkillStartFinishEvent();
        }
    }

    private void ClosureSkillAnimFinish()
    {
        if (OnSkillEndFinishEvent != null)
        {
            OnSkillEndFinishEvent();
        }
    }
}
