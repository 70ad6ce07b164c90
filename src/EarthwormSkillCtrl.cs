/*
 * Runs a burrow skill with no movement. UseSkill turns off the collider and physics, moves the
 * parent to sibling position 2 and plays a one-shot ensconce clip. When Update sees that clip
 * complete, the start callback fires and the conceal clip plays until ClosureSkill starts the
 * reveal clip. Completion of the reveal clip restores the saved sibling index, the stand pose and
 * physics, then fires the end callback. Init must run first because it records the parent's
 * original sibling index.
 */
using UnityEngine;
using DG.Tweening;
using DragonBones;

public class EarthwormSkillCtrl : MonoBehaviour
{
    private UnityArmatureComponent mDBAnim;
    private GameObject mDBObj;

    private enum AnimType
    {
        None,
        Ensconce,
        Conceal,
        Reveal,
    }

    private AnimType mAnimState;
    private bool mIsGetCoin;

    /// <summary>
    /// Sibling position the parent takes during the skill; mSiblingIndex holds the one to return
    /// to.
    /// </summary>
    private const int FootSiblingIndex = 2;
    private int mSiblingIndex;

    public delegate void SkillStartEventDelegate();
    public event SkillStartEventDelegate OnSkillStartFinishEvent;

    public delegate void SkillEndEventDelegate();
    public event SkillEndEventDelegate OnSkillEndFinishEvent;

    void Start()
    {
    }

    void Update()
    {
        // Only the two one-shot phases are polled; Conceal simply waits for ClosureSkill.
        if (mAnimState == AnimType.Ensconce)
        {
            if (mDBAnim.animation.isCompleted)
            {
                EnsconceEnd();
            }
        }
        else if (mAnimState == AnimType.Reveal)
        {
            if (mDBAnim.animation.isCompleted)
            {
                RevealEnd();
            }
        }
    }

    public void Init(GameObject DBObj, UnityArmatureComponent DBAnim, SkillStartEventDelegate SkillStartFinish, SkillEndEventDelegate SkillEndFinish)
    {
        mDBObj = DBObj;
        mDBAnim = DBAnim;

        OnSkillStartFinishEvent = SkillStartFinish;
        OnSkillEndFinishEvent = SkillEndFinish;
        // Captured once here, not at each UseSkill; RevealEnd returns the parent to this index.
        mSiblingIndex = mDBObj.transform.parent.gameObject.transform.GetSiblingIndex();
    }

    public void UseSkill(bool isGetCoin)
    {
        mIsGetCoin = isGetCoin;

        mDBObj.GetComponent<BoxCollider2D>().enabled = false;
        mDBObj.GetComponent<Rigidbody2D>().simulated = false;
        // The parent keeps this position until RevealEnd undoes it.
        mDBObj.transform.parent.gameObject.transform.SetSiblingIndex(FootSiblingIndex);
        mDBAnim.animation.Play("ensconce", 1);

        mAnimState = AnimType.Ensconce;

    }

    private void EnsconceEnd()
    {
        // Fires the start callback as soon as the ensconce clip finishes, before the conceal clip
        // is set up.
        UseSkillAnimFinish();
        PlayConceal();
    }

    private void PlayConceal()
    {
        mDBAnim.animation.Play("conceal", -1);

        mAnimState = AnimType.Conceal;
    }

    public void ClosureSkill(bool isGetCoin)
    {
        mIsGetCoin = isGetCoin;
        // Only reveal and stand have coin variants; ensconce and conceal always use the plain
        // clip.
        if (isGetCoin)
        {
            mDBAnim.animation.Play("reveal_coin", 1);
        }
        else
        {
            mDBAnim.animation.Play("reveal", 1);
        }
        mAnimState = AnimType.Reveal;
    }

    private void RevealEnd()
    {
        // Cleared first so Update does not call RevealEnd again on later frames.
        mAnimState = AnimType.None;
        mDBObj.transform.parent.gameObject.transform.SetSiblingIndex(mSiblingIndex);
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
