/*
 * Runs a hop-out and hop-back skill. UseSkill turns off the collider and physics, plays a one-shot
 * jump clip and tweens the object through seven points over 0.5 s. The path drops 2.5 units and
 * moves 2.5 units sideways in the facing direction. Two timers run in parallel: Update fires the
 * start callback when the jump clip completes, while the tween's OnComplete plays the stand pose.
 * ClosureSkill reverses the facing and tweens back along mirrored offsets. Only when that tween
 * ends are physics restored and the end callback fired. The coin flag selects the "_coin" clip
 * variants.
 */
using UnityEngine;
using DG.Tweening;
using DragonBones;

public class FrogSkillCtrl : MonoBehaviour
{
    private UnityArmatureComponent mDBAnim;
    private GameObject mDBObj;

    private enum AnimType
    {
        None,
        Jump,
    }

    private AnimType mAnimState;
    private bool mIsGetCoin;

    /// <summary>
    /// Duration in seconds of each seven-point path tween.
    /// </summary>
    private float SkillTime1 = 0.5f;

    public delegate void SkillStartEventDelegate();
    public event SkillStartEventDelegate OnSkillStartFinishEvent;

    public delegate void SkillEndEventDelegate();
    public event SkillEndEventDelegate OnSkillEndFinishEvent;

    void Start()
    {
    }

    void Update()
    {
        // Only the outbound jump clip is polled; the return hop is timed by its tween instead.
        if (mAnimState == AnimType.Jump)
        {
            if (mDBAnim.animation.isCompleted)
            {
                JumpOffEnd();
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

        mDBObj.GetComponent<BoxCollider2D>().enabled = false;
        mDBObj.GetComponent<Rigidbody2D>().simulated = false;
        if (mIsGetCoin)
        {
            mDBAnim.animation.Play("jump_coin", 1);
        }
        else
        {
            mDBAnim.animation.Play("jump", 1);
        }
        PlayJumpPath();
        mAnimState = AnimType.Jump;

    }

    /// <summary>
    /// Clears the phase before the callback so Update stops polling the finished clip.
    /// </summary>
    private void JumpOffEnd()
    {
        mAnimState = AnimType.None;
        UseSkillAnimFinish();
    }

    private void PlayJumpPath()
    {
        if (mIsGetCoin)
        {
            mDBAnim.animation.Play("jump_coin", 1);
        }
        else
        {
            mDBAnim.animation.Play("jump", 1);
        }

        Vector3 pos1 = mDBObj.transform.position;
        Vector3 pos2;
        Vector3 pos3;
        Vector3 pos4;
        Vector3 pos5;
        Vector3 pos6;
        Vector3 pos7;
        // flipX true sends the hop right and false sends it left; y drops by the same amount that
        // x moves at every point.
        if (mDBAnim.armature.flipX)
        {
            pos2 = mDBObj.transform.position + new Vector3(0.5f, -0.5f, 0);
            pos3 = mDBObj.transform.position + new Vector3(1, -1f, 0);
            pos4 = mDBObj.transform.position + new Vector3(1.2f, -1.2f, 0);
            pos5 = mDBObj.transform.position + new Vector3(1.6f, -1.6f, 0);
            pos6 = mDBObj.transform.position + new Vector3(2, -2f, 0);
            pos7 = mDBObj.transform.position + new Vector3(2.5f, -2.5f, 0);
        }
        else
        {
            pos2 = mDBObj.transform.position + new Vector3(-0.5f, -0.5f, 0);
            pos3 = mDBObj.transform.position + new Vector3(-1, -1f, 0);
            pos4 = mDBObj.transform.position + new Vector3(-1.2f, -1.2f, 0);
            pos5 = mDBObj.transform.position + new Vector3(-1.6f, -1.6f, 0);
            pos6 = mDBObj.transform.position + new Vector3(-2, -2f, 0);
            pos7 = mDBObj.transform.position + new Vector3(-2.5f, -2.5f, 0);
        }
        
        Vector3[] paths = { pos1, pos2, pos3, pos4, pos5, pos6, pos7 };

        // DOPath passes through every point in 0.5 s; with these offsets, a right-facing hop from
        // (0, 0) ends at (2.5, -2.5).
        mDBObj.transform.DOPath(paths, SkillTime1).OnComplete(() => 
        {
            // Plays the stand clip once; physics stays off until ClosureSkill's tween ends.
            DescentEnd();
        });
    }

    private void DescentEnd()
    {
        if (mIsGetCoin)
        {
            mDBAnim.animation.Play("stand_coin", 1);
        }
        else
        {
            mDBAnim.animation.Play("stand", 1);
        }
    }

    public void ClosureSkill(bool isGetCoin)
    {
        mIsGetCoin = isGetCoin;
        if (mIsGetCoin)
        {
            mDBAnim.animation.Play("jump_coin", 1);
        }
        else
        {
            mDBAnim.animation.Play("jump", 1);
        }

        Vector3 pos1 = mDBObj.transform.position;
        Vector3 pos2;
        Vector3 pos3;
        Vector3 pos4;
        Vector3 pos5;
        Vector3 pos6;
        Vector3 pos7;
        // Subtracting the outbound offsets mirrors the hop. After a right-facing hop from (0, 0),
        // the frog sits at (2.5, -2.5); pos2 becomes (2.0, -2.0) and pos7 is back at (0, 0), as
        // long as the object did not move between the hops. flipX is toggled so the character
        // faces the way it now travels.
        if (mDBAnim.armature.flipX)
        {
            mDBAnim.armature.flipX = false;
            pos2 = mDBObj.transform.position - new Vector3(0.5f, -0.5f, 0);
            pos3 = mDBObj.transform.position - new Vector3(1, -1f, 0);
            pos4 = mDBObj.transform.position - new Vector3(1.2f, -1.2f, 0);
            pos5 = mDBObj.transform.position - new Vector3(1.6f, -1.6f, 0);
            pos6 = mDBObj.transform.position - new Vector3(2, -2f, 0);
            pos7 = mDBObj.transform.position - new Vector3(2.5f, -2.5f, 0);
        }
        else
        {
            mDBAnim.armature.flipX = true;
            pos2 = mDBObj.transform.position - new Vector3(-0.5f, -0.5f, 0);
            pos3 = mDBObj.transform.position - new Vector3(-1, -1f, 0);
            pos4 = mDBObj.transform.position - new Vector3(-1.2f, -1.2f, 0);
            pos5 = mDBObj.transform.position - new Vector3(-1.6f, -1.6f, 0);
            pos6 = mDBObj.transform.position - new Vector3(-2, -2f, 0);
            pos7 = mDBObj.transform.position - new Vector3(-2.5f, -2.5f, 0);
        }

        Vector3[] paths = { pos1, pos2, pos3, pos4, pos5, pos6, pos7 };

        // The end of this tween, not an animation poll, finishes the skill.
        mDBObj.transform.DOPath(paths, SkillTime1).OnComplete(() =>
        {
            EndAnimation();
        });
    }

    private void EndAnimation()
    {
        // Resets the phase so Update stays idle until the next UseSkill.
        mAnimState = AnimType.None;

        if (mIsGetCoin)
        {
            mDBAnim.animation.Play("stand_coin", 1);
        }
        else
        {
            mDBAnim.animation.Play("stand", 1);
        }
        // Physics resumes only after the return hop lands, matching where UseSkill turned it off.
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
