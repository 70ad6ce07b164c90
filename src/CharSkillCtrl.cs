/*
 * Routes skill animations to one per-character skill component chosen by GameData.SelectTheme.
 * Init adds that component to the bone object and passes it two private callbacks, which forward
 * to the events given to Init. UseSkill and ClosureSkill find the same component again with
 * GetComponent, so Init must run first and SelectTheme must be unchanged since then. If the theme
 * differs, GetComponent returns null and the call throws a NullReferenceException. Every method
 * repeats the same nine-case switch, so a new character type must be added to all three switches.
 */
using UnityEngine;

public class CharSkillCtrl : MonoBehaviour {

    public delegate void CKSFEventDelegate();//播放使用技能动画结束回调
    public event CKSFEventDelegate OnSkillStartFinishEvent;

    public delegate void CKEFEventDelegate();//播放技能结束动画结束回调
    public event CKEFEventDelegate OnSkillEndFinishEvent;

    private DragonBones.UnityArmatureComponent mDBAnim;//骨骼动画组件
    private GameObject mDBObj;//骨骼物体
    
	void Start () {
	}

    /// <summary>
    /// 初始化
    /// </summary>
    /// <param name="DBObj">DBObj.</param>
    /// <param name="DBAnim">DBAnim.</param>
    /// <param name="SkillStartFinish">Skill start finish.</param>
    /// <param name="SkillEndFinish">Skill end finish.</param>
    public void Init(GameObject DBObj, DragonBones.UnityArmatureComponent DBAnim, CKSFEventDelegate SkillStartFinish, CKEFEventDelegate SkillEndFinish)
    {
        mDBObj = DBObj;
        mDBAnim = DBAnim;
        // Assignment replaces any handlers already on the events; null delegates are allowed
        // because the forwarders check before invoking.
        OnSkillStartFinishEvent = SkillStartFinish;
        OnSkillEndFinishEvent = SkillEndFinish;
        // A theme outside these nine cases adds no component, and the later UseSkill and
        // ClosureSkill calls then do nothing.
        switch (GameData.SelectTheme)
        {
            case GameData.CharacterType.Rat:
                // AddComponent runs on every Init call, so a second Init adds a second instance,
                // and later GetComponent lookups reach only one of them.
                mDBObj.AddComponent<MiceSkillCtrl>().Init(mDBObj, mDBAnim, UseSkillAnimFinish, ClosureSkillAnimFinish);
                break;
            case GameData.CharacterType.Bee:
                mDBObj.AddComponent<BeeSkillCtrl>().Init(mDBObj, mDBAnim, UseSkillAnimFinish, ClosureSkillAnimFinish);
                break;
            case GameData.CharacterType.Frog:
                mDBObj.AddComponent<FrogSkillCtrl>().Init(mDBObj, mDBAnim, UseSkillAnimFinish, ClosureSkillAnimFinish);
                break;
            case GameData.CharacterType.Dragonfly:
                mDBObj.AddComponent<DragonflySkillCtrl>().Init(mDBObj, mDBAnim, UseSkillAnimFinish, ClosureSkillAnimFinish);
                break;
            case GameData.CharacterType.Caterpillar:
                mDBObj.AddComponent<CaterpillarSkillCtrl>().Init(mDBObj, mDBAnim, UseSkillAnimFinish, ClosureSkillAnimFinish);
                break;
            case GameData.CharacterType.Earthworm:
                mDBObj.AddComponent<EarthwormSkillCtrl>().Init(mDBObj, mDBAnim, UseSkillAnimFinish, ClosureSkillAnimFinish);
                break;
            case GameData.CharacterType.Hedgehog:
                mDBObj.AddComponent<HedgehogSkillCtrl>().Init(mDBObj, mDBAnim, UseSkillAnimFinish, ClosureSkillAnimFinish);
                break;
            case GameData.CharacterType.Snail:
                mDBObj.AddComponent<SnailSkillCtrl>().Init(mDBObj, mDBAnim, UseSkillAnimFinish, ClosureSkillAnimFinish);
                break;
            case GameData.CharacterType.Spider:
                mDBObj.AddComponent<SpiderSkillCtrl>().Init(mDBObj, mDBAnim, UseSkillAnimFinish, ClosureSkillAnimFinish);
                break;
        }
    }

