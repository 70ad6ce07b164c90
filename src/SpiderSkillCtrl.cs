/*
 * Runs a two-phase skill on a DragonBones character. UseSkill switches off the object's
 * BoxCollider2D and Rigidbody2D simulation and plays a one-shot climb. When Update sees the climb
 * complete, ClimbEnd loops the hang clip and raises the start-finish event. ClosureSkill plays a
 * one-shot descend, and once it completes, DescendEnd loops the stand clip, turns physics back on
 * and raises the end-finish event. The coin flag picks the _coin variant of each clip. Init must
 * come first, because the entry methods use the object and armature it stores.
 */
using UnityEngine;
using DragonBones;

public class SpiderSkillCtrl : MonoBehaviour
{
    private UnityArmatureComponent mDBAnim;
    private GameObject mDBObj;

    private enum AnimType
    {
        None,
        Climb,
        Hang,
        Descend,
    }

    private AnimType mAnimState;
    private bool mIsGetCoin;

    public delegate void SkillStartEventDelegate();
    public event SkillStartEventDelegate OnSkillStartFinishEvent;

    public delegate void SkillEndEventDelegate();
    public event SkillEndEventDelegate OnSkillEndFinishEvent;

    void Start()
    {
    }

    void Update()
    {
        if (mAnimState == AnimType.Climb)
        {
            if (mDBAnim.animation.isCompleted)
            {
                ClimbEnd();
            }
        }
        else if (mAnimState == AnimType.Descend)
        {
            if (mDBAnim.animation.isCompleted)
            {
                DescendEnd();
            }
        }
    }

    public void Init(GameObject DBObj, UnityArmatureComponent DBAnim, SkillStartEventDelegate SkillStartFinish, SkillEndEventDelegate SkillEndFinish)
    {
        mDBObj = DBObj;
        mDBAnim = DBAnim;

        // Assignment replaces any handlers already attached, and a null argument leaves that event
        // unraised, which the null checks in the raise methods allow.
        OnSkillStartFinishEvent = SkillStartFinish;
        OnSkillEndFinishEvent = SkillEndFinish;
    }

    public void UseSkill(bool isGetCoin)
    {
        mIsGetCoin = isGetCoin;

        mDBObj.GetComponent<BoxCollider2D>().enabled = false;
        mDBObj.GetComponent<Rigidbody2D>().simulated = false;
        if (mIsGetCoin)
        {
            mDBAnim.animation.Play("climb_coin", 1);
        }
        else
        {
            mDBAnim.animation.Play("climb", 1);
        }

        mAnimState = AnimType.Climb;
    }

    private void ClimbEnd()
    {
        if (mIsGetCoin)
        {
            mDBAnim.animation.Play("hang_coin", -1);
        }
        else
        {
            mDBAnim.animation.Play("hang", -1);
        }
        mAnimState = AnimType.Hang;
        UseSkillAnimFinish();
    }

    /// <summary>
    /// Callable from any state. Called during the climb, it takes over, so ClimbEnd and the start
    /// event never happen. Called without UseSkill, the descend still ends by enabling the collider
    /// and the simulation.
    /// </summary>
    public void ClosureSkill(bool isGetCoin)
    {
        mIsGetCoin = isGetCoin;
        if (mIsGetCoin)
        {
            mDBAnim.animation.Play("descend_coin", 1);
        }
        else
        {
            mDBAnim.animation.Play("descend", 1);
        }
        mAnimState = AnimType.Descend;
    }

    private void DescendEnd()
    {
        mAnimState = AnimType.None;
        if (mIsGetCoin)
        {
            mDBAnim.animation.Play("stand_coin", -1);
        }
        else
        {
            mDBAnim.animation.Play("stand", -1);
        }
        mDBObj.GetComponent<BoxCollider2D>().enabled = true;
        mDBObj.GetComponent<Rigidbody2D>().simulated = true;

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
