/*
 * Builds and drives one play screen. Start spawns the character chosen by characterType, its
 * coloured skill button, two animated feet, a coin drop image and a frame-animated foot overlay,
 * and subscribes to collision events that spawn more coin images or set the shared static flags
 * isCollsion and isHoleTri. Each frame, Update reads the primary mouse button. A press picks a
 * plain or coin-carrying running animation from those flags and faces the character toward the
 * touched half of the screen, holding slides it sideways, and release returns it to a standing
 * pose. Pressing the skill button swaps it for a white countdown button that setInterval ticks
 * once a second until addSkillPrefab restores the coloured one, while dealSkillEvents starts the
 * frog's downward jump coroutine. Start must run before Update, because Update dereferences the
 * armature that Start created for the current characterType.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using UnityEngine.UI;
using DragonBones;
using DG.Tweening;

/// <summary>
/// Every character, foot and coin has its own field, but only the set matching characterType is
/// ever created, so the other character fields stay null and every branch tests characterType
/// before touching one.
/// </summary>
public class GameView : View<GameView>
{



    /// <summary>
    /// Spawned character instances. Start fills only the one matching characterType, and Update
    /// moves that one with transform.Translate.
    /// </summary>
    GameObject ratPrefabObj;
    GameObject beePrefabObj;
    GameObject snailPrefabObj;
    GameObject dragonflyPrefabObj;
    GameObject earthwormPrefabObj;
    GameObject caterpillarPrefabObj;
    GameObject hedgehogPrefabObj;
    GameObject frogPrefabObj;
    GameObject spiderPrefabObj;
    /// <summary>
    /// Two instances of the same Prefabs/pifu2 foot rig: footPrefabObj is created in Start, and
    /// footPrefabObj1 is created one second later by delayLoadFootObt.
    /// </summary>
    GameObject footPrefabObj;
    GameObject footPrefabObj1;
    GameObject foot_2PointPrefabObj;
    GameObject foot_21PointPrefabObj;
    /// <summary>
    /// coinPrefabObj is created once in Start. middleCoinPrefabObj and randomCoinPrefabObj are
    /// reassigned on every firing of their events, so they hold only the latest copy while earlier
    /// copies stay under this transform.
    /// </summary>
    GameObject coinPrefabObj;
    GameObject middleCoinPrefabObj;
    GameObject randomCoinPrefabObj;

    /// <summary>
    /// Armature components read from the spawned objects. Every animation name played on them
    /// (stand, running, stand_coin, running_coin, jump, footN_motion) must exist in the DragonBones
    /// data of the matching prefab.
    /// </summary>
    public UnityArmatureComponent footPrefabObjArmature;
    public UnityArmatureComponent footPrefabObjArmature1;
    public UnityArmatureComponent ratPrefabObjArmature;
    public UnityArmatureComponent beePrefabObjArmature;
    public UnityArmatureComponent snailPrefabObjArmature;
    public UnityArmatureComponent dragonflyPrefabObjArmature;
    public UnityArmatureComponent earthwormPrefabObjArmature;
    public UnityArmatureComponent caterpillarPrefabObjArmature;
    public UnityArmatureComponent hedgehogPrefabObjArmature;
    public UnityArmatureComponent frogPrefabObjArmature;
    public UnityArmatureComponent spiderPrefabObjArmature;






    /// <summary>
    /// True from the frame the primary mouse button goes down until the frame it comes up; while it
    /// is true, Update translates the character every frame.
    /// </summary>
    bool isClick;
    /// <summary>
    /// Public, but Start replaces whatever was assigned here with a fresh FootFrameImage instance.
    /// </summary>
    public GameObject footFrameImage;
    //孔目标贴图帧动画管理
    SpriteAnimation spriAnimaton;

    /// <summary>
    /// Foot animation indices are kept as text because they are concatenated into names such as
    /// foot3_motion. randomIndexString is fixed in Start; randomIndexString1 is rewritten every
    /// frame in Update and read once by delayLoadFootObt.
    /// </summary>
    private string randomIndexString;
    private string randomIndexString1;

    /// <summary>
    /// Selects which character, skill button and skill effect are used; Start always sets it to
    /// Frog.
    /// </summary>
    public enum CharacterType
    {
        Bee,
        Dragonfly,
        Frog,
        Hedgehog,
        Rat,
        Snail,
        Spider,
        Caterpillar,
        Earthworm
    }

    public CharacterType characterType;


    /// <summary>
    /// The handlers Start adds to the collision events, kept so that OnDestroy removes them.
    /// </summary>
    private RolesCollision.SelectThemeDelegate onSelectThemeHandler;
    private MiddleHoleCollision.SelectThemeDelegate onSelectThemeRandomHandler;
    private WallsCollision.SelectThemeDelegate onSelectThemeFootFrameHandler;

    void Awake()
    {
        base.Awake();
    }

    void OnDestroy()
    {
        base.OnDestroy();
        RolesCollision.onSelectTheme -= onSelectThemeHandler;
        MiddleHoleCollision.onSelectThemeRandom -= onSelectThemeRandomHandler;
        WallsCollision.onSelectThemeFootFrame -= onSelectThemeFootFrameHandler;
    }

    // Use this for initialization  
    void Start()
    {
        // The base Start runs before this class creates any objects.
        base.Start();
        isClick = false;
        // Overrides any value set in the inspector, so only the Frog paths below run unless this
        // line changes.
        characterType = CharacterType.Frog;


        //初始化准备8种脚的类型 
        for (int i = 0; i < numArray.Length; i++)
        {
            // Fills the eight slots with 1 to 8. The values are only printed; the random picks use
            // only the array length.
            numArray[i] = i + 1;
        }
        print("当前脚种类有:" + numArray.Length + "种----------------->");
        print("脚类型数组的内容为:" + numListToString(numArray) + "---------------->");

        //随机取出任意类型的索引
        int footIndex = UnityEngine.Random.Range(1, numArray.Length + 1);
        // Random.Range with integer arguments excludes its maximum, so with eight slots footIndex is
        // 1 to 8 and the first foot plays one of foot1_motion to foot8_motion.
        randomIndexString = footIndex.ToString();
        print("当前脚的索引为:" + randomIndexString + "----------------->");






        // Each case loads the character prefab and its skill button from Resources, starts the
        // stand animation unflipped, and parents both under this view.
        switch (characterType)
        {
            case CharacterType.Bee:
                //  预制体
                beePrefabObj = Instantiate<GameObject>(Resources.Load<GameObject>("Prefabs/bee"));
                beePrefabObjArmature = beePrefabObj.GetComponent<UnityArmatureComponent>();
                beePrefabObjArmature.armature.animation.Play("stand");
                beePrefabObjArmature.armature.flipX = false;
                // Passing false for worldPositionStays keeps the prefab's local position, rotation
                // and scale, now measured relative to this view.
                beePrefabObj.transform.SetParent(transform, false);



                beeSkillPrefabObj = Instantiate<GameObject>(Resources.Load<GameObject>("Prefabs/beeSkillButton"));
                beeSkillPrefabObj.transform.SetParent(transform, false);
                Button beeSkillButton = beeSkillPrefabObj.GetComponent<Button>();
                // The lambda reads the field when it runs, not when it was added, so it passes
                // whatever object the field holds at click time to OnClick.
                beeSkillButton.onClick.AddListener(() =>
                {
                    OnClick(beeSkillPrefabObj);
                });
                break;
            case CharacterType.Dragonfly:
                //  预制体
                dragonflyPrefabObj = Instantiate<GameObject>(Resources.Load<GameObject>("Prefabs/dragonfly"));
                dragonflyPrefabObjArmature = dragonflyPrefabObj.GetComponent<UnityArmatureComponent>();
                dragonflyPrefabObjArmature.armature.animation.Play("stand");
                dragonflyPrefabObjArmature.armature.flipX = false;
                dragonflyPrefabObj.transform.SetParent(transform, false);


                //技能按钮预制体
                dragonflySkillPrefabObj = Instantiate<GameObject>(Resources.Load<GameObject>("Prefabs/dragonflySkillButton"));
                dragonflySkillPrefabObj.transform.SetParent(transform, false);
                Button dragonflySkillButton = dragonflySkillPrefabObj.GetComponent<Button>();
                dragonflySkillButton.onClick.AddListener(() =>
                {
                    OnClick(dragonflySkillPrefabObj);
                });
                break;
            case CharacterType.Frog:
                //  预制体
                frogPrefabObj = Instantiate<GameObject>(Resources.Load<GameObject>("Prefabs/frog"));
                frogPrefabObjArmature = frogPrefabObj.GetComponent<UnityArmatureComponent>();
                // In the Frog case, this instance is the object that dealSkillEvents and StartJump
                // later rotate and move.
                frogPrefabObjArmature.armature.animation.Play("stand");
                frogPrefabObjArmature.armature.flipX = false;
                frogPrefabObj.transform.SetParent(transform, false);


                //技能按钮预制体
                frogSkillPrefabObj = Instantiate<GameObject>(Resources.Load<GameObject>("Prefabs/frogSkillButton"));
                frogSkillPrefabObj.transform.SetParent(transform, false);
                Button frogSkillButton = frogSkillPrefabObj.GetComponent<Button>();
                frogSkillButton.onClick.AddListener(() =>
                {
                    OnClick(frogSkillPrefabObj);
                });
                break;
            case CharacterType.Hedgehog:
                //  预制体
                hedgehogPrefabObj = Instantiate<GameObject>(Resources.Load<GameObject>("Prefabs/hedgehog"));
                hedgehogPrefabObjArmature = hedgehogPrefabObj.GetComponent<UnityArmatureComponent>();
                hedgehogPrefabObjArmature.armature.animation.Play("stand");
                hedgehogPrefabObjArmature.armature.flipX = false;
                hedgehogPrefabObj.transform.SetParent(transform, false);


                //技能按钮预制体
                hedgehogSkillPrefabObj = Instantiate<GameObject>(Resources.Load<GameObject>("Prefabs/hedgehogSkillButton"));
                hedgehogSkillPrefabObj.transform.SetParent(transform, false);
                Button hedgehogSkillButton = hedgehogSkillPrefabObj.GetComponent<Button>();
                hedgehogSkillButton.onClick.AddListener(() =>
                {
                    OnClick(hedgehogSkillPrefabObj);
                });
                break;
            case CharacterType.Rat:
                //  预制体
                ratPrefabObj = Instantiate<GameObject>(Resources.Load<GameObject>("Prefabs/mice"));
                ratPrefabObjArmature = ratPrefabObj.GetComponent<UnityArmatureComponent>();
                ratPrefabObjArmature.armature.animation.Play("stand");
                ratPrefabObjArmature.armature.flipX = false;
                ratPrefabObj.transform.SetParent(transform, false);


                //技能按钮预制体
                ratSKillPrefabObj = Instantiate<GameObject>(Resources.Load<GameObject>("Prefabs/miceSkillButton"));
                ratSKillPrefabObj.transform.SetParent(transform, false);
                Button ratSkillButton = ratSKillPrefabObj.GetComponent<Button>();
                ratSkillButton.onClick.AddListener(() =>
                {
                    OnClick(ratSKillPrefabObj);
                });
                break;
            case CharacterType.Snail:
                //  预制体
                snailPrefabObj = Instantiate<GameObject>(Resources.Load<GameObject>("Prefabs/snail"));
                snailPrefabObjArmature = snailPrefabObj.GetComponent<UnityArmatureComponent>();
                snailPrefabObjArmature.armature.animation.Play("stand");
                snailPrefabObjArmature.armature.flipX = false;
                snailPrefabObj.transform.SetParent(transform, false);


                //技能按钮预制体
                snailSkillPrefabObj = Instantiate<GameObject>(Resources.Load<GameObject>("Prefabs/snailSkillButton"));
                snailSkillPrefabObj.transform.SetParent(transform, false);
                Button snailSkillButton = snailSkillPrefabObj.GetComponent<Button>();
                snailSkillButton.onClick.AddListener(() =>
                {
                    OnClick(snailSkillPrefabObj);
                });
                break;
            case CharacterType.Spider:
                //  预制体
                spiderPrefabObj = Instantiate<GameObject>(Resources.Load<GameObject>("Prefabs/spider"));
                spiderPrefabObjArmature = spiderPrefabObj.GetComponent<UnityArmatureComponent>();
                spiderPrefabObjArmature.armature.animation.Play("stand");
                spiderPrefabObjArmature.armature.flipX = false;
                spiderPrefabObj.transform.SetParent(transform, false);


                //技能按钮预制体
                spiderSkillPrefabObj = Instantiate<GameObject>(Resources.Load<GameObject>("Prefabs/spiderSkillButton"));
                spiderSkillPrefabObj.transform.SetParent(transform, false);
                Button spiderSkillButton = spiderSkillPrefabObj.GetComponent<Button>();
                spiderSkillButton.onClick.AddListener(() =>
                {
                    OnClick(spiderSkillPrefabObj);
                });
                break;
            case CharacterType.Caterpillar:
                //  预制体
                caterpillarPrefabObj = Instantiate<GameObject>(Resources.Load<GameObject>("Prefabs/caterpillar"));
                caterpillarPrefabObjArmature = caterpillarPrefabObj.GetComponent<UnityArmatureComponent>();
                caterpillarPrefabObjArmature.armature.animation.Play("stand");
                caterpillarPrefabObjArmature.armature.flipX = false;
                caterpillarPrefabObj.transform.SetParent(transform, false);


                //技能按钮预制体
                caterpillarSkillPrefabObj = Instantiate<GameObject>(Resources.Load<GameObject>("Prefabs/caterpillarSkillButton"));
                caterpillarSkillPrefabObj.transform.SetParent(transform, false);
                Button caterpillarSkillButton = caterpillarSkillPrefabObj.GetComponent<Button>();
                caterpillarSkillButton.onClick.AddListener(() =>
                {
                    OnClick(caterpillarSkillPrefabObj);
                });
                break;
            case CharacterType.Earthworm:
                //  预制体
                earthwormPrefabObj = Instantiate<GameObject>(Resources.Load<GameObject>("Prefabs/earthworm"));
                earthwormPrefabObjArmature = earthwormPrefabObj.GetComponent<UnityArmatureComponent>();
                earthwormPrefabObjArmature.armature.animation.Play("stand");
                earthwormPrefabObjArmature.armature.flipX = false;
                earthwormPrefabObj.transform.SetParent(transform, false);


                //技能按钮预制体
                earthwormSkillPrefabObj = Instantiate<GameObject>(Resources.Load<GameObject>("Prefabs/earthwormSkillButton"));
                earthwormSkillPrefabObj.transform.SetParent(transform, false);
                Button earthwormSkillButton = earthwormSkillPrefabObj.GetComponent<Button>();
                earthwormSkillButton.onClick.AddListener(() =>
                {
                    OnClick(earthwormSkillPrefabObj);
                });
                break;
        }










        // First foot: the same rig as the delayed second foot but unflipped, playing the animation
        // picked through randomIndexString.
        footPrefabObj = Instantiate<GameObject>(Resources.Load<GameObject>("Prefabs/pifu2"));
        footPrefabObjArmature = footPrefabObj.GetComponent<UnityArmatureComponent>();
        footPrefabObjArmature.armature.animation.Play("foot" + randomIndexString + "_motion");
        footPrefabObjArmature.armature.flipX = false;
        footPrefabObj.transform.SetParent(transform, false);

        // This coin drop image is spawned once at start, regardless of any collision.
        coinPrefabObj = Instantiate<GameObject>(Resources.Load<GameObject>("Prefabs/dropCoinsImage"));
        coinPrefabObj.transform.SetParent(transform, false);


        // Each firing of this event spawns another middle coin drop image; the theme value is only
        // logged.
        RolesCollision.onSelectTheme += onSelectThemeHandler = delegate (int theme)
        {
            Debug.Log(theme);
            middleCoinPrefabObj = Instantiate<GameObject>(Resources.Load<GameObject>("Prefabs/middleDropImage"));
            middleCoinPrefabObj.transform.SetParent(transform, false);


        };


        // After this event, the next press plays running_coin and the next release plays
        // stand_coin, because isCollsion becomes true and isHoleTri false. The theme argument is
        // not read.
        MiddleHoleCollision.onSelectThemeRandom += onSelectThemeRandomHandler = delegate (int theme)
        {

            randomCoinPrefabObj = Instantiate<GameObject>(Resources.Load<GameObject>("Prefabs/randomDropCoinsImage"));
            randomCoinPrefabObj.transform.SetParent(transform, false);

            //随机目标碰撞成功
            isCollsion = true;
            // Both flags are static, so every GameView shares them and they keep their values
            // until other code changes them.
            isHoleTri = false;



        };





        WallsCollision.onSelectThemeFootFrame += onSelectThemeFootFrameHandler = delegate (int theme)
        {


            // This local hides the field of the same name. The handler finds an object by that
            // exact name in the scene, restarts its sprite animation and activates it.
            GameObject footFrameImage = GameObject.Find("FootFrameImage");//场景中脚的贴图帧动画

            // spriAnimaton is shared with Start, so after this handler runs it refers to the found
            // object's component instead of the one Start set.
            spriAnimaton = footFrameImage.GetComponent<SpriteAnimation>();
            spriAnimaton.Play();
            footFrameImage.SetActive(true);


        };



        // The second foot is delayed one second so that Update has already run and assigned
        // randomIndexString1 before it is read.
        StartCoroutine(delayLoadFootObt());


        footFrameImage = Instantiate<GameObject>(Resources.Load<GameObject>("Prefabs/FootFrameImage"));

        footFrameImage.transform.SetParent(transform, false);
        // The overlay's sprite animation starts immediately; the wall event handler may later
        // point spriAnimaton at another component.
        spriAnimaton = footFrameImage.GetComponent<SpriteAnimation>();
        spriAnimaton.Play();








    }

    /// <summary>/// 延迟加载另外脚/// </summary>/// <returns>The foot obt.</returns>
    IEnumerator delayLoadFootObt()
    {
        // Runs once, one second after Start. It instantiates the second foot mirrored with flipX
        // true relative to the first. Its animation index is whatever Update drew in the latest
        // frame and is independent of the first foot's index, so the two may match.
        yield return new WaitForSeconds(1f);

        footPrefabObj1 = Instantiate<GameObject>(Resources.Load<GameObject>("Prefabs/pifu2"));
        footPrefabObjArmature1 = footPrefabObj1.GetComponent<UnityArmatureComponent>();
        footPrefabObjArmature1.armature.animation.Play("foot" + randomIndexString1 + "_motion");
        footPrefabObjArmature1.armature.flipX = true;
        footPrefabObj1.transform.SetParent(transform, false);
    }


    /// <summary>/// 把脚类型数组的内容转换成字符串以便打印输出字符调试/// </summary>/// <returns>The list to string.</returns>/// <param name="list">List.</param>
    private string numListToString(int[] list)
    {
        // Appends each value followed by a space, so {1, 2, 3} becomes "1 2 3 " with a trailing
        // space.
        string valueList = string.Empty;
        foreach (int value in list)
        {
            valueList += value + " ";
        }

        return valueList;
    }




    // Update is called once per frame  
    void Update()
    {
        // Has three parts: press and release handling, movement while held, and a new random foot
        // index. GetMouseButtonDown and GetMouseButtonUp are true only on the single frame of the
        // change, so animation and facing are set once per press, not every frame.
        if (Input.GetMouseButtonDown(0))
        {
            isClick = true;

            // Animation choice on press: running_coin only when isCollsion is true and isHoleTri
            // is false; both other combinations play plain running. Passing -1 leaves the play
            // count to the DragonBones animation data. The same rule repeats for each character
            // below.
            if (characterType == CharacterType.Bee)
            {
                if (isCollsion && isHoleTri)
                {
                    beePrefabObjArmature.animation.Play("running", -1);
                }
                else if (isCollsion && isHoleTri == false)
                {
                    beePrefabObjArmature.animation.Play("running_coin", -1);
                }
                else
                {
                    beePrefabObjArmature.animation.Play("running", -1);
                }
            }

            if (characterType == CharacterType.Dragonfly)
            {
                if (isCollsion && isHoleTri)
                {
                    dragonflyPrefabObjArmature.animation.Play("running", -1);
                }
                else if (isCollsion && isHoleTri == false)
                {
                    dragonflyPrefabObjArmature.animation.Play("running_coin", -1);
                }
                else
                {
                    dragonflyPrefabObjArmature.animation.Play("running", -1);
                }
            }


            if (characterType == CharacterType.Frog)
            {
                if (isCollsion && isHoleTri)
                {
                    frogPrefabObjArmature.animation.Play("running", -1);
                }
                else if (isCollsion && isHoleTri == false)
                {
                    frogPrefabObjArmature.animation.Play("running_coin", -1);
                }
                else
                {
                    frogPrefabObjArmature.animation.Play("running", -1);
                }
            }



            if (characterType == CharacterType.Hedgehog)
            {
                if (isCollsion && isHoleTri)
                {
                    hedgehogPrefabObjArmature.animation.Play("running", -1);
                }
                else if (isCollsion && isHoleTri == false)
                {
                    hedgehogPrefabObjArmature.animation.Play("running_coin", -1);
                }
                else
                {
                    hedgehogPrefabObjArmature.animation.Play("running", -1);
                }
            }

            if (characterType == CharacterType.Rat)
            {
                if (isCollsion && isHoleTri)
                {
                    ratPrefabObjArmature.animation.Play("running", -1);
                }
                else if (isCollsion && isHoleTri == false)
                {
                    ratPrefabObjArmature.animation.Play("running_coin", -1);
                }
                else
                {
                    ratPrefabObjArmature.animation.Play("running", -1);
                }
            }



            if (characterType == CharacterType.Snail)
            {
                if (isCollsion && isHoleTri)
                {
                    snailPrefabObjArmature.animation.Play("running", -1);
                }
                else if (isCollsion && isHoleTri == false)
                {
                    snailPrefabObjArmature.animation.Play("running_coin", -1);
                }
                else
                {
                    snailPrefabObjArmature.animation.Play("running", -1);
                }
            }

            if (characterType == CharacterType.Spider)
            {
                if (isCollsion && isHoleTri)
                {
                    spiderPrefabObjArmature.animation.Play("running", -1);
                }
                else if (isCollsion && isHoleTri == false)
                {
                    spiderPrefabObjArmature.animation.Play("running_coin", -1);
                }
                else
                {
                    spiderPrefabObjArmature.animation.Play("running", -1);
                }

            }


            if (characterType == CharacterType.Caterpillar)
            {
                if (isCollsion && isHoleTri)
                {
                    caterpillarPrefabObjArmature.animation.Play("running", -1);
                }
                else if (isCollsion && isHoleTri == false)
                {
                    caterpillarPrefabObjArmature.animation.Play("running_coin", -1);
                }
                else
                {
                    caterpillarPrefabObjArmature.animation.Play("running", -1);
                }

            }

            if (characterType == CharacterType.Earthworm)
            {
                if (isCollsion && isHoleTri)
                {
                    earthwormPrefabObjArmature.animation.Play("running", -1);
                }
                else if (isCollsion && isHoleTri == false)
                {
                    earthwormPrefabObjArmature.animation.Play("running_coin", -1);
                }
                else
                {
                    earthwormPrefabObjArmature.animation.Play("running", -1);
                }

            }




            //判断虫子朝向
            if (Input.mousePosition.x - Screen.width / 2 > 0)
            {
                // Facing is decided only at press time: a touch right of centre sets flipX true,
                // and left of centre sets it false. Screen.width / 2 is integer division, so on a
                // 1081-pixel-wide screen the centre is 540; a press exactly on it changes neither
                // facing nor movement.
                if (characterType == CharacterType.Bee)
                {
                    beePrefabObjArmature.armature.flipX = true;
                }
                else if (characterType == CharacterType.Dragonfly)
                {
                    dragonflyPrefabObjArmature.armature.flipX = true;
                }
                else if (characterType == CharacterType.Frog)
                {
                    frogPrefabObjArmature.armature.flipX = true;
                }
                else if (characterType == CharacterType.Hedgehog)
                {
                    hedgehogPrefabObjArmature.armature.flipX = true;
                }
                else if (characterType == CharacterType.Rat)
                {
                    ratPrefabObjArmature.armature.flipX = true;
                }
                else if (characterType == CharacterType.Snail)
                {
                    snailPrefabObjArmature.armature.flipX = true;
                }
                else if (characterType == CharacterType.Spider)
                {
                    spiderPrefabObjArmature.armature.flipX = true;
                }
                else if (characterType == CharacterType.Caterpillar)
                {
                    caterpillarPrefabObjArmature.armature.flipX = true;
                }
                else if (characterType == CharacterType.Earthworm)
                {
                    earthwormPrefabObjArmature.armature.flipX = true;
                }
            }
            else if (Input.mousePosition.x - Screen.width / 2 < 0)
            {
                if (characterType == CharacterType.Bee)
                {
                    beePrefabObjArmature.armature.flipX = false;
                }
                else if (characterType == CharacterType.Dragonfly)
                {
                    dragonflyPrefabObjArmature.armature.flipX = false;
                }
                else if (characterType == CharacterType.Frog)
                {
                    frogPrefabObjArmature.armature.flipX = false;
                }
                else if (characterType == CharacterType.Hedgehog)
                {
                    hedgehogPrefabObjArmature.armature.flipX = false;
                }
                else if (characterType == CharacterType.Rat)
                {
                    ratPrefabObjArmature.armature.flipX = false;
                }
                else if (characterType == CharacterType.Snail)
                {
                    snailPrefabObjArmature.armature.flipX = false;
                }
                else if (characterType == CharacterType.Spider)
                {
                    spiderPrefabObjArmature.armature.flipX = false;
                }
                else if (characterType == CharacterType.Caterpillar)
                {
                    caterpillarPrefabObjArmature.armature.flipX = false;
                }
                else if (characterType == CharacterType.Earthworm)
                {
                    earthwormPrefabObjArmature.armature.flipX = false;
                }
            }
        }
        else if (Input.GetMouseButtonUp(0))
        {
            // Release stops movement. The standing pose follows the same flag rule as the press:
            // stand_coin only when isCollsion is true and isHoleTri is false.
            isClick = false;




            if (characterType == CharacterType.Bee)
            {
                if (isCollsion && isHoleTri)
                {
                    beePrefabObjArmature.animation.Play("stand", -1);
                }
                else if (isCollsion && isHoleTri == false)
                {
                    beePrefabObjArmature.animation.Play("stand_coin", -1);
                }
                else
                {
                    beePrefabObjArmature.animation.Play("stand", -1);
                }
            }

            if (characterType == CharacterType.Dragonfly)
            {
                if (isCollsion && isHoleTri)
                {
                    dragonflyPrefabObjArmature.animation.Play("stand", -1);
                }
                else if (isCollsion && isHoleTri == false)
                {
                    dragonflyPrefabObjArmature.animation.Play("stand_coin", -1);
                }
                else
                {
                    dragonflyPrefabObjArmature.animation.Play("stand", -1);
                }
            }


            if (characterType == CharacterType.Frog)
            {
                if (isCollsion && isHoleTri)
                {
                    frogPrefabObjArmature.animation.Play("stand", -1);
                }
                else if (isCollsion && isHoleTri == false)
                {
                    frogPrefabObjArmature.animation.Play("stand_coin", -1);
                }
                else
                {
                    frogPrefabObjArmature.animation.Play("stand", -1);
                }





            }

            if (characterType == CharacterType.Hedgehog)
            {
                if (isCollsion && isHoleTri)
                {
                    hedgehogPrefabObjArmature.animation.Play("stand", -1);
                }
                else if (isCollsion && isHoleTri == false)
                {
                    hedgehogPrefabObjArmature.animation.Play("stand_coin", -1);
                }
                else
                {
                    hedgehogPrefabObjArmature.animation.Play("stand", -1);
                }
            }

            if (characterType == CharacterType.Rat)
            {
                if (isCollsion && isHoleTri)
                {
                    ratPrefabObjArmature.animation.Play("stand", -1);
                }
                else if (isCollsion && isHoleTri == false)
                {
                    ratPrefabObjArmature.animation.Play("stand_coin", -1);
                }
                else
                {
                    ratPrefabObjArmature.animation.Play("stand", -1);
                }
            }

            if (characterType == CharacterType.Snail)
            {
                if (isCollsion && isHoleTri)
                {
                    snailPrefabObjArmature.animation.Play("stand", -1);
                }
                else if (isCollsion && isHoleTri == false)
                {
                    snailPrefabObjArmature.animation.Play("stand_coin", -1);
                }
                else
                {
                    snailPrefabObjArmature.animation.Play("stand", -1);
                }
            }

            if (characterType == CharacterType.Spider)
            {
                if (isCollsion && isHoleTri)
                {
                    spiderPrefabObjArmature.animation.Play("stand", -1);
                }
                else if (isCollsion && isHoleTri == false)
                {
                    spiderPrefabObjArmature.animation.Play("stand_coin", -1);
                }
                else
                {
                    spiderPrefabObjArmature.animation.Play("stand", -1);
                }
            }

            if (characterType == CharacterType.Caterpillar)
            {
                if (isCollsion && isHoleTri)
                {
                    caterpillarPrefabObjArmature.animation.Play("stand", -1);
                }
                else if (isCollsion && isHoleTri == false)
                {
                    caterpillarPrefabObjArmature.animation.Play("stand_coin", -1);
                }
                else
                {
                    caterpillarPrefabObjArmature.animation.Play("stand", -1);
                }
            }

            if (characterType == CharacterType.Earthworm)
            {
                if (isCollsion && isHoleTri)
                {
                    earthwormPrefabObjArmature.animation.Play("stand", -1);
                }
                else if (isCollsion && isHoleTri == false)
                {
                    earthwormPrefabObjArmature.animation.Play("stand_coin", -1);
                }
                else
                {
                    earthwormPrefabObjArmature.animation.Play("stand", -1);
                }
            }
        }



        // The pointer is re-read every frame while held, so dragging across the centre reverses
        // the direction of travel even though facing stays as it was set on the press.
        if (isClick)
        {
            // Translate moves in the object's local space at transSpeed units per second; at 60
            // frames per second that is 6 / 60 = 0.1 units per frame. flipX mirrors only the
            // armature's drawing and does not change the transform's right or left.
            if (Input.mousePosition.x - Screen.width / 2 > 0)
            {
                if (characterType == CharacterType.Bee)
                {
                    beePrefabObj.transform.Translate(Vector3.right * transSpeed * Time.deltaTime);
                }
                else if (characterType == CharacterType.Dragonfly)
                {
                    dragonflyPrefabObj.transform.Translate(Vector3.right * transSpeed * Time.deltaTime);
                }
                else if (characterType == CharacterType.Frog)
                {
                    frogPrefabObj.transform.Translate(Vector3.right * transSpeed * Time.deltaTime);
                }
                else if (characterType == CharacterType.Hedgehog)
                {
                    hedgehogPrefabObj.transform.Translate(Vector3.right * transSpeed * Time.deltaTime);
                }
                else if (characterType == CharacterType.Rat)
                {
                    ratPrefabObj.transform.Translate(Vector3.right * transSpeed * Time.deltaTime);
                }
                else if (characterType == CharacterType.Snail)
                {
                    snailPrefabObj.transform.Translate(Vector3.right * transSpeed * Time.deltaTime);
                }
                else if (characterType == CharacterType.Spider)
                {
                    spiderPrefabObj.transform.Translate(Vector3.right * transSpeed * Time.deltaTime);
                }
                else if (characterType == CharacterType.Caterpillar)
                {
                    caterpillarPrefabObj.transform.Translate(Vector3.right * transSpeed * Time.deltaTime);
                }
                else if (characterType == CharacterType.Earthworm)
                {
                    earthwormPrefabObj.transform.Translate(Vector3.right * transSpeed * Time.deltaTime);
                }

            }
            else if (Input.mousePosition.x - Screen.width / 2 < 0)
            {
                if (characterType == CharacterType.Bee)
                {
                    beePrefabObj.transform.Translate(Vector3.left * transSpeed * Time.deltaTime);
                }
                else if (characterType == CharacterType.Dragonfly)
                {
                    dragonflyPrefabObj.transform.Translate(Vector3.left * transSpeed * Time.deltaTime);
                }
                else if (characterType == CharacterType.Frog)
                {
                    frogPrefabObj.transform.Translate(Vector3.left * transSpeed * Time.deltaTime);
                }
                else if (characterType == CharacterType.Hedgehog)
                {
                    hedgehogPrefabObj.transform.Translate(Vector3.left * transSpeed * Time.deltaTime);
                }
                else if (characterType == CharacterType.Rat)
                {
                    ratPrefabObj.transform.Translate(Vector3.left * transSpeed * Time.deltaTime);
                }
                else if (characterType == CharacterType.Snail)
                {
                    snailPrefabObj.transform.Translate(Vector3.left * transSpeed * Time.deltaTime);
                }
                else if (characterType == CharacterType.Spider)
                {
                    spiderPrefabObj.transform.Translate(Vector3.left * transSpeed * Time.deltaTime);
                }
                else if (characterType == CharacterType.Caterpillar)
                {
                    caterpillarPrefabObj.transform.Translate(Vector3.left * transSpeed * Time.deltaTime);
                }
                else if (characterType == CharacterType.Earthworm)
                {
                    earthwormPrefabObj.transform.Translate(Vector3.left * transSpeed * Time.deltaTime);
                }
            }

        }










        //重复获取脚的样式类型
        int nextFootIndex = UnityEngine.Random.Range(1, numArray.Length + 1);
        // Draws a fresh index from 1 to 8 every frame; only the value present when
        // delayLoadFootObt wakes is ever used.
        randomIndexString1 = nextFootIndex.ToString();






    }



    /// <summary>
    /// Only writes a marker line to the log at error level.
    /// </summary>
    public void roleCollsion()
    {
        Debug.LogError("------------------------------->");
    }
    /// <summary>
    /// Delegates entirely to the base Refresh.
    /// </summary>
    public override void Refresh()
    {

        base.Refresh();
    }



    /// <summary>
    /// Eight foot types; the random picks use only Length.
    /// </summary>
    private int[] numArray = new int[8];
    /// <summary>
    /// count is the number shown on the white button and text is that button's label. OnClick sets
    /// both and setInterval updates them.
    /// </summary>
    private int count;
    private Text text;

    //技能按钮
    GameObject ratSKillPrefabObj;
    /// <summary>
    /// Coloured skill buttons, one field per character. OnClick destroys the pressed one, and
    /// addSkillPrefab recreates the one for characterType.
    /// </summary>
    GameObject beeSkillPrefabObj;
    GameObject snailSkillPrefabObj;
    GameObject dragonflySkillPrefabObj;
    GameObject earthwormSkillPrefabObj;
    GameObject caterpillarSkillPrefabObj;
    GameObject hedgehogSkillPrefabObj;
    GameObject frogSkillPrefabObj;
    GameObject spiderSkillPrefabObj;

    /// <summary>
    /// The white button shown during the countdown. Only the latest instance is held here, and
    /// setInterval destroys it.
    /// </summary>
    GameObject whiteSkillPrefabObj;

    /// <summary>
    /// Starts a skill: removes the pressed coloured button, puts up the white button, reads its
    /// Text child as the starting count, ticks it every second, then runs the character's skill
    /// effect. The log message names the rat, but every character's button routes here. The child
    /// must be named Text and its label must parse as an integer; otherwise int.Parse throws and
    /// neither the countdown nor the skill effect starts.
    /// </summary>
    public void OnClick(GameObject sender)
    {
        Debug.LogError("点击了老鼠技能按钮");

        //销毁有色按键
        Destroy(sender);

        //生成白色按钮
        whiteSkillPrefabObj = Instantiate<GameObject>(Resources.Load<GameObject>("Prefabs/skillWhite"));
        // Parented without keeping its world position, like the other buttons, so it takes the
        // prefab's layout inside this view.
        whiteSkillPrefabObj.transform.SetParent(transform, false);
        Button whiteSkillButton = whiteSkillPrefabObj.GetComponent<Button>();

        //倒计时
        text = whiteSkillButton.transform.Find("Text").GetComponent<Text>();
        Debug.Log(text.text);
        count = int.Parse(text.text);
        repeatCount = 0;
        // The first tick comes one second after the click and then one every second, calling
        // setInterval by name, so that string must match the method name.
        InvokeRepeating("setInterval", 1, 1);


        //处理技能效果
        dealSkillEvents();
    }

    /// <summary>
    /// Counts setInterval ticks since OnClick; the thirtieth tick ends the countdown whatever count holds.
    /// </summary>
    private int repeatCount;


    /// <summary>
    /// One countdown tick: decrements count and shows it. At whichever comes first, the thirtieth
    /// tick or count reaching zero, it stops the repeating call, removes the white button and
    /// restores a coloured one. Example: a label of 10 shows 9, 8 and so on down to 0 and ends on
    /// the tenth tick; a label of 45 is cut off at the thirtieth tick while showing 15.
    /// </summary>
    void setInterval()
    {
        repeatCount++;
        count--;
        text.text = count.ToString();



        //运行30s
        if (repeatCount == 30)
        {
            // CancelInvoke with no arguments cancels every pending Invoke on this component, not
            // only setInterval.
            CancelInvoke();
            //销毁白色按钮
            Destroy(whiteSkillPrefabObj);

            //添加新的技能按钮
            addSkillPrefab();
        }
        else if (count == 0)
        {
            CancelInvoke();
            //销毁白色按钮
            Destroy(whiteSkillPrefabObj);

            //添加新的技能按钮
            addSkillPrefab();
        }

    }

    /// <summary>
    /// Recreates the coloured skill button for characterType with the same prefab and listener
    /// wiring Start uses, so the next click runs OnClick again. The field is overwritten with the
    /// new instance.
    /// </summary>
    void addSkillPrefab()
    {
        if (characterType == CharacterType.Bee)
        {
            beeSkillPrefabObj = Instantiate<GameObject>(Resources.Load<GameObject>("Prefabs/beeSkillButton"));
            beeSkillPrefabObj.transform.SetParent(transform, false);
            Button beeSkillButton = beeSkillPrefabObj.GetComponent<Button>();
            beeSkillButton.onClick.AddListener(() =>
            {
                OnClick(beeSkillPrefabObj);
            });
        }
        else if (characterType == CharacterType.Dragonfly)
        {
            dragonflySkillPrefabObj = Instantiate<GameObject>(Resources.Load<GameObject>("Prefabs/dragonflySkillButton"));
            dragonflySkillPrefabObj.transform.SetParent(transform, false);
            Button dragonflySkillButton = dragonflySkillPrefabObj.GetComponent<Button>();
            dragonflySkillButton.onClick.AddListener(() =>
            {
                OnClick(dragonflySkillPrefabObj);
            });

        }
        else if (characterType == CharacterType.Frog)
        {

            frogSkillPrefabObj = Instantiate<GameObject>(Resources.Load<GameObject>("Prefabs/frogSkillButton"));
            frogSkillPrefabObj.transform.SetParent(transform, false);
            Button frogSkillButton = frogSkillPrefabObj.GetComponent<Button>();
            frogSkillButton.onClick.AddListener(() =>
            {
                OnClick(frogSkillPrefabObj);
            });
        }
        else if (characterType == CharacterType.Hedgehog)
        {
            hedgehogSkillPrefabObj = Instantiate<GameObject>(Resources.Load<GameObject>("Prefabs/hedgehogSkillButton"));
            hedgehogSkillPrefabObj.transform.SetParent(transform, false);
            Button hedgehogSkillButton = hedgehogSkillPrefabObj.GetComponent<Button>();
            hedgehogSkillButton.onClick.AddListener(() =>
            {
                OnClick(hedgehogSkillPrefabObj);
            });

        }
        else if (characterType == CharacterType.Rat)
        {
            ratSKillPrefabObj = Instantiate<GameObject>(Resources.Load<GameObject>("Prefabs/miceSkillButton"));
            ratSKillPrefabObj.transform.SetParent(transform, false);
            Button ratSkillButton = ratSKillPrefabObj.GetComponent<Button>();
            ratSkillButton.onClick.AddListener(() =>
            {
                OnClick(ratSKillPrefabObj);
            });

        }
        else if (characterType == CharacterType.Snail)
        {
            snailSkillPrefabObj = Instantiate<GameObject>(Resources.Load<GameObject>("Prefabs/snailSkillButton"));
            snailSkillPrefabObj.transform.SetParent(transform, false);
            Button snailSkillButton = snailSkillPrefabObj.GetComponent<Button>();
            snailSkillButton.onClick.AddListener(() =>
            {
                OnClick(snailSkillPrefabObj);
            });

        }
        else if (characterType == CharacterType.Spider)
        {
            spiderSkillPrefabObj = Instantiate<GameObject>(Resources.Load<GameObject>("Prefabs/spiderSkillButton"));
            spiderSkillPrefabObj.transform.SetParent(transform, false);
            Button spiderSkillButton = spiderSkillPrefabObj.GetComponent<Button>();
            spiderSkillButton.onClick.AddListener(() =>
            {
                OnClick(spiderSkillPrefabObj);
            });
        }
        else if (characterType == CharacterType.Caterpillar)
        {
            caterpillarSkillPrefabObj = Instantiate<GameObject>(Resources.Load<GameObject>("Prefabs/caterpillarSkillButton"));
            caterpillarSkillPrefabObj.transform.SetParent(transform, false);
            Button caterpillarSkillButton = caterpillarSkillPrefabObj.GetComponent<Button>();
            caterpillarSkillButton.onClick.AddListener(() =>
            {
                OnClick(caterpillarSkillPrefabObj);
            });

        }
        else if (characterType == CharacterType.Earthworm)
        {
            earthwormSkillPrefabObj = Instantiate<GameObject>(Resources.Load<GameObject>("Prefabs/earthwormSkillButton"));
            earthwormSkillPrefabObj.transform.SetParent(transform, false);
            Button earthwormSkillButton = earthwormSkillPrefabObj.GetComponent<Button>();
            earthwormSkillButton.onClick.AddListener(() =>
            {
                OnClick(earthwormSkillPrefabObj);
            });

        }
    }


    /// <summary>
    /// Sideways speed in units per second for movement while the button is held in Update.
    /// </summary>
    private float transSpeed = 6f;



    /// <summary>
    /// Applies the skill effect. Only Frog has one; every other character's branch does nothing, so
    /// for those characters the skill is just the countdown.
    /// </summary>
    void dealSkillEvents()
    {
        if (characterType == CharacterType.Bee)
        {

        }
        else if (characterType == CharacterType.Dragonfly)
        {

        }
        else if (characterType == CharacterType.Frog)
        {
            // The armature is fetched again from the same object before playing jump, which
            // replaces stand or running until Update plays another animation on the next press or
            // release.
            frogPrefabObjArmature = frogPrefabObj.GetComponent<UnityArmatureComponent>();
            frogPrefabObjArmature.armature.animation.Play("jump");

            Debug.LogError("跳进水里");
            Vector2 frogVector2 = frogPrefabObj.transform.position;
            // The target keeps the frog's current world x and sets world y to -340, and
            // distanceToTarget stores the starting gap so StartJump can scale the tilt. Example:
            // from (100, 60) the target is (100, -340) and the gap is 400.
            targetPosition = new Vector2(frogVector2.x, -340);
            distanceToTarget = Vector2.Distance(frogVector2, targetPosition);
            move = true;
            // The coroutine runs on this component, so it stops if this object is disabled or
            // destroyed.
            StartCoroutine(StartJump());
        }
        else if (characterType == CharacterType.Hedgehog)
        {

        }
        else if (characterType == CharacterType.Rat)
        {

        }
        else if (characterType == CharacterType.Snail)
        {

        }
        else if (characterType == CharacterType.Spider)
        {

        }
        else if (characterType == CharacterType.Caterpillar)
        {

        }
        else if (characterType == CharacterType.Earthworm)
        {

        }
    }






    private Vector2 targetPosition;
    /// <summary>
    /// speed is the jump's travel rate in units per second. move keeps StartJump's loop running; each
    /// jump sets it true and it is set false when the frog arrives.
    /// </summary>
    float speed = 6;    // 初速度
    bool move = true;
    private float distanceToTarget;  //目标的距离

    /// <summary>
    /// Each frame it points the frog at the target with LookAt, pitches it about its local x axis
    /// by an angle that shrinks with the remaining distance, then steps it forward. LookAt resets
    /// the rotation every frame, so the tilt never accumulates and the path bends into an arc that
    /// straightens near the target.
    /// </summary>
    IEnumerator StartJump()
    {
        while (move)
        {
            // The Vector2 target converts to a Vector3 with z 0 for LookAt and the distance
            // checks.
            frogPrefabObj.transform.LookAt(targetPosition);
            // The ratio of remaining to starting distance, capped at 1, times 45 degrees. With a
            // 400 gap: at 400 remaining the angle is 45, which the clamp limits to 42; at 200
            // remaining it is 22.5; near arrival it falls toward 0.
            float angle = Mathf.Min(1, Vector3.Distance(frogPrefabObj.transform.position, targetPosition) / distanceToTarget) * 45;
            frogPrefabObj.transform.rotation = frogPrefabObj.transform.rotation * Quaternion.Euler(Mathf.Clamp(-angle, -42, 42), 0, 0);

            float currentDist = Vector3.Distance(frogPrefabObj.transform.position, targetPosition);
            // Within 0.5 units the loop ends after this pass, and the step below still runs once
            // more.
            if (currentDist < 0.5f)
            {
                move = false;
            }
            // The step is capped at the remaining distance, so one frame never moves the frog
            // farther than the gap that is left.
            frogPrefabObj.transform.Translate(Vector3.forward * Mathf.Min(speed * Time.deltaTime, currentDist));
            // Looks up an object named bottomWall and destroys it on every pass of the loop;
            // Destroy takes effect at the end of the frame.
            GameObject bottomWall = GameObject.Find("bottomWall");
            Destroy(bottomWall);
            // Waits one frame between steps, so the motion is spread over frames by
            // Time.deltaTime.
            yield return null;

        }
    }









    /// <summary>
    /// Static flags read by Update to choose plain or coin animations. The MiddleHoleCollision
    /// event sets isCollsion true and isHoleTri false.
    /// </summary>
    public static bool isCollsion;
    public static bool isHoleTri;


    public Text currentScoreText, coinsText, bestScoreText;




}