    /// <summary>
    /// 播放进入技能状态动画开始
    /// 动画播放完成回调UseSkillAnimFinish，开启技能倒计时
    /// </summary>
    /// <param name="isGetCoin">If set to <c>true</c> is get coin.</param>
    public void UseSkill(bool isGetCoin)
    {
        // The component is looked up on every call rather than stored, and isGetCoin is passed
        // through unchanged.
        switch (GameData.SelectTheme)
        {
            case GameData.CharacterType.Rat:
                mDBObj.GetComponent<MiceSkillCtrl>().UseSkill(isGetCoin);
                break;
            case GameData.CharacterType.Bee:
                mDBObj.GetComponent<BeeSkillCtrl>().UseSkill(isGetCoin);
                break;
            case GameData.CharacterType.Frog:
                mDBObj.GetComponent<FrogSkillCtrl>().UseSkill(isGetCoin);
                break;
            case GameData.CharacterType.Dragonfly:
                mDBObj.GetComponent<DragonflySkillCtrl>().UseSkill(isGetCoin);
                break;
            case GameData.CharacterType.Caterpillar:
                mDBObj.GetComponent<CaterpillarSkillCtrl>().UseSkill(isGetCoin);
                break;
            case GameData.CharacterType.Earthworm:
                mDBObj.GetComponent<EarthwormSkillCtrl>().UseSkill(isGetCoin);
                break;
            case GameData.CharacterType.Hedgehog:
                mDBObj.GetComponent<HedgehogSkillCtrl>().UseSkill(isGetCoin);
                break;
            case GameData.CharacterType.Snail:
                mDBObj.GetComponent<SnailSkillCtrl>().UseSkill(isGetCoin);
                break;
            case GameData.CharacterType.Spider:
                mDBObj.GetComponent<SpiderSkillCtrl>().UseSkill(isGetCoin);
                break;
        }
    }

    /// <summary>
    /// 播放退出技能状态动画开始
    /// 动画播放完成回调ClosureSkillAnimFinish，关闭技能组件
    /// </summary>
    /// <param name="isGetCoin">If set to <c>true</c> is get coin.</param>
    public void ClosureSkill(bool isGetCoin)
    {
        // Uses the same lookup as UseSkill; the component that handles it calls back into
        // ClosureSkillAnimFinish.
        switch (GameData.SelectTheme)
        {
            case GameData.CharacterType.Rat:
                mDBObj.GetComponent<MiceSkillCtrl>().ClosureSkill(isGetCoin);
                break;
            case GameData.CharacterType.Bee:
                mDBObj.GetComponent<BeeSkillCtrl>().ClosureSkill(isGetCoin);
                break;
            case GameData.CharacterType.Frog:
                mDBObj.GetComponent<FrogSkillCtrl>().ClosureSkill(isGetCoin);
                break;
            case GameData.CharacterType.Dragonfly:
                mDBObj.GetComponent<DragonflySkillCtrl>().ClosureSkill(isGetCoin);
                break;
            case GameData.CharacterType.Caterpillar:
                mDBObj.GetComponent<CaterpillarSkillCtrl>().ClosureSkill(isGetCoin);
                break;
            case GameData.CharacterType.Earthworm:
                mDBObj.GetComponent<EarthwormSkillCtrl>().ClosureSkill(isGetCoin);
                break;
            case GameData.CharacterType.Hedgehog:
                mDBObj.GetComponent<HedgehogSkillCtrl>().ClosureSkill(isGetCoin);
                break;
            case GameData.CharacterType.Snail:
                mDBObj.GetComponent<SnailSkillCtrl>().ClosureSkill(isGetCoin);
                break;
            case GameData.CharacterType.Spider:
                mDBObj.GetComponent<SpiderSkillCtrl>().ClosureSkill(isGetCoin);
                break;
        }
    }

    /// <summary>
    /// Passed to the per-character component in Init and forwarded here to the handler that Init
    /// received, if one was given.
    /// </summary>
    void UseSkillAnimFinish()
    {
        if (OnSkillStartFinishEvent != null)
        {
            OnSkillStartFinishEvent();
        }
    }

    /// <summary>
    /// The closing counterpart of UseSkillAnimFinish, forwarding to the skill-end handler from Init
    /// when one is set.
    /// </summary>
    void ClosureSkillAnimFinish()
    {
        if (OnSkillEndFinishEvent != null)
        {
            OnSkillEndFinishEvent();
        }
    }
}
