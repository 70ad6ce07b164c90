/*
 * Runs a roll skill. UseSkill plays a one-shot transformation clip; when Update sees it complete,
 * the roll clip starts and the start callback fires. From then on Update slides the object
 * sideways every frame at 15 units per second. ClosureSkill stops the slide by switching to a
 * second one-shot transformation clip, whose completion brings back the stand pose and fires the
 * end callback. Collider and physics are never touched by this controller.
 */
using UnityEngine;
using DG.Tweening;
using DragonBones;

public class HedgehogSkillCtrl : MonoBehaviour
{
    private UnityArmatureComponent mDBAnim;
    private GameObject mDBObj;

    private enum AnimType
    {
        None,
        /// <summary>
        /// Phases in play order: Transformation2 opens the skill and Transformation1 closes it.
        /// </summary>
        Transformation2,
        Roll,
        Transformation1,
    }

    private AnimType mAnimState;
    private bool mIsGetCoin;

    private float transSpeed = 15;

    public delegate void SkillStartEventDelegate();
    public event SkillStartEventDelegate OnSkillStartFinishEvent;

    public delegate void SkillEndEventDelegate();
    public event SkillEndEventDelegate OnSkillEndFinishEvent;

    void Start()
    {
    }

    void Update()
    {
        if (mAnimState == AnimType.Transformation2)
        {
            if (mDBAnim.animation.isCompleted)
            {
                Transformation2End();
            }
        }
        else if (mAnimState == AnimType.Transformation1)
        {
            if (mDBAnim.animation.isCompleted)
            {
                Transformation1End();
            }
        }
        else if (mAnimState == AnimType.Roll)
        {
            // flipX true rolls right and false rolls left. Nothing bounds the position, so the
            // distance covered depends only on how long the roll lasts before ClosureSkill.
            if (mDBAnim.armature.flipX)
            {
                mDBObj.transform.Translate(Vector3.right * transSpeed * Time.deltaTime);
            }
            else
            {
                mDBObj.transform.Translate(Vector3.left * transSpeed * Time.deltaTime);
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
            mDBAnim.animation.Play("transformation_2_coin", 1);
        }
        else
        {
            mDBAnim.animation.Play("transformation_2", 1);
        }

        mAnimState = AnimType.Transformation2;
    }

    private void Transformation2End()
    {
        if (mIsGetCoin)
        {
            mDBAnim.animation.Play("roll_coin", 1);
        }
        else
        {
            mDBAnim.animation.Play("roll", 1);
        }
        // The roll clip plays once, but the phase stays Roll until ClosureSkill, so movement
        // continues after the clip itself finishes.
        mAnimState = AnimType.Roll;
        UseSkillAnimFinish();
    }

    private void RollEnd()
    {
        if (mIsGetCoin)
        {
            mDBAnim.animation.Play("transformation_1_coin", 1);
        }
        else
        {
            mDBAnim.animation.Play("transformation_1", 1);
        }
        mAnimState = AnimType.Transformation1;
    }

    private void Transformation1End()
    {
        if (mIsGetCoin)
        {
            mDBAnim.animation.Play("stand_coin", -1);
        }
        else
        {
            mDBAnim.animation.Play("stand", -1);
        }
        
        ClosureSkillAnimFinish();
    }

    public void ClosureSkill(bool isGetCoin)
    {
        mIsGetCoin = isGetCoin;
        // Ending goes straight into the closing transformation, which Update then polls for
        // completion.
        RollEnd();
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
