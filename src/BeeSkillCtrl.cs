using DG.Tweening;
using DragonBones;
using UnityEngine;

public class BeeSkillCtrl : MonoBehaviour
{
    public delegate void SkillStartEventDelegate();
    public delegate void SkillEndEventDelegate();

    public event SkillStartEventDelegate OnSkillStartFinishEvent;
    public event SkillEndEventDelegate OnSkillEndFinishEvent;

    private enum AnimType
    {
        None,
        TakeOff,
        Flight,
        Descent,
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
        if (mAnimState == AnimType.TakeOff)
        {
            if (mDBAnim.animation.isCompleted)
            {
                //스킬 이륙 애니메이션 종료
                TakeOffEnd();
            }
        }
        else if (mAnimState == AnimType.Descent)
        {
            if (mDBAnim.animation.isCompleted)
            {
                //스킬 하강 애니메이션 종료
                DescentEnd();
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
    /// 스킬 실행 함수
    /// </summary>
    /// <param name="isGetCoin"> 동전을 가지고 있는지 여부 </param>
    public void UseSkill(bool isGetCoin)
    {
        mIsGetCoin = isGetCoin;
        mDBObj.GetComponent<BoxCollider2D>().enabled = false;
        mDBObj.GetComponent<Rigidbody2D>().simulated = false;

        if (mIsGetCoin)
            mDBAnim.animation.Play("takeoff_coin", 1);
        else
            mDBAnim.animation.Play("takeoff", 1);

        mAnimState = AnimType.TakeOff;
    }

    /// <summary>
    /// 스킬 이륙 애니메이션 종료시 호출 함수
    /// </summary>
    private void TakeOffEnd()
    {
        //스킬 시전 시간 종료
        UseSkillAnimFinish();

        PlayFligthPath();
    }

    /// <summary>
    /// 비행하는 패스를 실행시키는 함수
    /// </summary>
    private void PlayFligthPath()
    {
        if (mIsGetCoin)
            mDBAnim.animation.Play("flight_coin", -1);
        else
            mDBAnim.animation.Play("flight", -1);

        Vector3 pos0 = mDBObj.transform.position;
        Vector3 pos1 = mDBObj.transform.position + new Vector3(-1f, 0.5f, 0);
        Vector3 pos2 = mDBObj.transform.position + new Vector3(-1.7f, 1.2f, 0);
        Vector3 pos3 = mDBObj.transform.position + new Vector3(-0.9f, 1.5f, 0);
        Vector3 pos4 = mDBObj.transform.position + new Vector3(0f, 1f, 0);
        Vector3 pos5 = mDBObj.transform.position + new Vector3(0.9f, 1.5f, 0);
        Vector3 pos6 = mDBObj.transform.position + new Vector3(1.7f, 1.2f, 0);
        Vector3 pos7 = mDBObj.transform.position + new Vector3(1f, 0.5f, 0);
        Vector3 pos8 = mDBObj.transform.position;
        Vector3[] path = new Vector3[] { pos0, pos1, pos2, pos3, pos4, pos5, pos6, pos7, pos8 };

        float duration = 4;

        mDBObj.transform.DOPath(path, duration).OnComplete(PlayDescent);
    }

    /// <summary>
    /// 비행 끝나고 착륙 시작
    /// </summary>
    private void PlayDescent()
    {
        if (mIsGetCoin)
            mDBAnim.animation.Play("descent_coin", 1);
        else
            mDBAnim.animation.Play("descent", 1);

        mAnimState = AnimType.Descent;
    }

    /// <summary>
    /// 착륙 애니메이션 끝나면 호출되는 함수
    /// </summary>
    private void DescentEnd()
    {
        mAnimState = AnimType.None;

        if (mIsGetCoin)
            mDBAnim.animation.Play("stand_coin", -1);
        else
            mDBAnim.animation.Play("stand", -1);

        mDBObj.GetComponent<BoxCollider2D>().enabled = true;
        mDBObj.GetComponent<Rigidbody2D>().simulated = true;

        ClosureSkillAnimFinish();
    }

    /// <summary>
    /// 스킬 끄는 함수
    /// </summary>
    /// <param name="isGetCoin"> 동전을 가지고 있는지 여부 </param>
    public void ClosureSkill(bool isGetCoin)
    {

    }

    /// <summary>
    /// 스킬 사용시간 끝날시 이벤트 실행 함수
    /// </summary>
    private void UseSkillAnimFinish()
    {
        if (OnSkillStartFinishEvent != null) OnSkillStartFinishEvent();
    }

    /// <summary>
    /// 스킬 종료 애니메이션까지 끝날 시 이벤트 실행 함수
    /// </summary>
    private void ClosureSkillAnimFinish()
    {
        if (OnSkillEndFinishEvent != null) OnSkillEndFinishEvent();
    }
}
