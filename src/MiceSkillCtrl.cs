/*
 * Runs a hide-in-a-hole skill that uses a second armature for the hole. Init spawns that object
 * beside the character, hidden and without physics. UseSkill places the hole a quarter canvas
 * width ahead, wrapping past the edge, plays one-shot clips on both armatures and moves the
 * character's parent to sibling position 2. When the character's clip completes, the hole switches
 * to its next clip and the start callback fires. In one call, ClosureSkill moves the character
 * onto the hole, hides the hole and restores sibling order and pose. It then fires the end
 * callback and re-enables physics.
 */
using UnityEngine;
using DG.Tweening;
using DragonBones;

public class MiceSkillCtrl : MonoBehaviour
{
    private UnityArmatureComponent mDBAnim;
    private GameObject mDBObj;
    private UnityArmatureComponent mDBHoleAnim;
    private GameObject mDBHoleObj;

    private enum AnimType
    {
        None,
        InHole,
        StayHole,
        OutHole,
    }

    private AnimType mAnimState;
    private bool mIsGetCoin;

    private const int FootSiblingIndex = 2;
    private int mSiblingIndex;

    /// <summary>
    /// Half the canvas width, the bound used to wrap the hole position.
    /// </summary>
    private float CanvasWidthHalf = GameConst.CanvasWidth / 2;
    private float mDBObjWidthHalf = 50;

    public delegate void SkillStartEventDelegate();
    public event SkillStartEventDelegate OnSkillStartFinishEvent;

    public delegate void SkillEndEventDelegate();
    public event SkillEndEventDelegate OnSkillEndFinishEvent;

    void Start()
    {
    }

    void Update()
    {
        if (mAnimState == AnimType.InHole)
        {
            if (mDBAnim.animation.isCompleted)
            {
                InHoleEnd();
            }
        }
    }

    public void Init(GameObject DBObj, UnityArmatureComponent DBAnim, SkillStartEventDelegate SkillStartFinish, SkillEndEventDelegate SkillEndFinish)
    {
        mDBObj = DBObj;
        mDBAnim = DBAnim;

        OnSkillStartFinishEvent = SkillStartFinish;
        OnSkillEndFinishEvent = SkillEndFinish;

        // One hole object per controller, created once. It shares the character's parent, so both
        // localPositions are in the same space.
        mDBHoleObj = Instantiate<GameObject>(PrefabManager.Load("Prefabs/DBChar/mice"));
        mDBHoleObj.GetComponent<BoxCollider2D>().enabled = false;
        mDBHoleObj.GetComponent<Rigidbody2D>().simulated = false;
        mDBHoleAnim = mDBHoleObj.GetComponent<UnityArmatureComponent>();
        mDBHoleObj.SetActive(false);
        mDBHoleObj.transform.SetParent(mDBObj.transform.parent, false);
        // Recorded once here; ClosureSkill returns the parent to this index.
        mSiblingIndex = mDBObj.transform.parent.gameObject.transform.GetSiblingIndex();
    }

    public void UseSkill(bool isGetCoin)
    {
        mIsGetCoin = isGetCoin;

        mDBObj.GetComponent<BoxCollider2D>().enabled = false;
        mDBObj.GetComponent<Rigidbody2D>().simulated = false;

        mDBHoleObj.transform.localPosition = CalculationHolePos();
        mDBHoleObj.SetActive(true);
        mDBHoleAnim.animation.Play("mousehole_1", 1);

        mDBAnim.animation.Play("mouseholenoeyes_1", 1);

        mDBObj.transform.parent.gameObject.transform.SetSiblingIndex(FootSiblingIndex);

        mAnimState = AnimType.InHole;
    }

    /// <summary>
    /// Places the hole half of CanvasWidthHalf ahead in local x and wraps it round the opposite
    /// edge. Example with a half-width of 400, facing left: at x = -100 the hole goes to -300 with
    /// no wrap. At x = -300 it computes -500, which is 100 past the left edge, so the hole lands at
    /// 300. One correction suffices while the character starts inside the canvas.
    /// </summary>
    private Vector3 CalculationHolePos()
    {
        float x = mDBObj.transform.localPosition.x;
        float y = mDBObj.transform.localPosition.y;
        if (!mDBAnim.armature.flipX)
        {
            x = x - CanvasWidthHalf / 2;
            if (x < -CanvasWidthHalf)
            {
                float diff = -CanvasWidthHalf - x;
                x = CanvasWidthHalf - diff;
            }
        }
        else
        {
            x = x + CanvasWidthHalf / 2;
            if (x > CanvasWidthHalf)
            {
                float diff = x - CanvasWidthHalf;
                x = -CanvasWidthHalf + diff;
            }
        }
        return new Vector3(x, y, 0);
    }

    private void InHoleEnd()
    {
        mDBHoleAnim.animation.Play("mousehole_2", -1);
        // StayHole is not polled by Update; the state holds until ClosureSkill.
        mAnimState = AnimType.StayHole;
        UseSkillAnimFinish();
    }

    public void ClosureSkill(bool isGetCoin)
    {
        mIsGetCoin = isGetCoin;
        // The character reappears where the hole is, which is how this skill carries it across the
        // screen.
        mDBObj.transform.localPosition = mDBHoleObj.transform.localPosition;

        mDBHoleObj.SetActive(false);
        mDBObj.transform.parent.gameObject.transform.SetSiblingIndex(mSiblingIndex);
        mAnimState = AnimType.None;
        if (mIsGetCoin)
        {
            mDBAnim.animation.Play("stand_coin", -1);
        }
        else
        {
            mDBAnim.animation.Play("stand", -1);
        }
        ClosureSkillAnimFinish();
        // Physics comes back only after the end callback has run.
        mDBObj.GetComponent<BoxCollider2D>().enabled = true;
        mDBObj.GetComponent<Rigidbody2D>().simulated = true;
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
