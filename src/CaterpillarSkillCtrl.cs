using DragonBones;
using UnityEngine;

public class CaterpillarSkillCtrl : MonoBehaviour
{
    public delegate void SkillStartEventDelegate();
    public delegate void SkillEndEventDelegate();

    public event SkillStartEventDelegate OnSkillStartFinishEvent;
    public event SkillEndEventDelegate OnSkillEndFinishEvent;

    private enum AnimType
    {
        None,
        Ensconce,
        Conceal,
        Reveal
    }

    private UnityArmatureComponent mDBAnim;
    private GameObject mDBObj;

    private AnimType mAnimState;
    private bool mIsGetCoin;

    private void Start()
    {
    }

    private void Update()
    {
        if (mAnimState == AnimType.Ensconce)
        {
            if (mDBAnim.animation.isCompleted)
            {
                //애벌레 입 벌리기 종료
                EnsconceEnd();
            }
        }
        else if (mAnimState == AnimType.Reveal)
        {
            if (mDBAnim.animation.isCompleted)
            {
                //숨어있기 종료
                RevealEnd();
            }
        }
    }

    /// <summary>
    /// 초기화 함수
    /// </summary>
    /// <param name="DBObj"> 스킬 사용할 오브젝트 </param>
    /// <param name="DBAnim"> 스킬 사용할 애니메이션 </param>
    public void Init(GameObject DBObj, UnityArmatureComponent DBAnim, SkillStartEventDelegate SkillStartFinish, SkillEndEventDelegate SkillEndFinish)
    {
        mDBObj = DBObj;
        mDBAnim = DBAnim;
        OnSkillStartFinishEvent = SkillStartFinish;
        OnSkillEndFinishEvent = SkillEndFinish;
    }

    /// <summary>
    /// 스킬 실행하는 함수
    /// </summary>
    /// <param name="isGetCoin"></param>
    public void UseSkill(bool isGetCoin)
    {
        mIsGetCoin = isGetCoin;

        if (mIsGetCoin)
            mDBAnim.animation.Play("ensconce_coin", 1);
        else
            mDBAnim.animation.Play("ensconce", 1);

        mDBObj.GetComponent<BoxCollider2D>().enabled = false;
        mDBObj.GetComponent<Rigidbody2D>().simulated = false;

        mAnimState = AnimType.Ensconce;
    }

    /// <summary>
    /// 입 벌리기 애니메이션 종료 후 호출되는 함수
    /// </summary>
    private void EnsconceEnd()
    {
        if (mIsGetCoin)
            mDBAnim.animation.Play("conceal_coin", 1);
        else
            mDBAnim.animation.Play("conceal", 1);

        mDBObj.GetComponent<BoxCollider2D>().enabled = false;
        mDBObj.GetComponent<Rigidbody2D>().simulated = false;

        mAnimState = AnimType.Conceal;

        //스킬 시전 시간 종료
        UseSkillAnimFinish();
    }

    /// <summary>
    /// 숨기 종료 후 드러나는 애니메이션을 시작하는 함수
    /// </summary>
    private void ConcealEnd()
    {
        if (mIsGetCoin)
            mDBAnim.animation.Play("reveal_coin", 1);
        else
            mDBAnim.animation.Play("reveal", 1);

        mDBObj.GetComponent<BoxCollider2D>().enabled = false;
        mDBObj.GetComponent<Rigidbody2D>().simulated = false;

        mAnimState = AnimType.Reveal;
    }

    /// <summary>
    /// 드러나는 애니메이션 종료 후 호출되는 함수
    /// </summary>
    private void RevealEnd()
    {
        mDBObj.GetComponent<BoxCollider2D>().enabled = true;
        mDBObj.GetComponent<Rigidbody2D>().simulated = true;

        if (mIsGetCoin)
            mDBAnim.animation.Play("stand_coin", -1);
        else
            mDBAnim.animation.Play("stand", -1);

        //스킬 종료됨
        ClosureSkillAnimFinish();
    }

    /// <summary>
    /// 스킬 종료 함수
    /// </summary>
    /// <param name="isGetCoin"></param>
    public void ClosureSkill(bool isGetCoin)
    {
        mIsGetCoin = isGetCoin;

        ConcealEnd();
    }

    /// <summary>
    /// 스킬 사용이 시간이 끝난 후 호출하는 함수
    /// </summary>
    private void UseSkillAnimFinish()
    {
        if (OnSkillStartFinishEvent != null) OnSkillStartFinishEvent();
    }

    /// <summary>
    /// 스킬 종료 애니메이션까지 끝났을 때 호출하는 함수
    /// </summary>
    private void ClosureSkillAnimFinish()
    {
        if (OnSkillEndFinishEvent != null) OnSkillEndFinishEvent();
    }
}
