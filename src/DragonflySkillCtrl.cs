/*
 * Runs a three-phase flight skill on a DragonBones character. UseSkill turns off the collider and
 * physics and plays a one-shot takeoff clip. At the same time a DOTween path lifts the object 2
 * units. Update polls the clip and switches to flight once it completes, then slides the object
 * sideways every frame. ClosureSkill starts a 2-unit drop, and when that clip completes the stand
 * pose, collider and physics come back. Init must run first, and its two callbacks fire at the end
 * of takeoff and at the end of descent.
 */
using UnityEngine;
using DG.Tweening;
using DragonBones;

public class DragonflySkillCtrl : MonoBehaviour
{
    private UnityArmatureComponent mDBAnim;
    private GameObject mDBObj;

    private enum AnimType 
    {
        None,
        TakeOff,
        Flight,
        Descent,
    }

    /// <summary>
    /// Phase polled by Update; None leaves Update idle.
    /// </summary>
    private AnimType mAnimState;
    private bool mIsGetCoin;

    /// <summary>
    /// Horizontal flight speed in units per second, scaled by Time.deltaTime in Update.
    /// </summary>
    private float transSpeed = 5;

    /// <summary>
    /// Duration in seconds of both the lift tween and the drop tween.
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
        if (mAnimState == AnimType.TakeOff)
        {
            // The takeoff clip was started with a play count of 1, so isCompleted turns true once
            // it finishes and TakeOffEnd runs on that frame.
            if (mDBAnim.animation.isCompleted)
            {
                TakeOffEnd();
            }
        }
        else if (mAnimState == AnimType.Descent)
        {
            if (mDBAnim.animation.isCompleted)
            {
                DescentEnd();
            }
        }
        else if (mAnimState == AnimType.Flight)
        {
            // flipX true moves right and false moves left. Translate works in the object's local
            // axes, and the clamp compares localPosition against half the canvas width, so the
            // character stops at the edge instead of leaving it.
            if (mDBAnim.armature.flipX)
            {
                mDBObj.transform.Translate(Vector3.right * transSpeed * Time.deltaTime);
                if (mDBObj.transform.localPosition.x > GameConst.CanvasWidth * 0.5f)
                {
                    mDBObj.transform.localPosition = new Vector3(GameConst.CanvasWidth * 0.5f, mDBObj.transform.localPosition.y, 0);
                }
            }
            else
            {
                mDBObj.transform.Translate(Vector3.left * transSpeed * Time.deltaTime);
                if (mDBObj.transform.localPosition.x < -GameConst.CanvasWidth * 0.5f)
                {
                    mDBObj.transform.localPosition = new Vector3(-GameConst.CanvasWidth * 0.5f, mDBObj.transform.localPosition.y, 0);
                }
            }
        }
    }

    public void Init(GameObject DBObj, UnityArmatureComponent DBAnim, SkillStartEventDelegate SkillStartFinish, SkillEndEventDelegate SkillEndFinish)
    {
        mDBObj = DBObj;
        mDBAnim = DBAnim;

        // Plain assignment replaces any earlier handlers rather than adding to them, so calling
        // Init again rebinds both callbacks.
        OnSkillStartFinishEvent = SkillStartFinish;
        OnSkillEndFinishEvent = SkillEndFinish;
    }

    public void UseSkill(bool isGetCoin)
    {
        mIsGetCoin = isGetCoin;

        // Physics stays off for the whole skill so gravity and collisions do not fight the tweens
        // and per-frame Translate; DescentEnd turns it back on.
        mDBObj.GetComponent<BoxCollider2D>().enabled = false;
        mDBObj.GetComponent<Rigidbody2D>().simulated = false;
        if (mIsGetCoin)
        {
            mDBAnim.animation.Play("takeoff_coin", 1);
        }
        else
        {
            mDBAnim.animation.Play("takeoff", 1);
        }
        PlayFligthPath();
    }

    private void PlayFligthPath()
    {
        Vector3 pos1 = mDBObj.transform.position;
        Vector3 pos2 = mDBObj.transform.position + new Vector3(0, 2, 0);
        Vector3[] paths = { pos1, pos2 };
        // The tween and the clip run independently; the phase changes only when the clip
        // completes, not when this 0.5 s tween ends.
        mDBObj.transform.DOPath(paths, SkillTime1);

        mAnimState = AnimType.TakeOff;
    }

    private void TakeOffEnd()
    {
        if (mIsGetCoin)
        {
            // A play count of -1 leaves the count to the animation data.
            mDBAnim.animation.Play("flight_coin", -1);
        }
        else
        {
            mDBAnim.animation.Play("flight", -1);
        }
        UseSkillAnimFinish();
        mAnimState = AnimType.Flight;
    }

    private void PlayDescent()
    {
        if (mIsGetCoin)
        {
            mDBAnim.animation.Play("descent_coin", 1);
        }
        else
        {
            mDBAnim.animation.Play("descent", 1);
        }

        Vector3 pos1 = mDBObj.transform.position;
        Vector3 pos2 = mDBObj.transform.position + new Vector3(0, -2, 0);
        Vector3[] paths = { pos1, pos2 };
        mDBObj.transform.DOPath(paths, SkillTime1);

        mAnimState = AnimType.Descent;
    }

    private void DescentEnd()
    {
        // Clearing the phase first stops Update from calling DescentEnd again on later frames
        // while the finished clip still reports complete.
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
        // Gravity scale is set to 50 as physics resumes.
        mDBObj.GetComponent<Rigidbody2D>().gravityScale = 50;
        ClosureSkillAnimFinish();
    }

    /// <summary>
    /// Begins the 2-unit drop from wherever flight left the object; the end callback follows when
    /// the descent clip completes.
    /// </summary>
    public void ClosureSkill(bool isGetCoin)
    {
        mIsGetCoin = isGetCoin;
        PlayDescent();
    }

    private void UseSkillAnimFinish()
    {
        // The null check lets Init be given no handler.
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
