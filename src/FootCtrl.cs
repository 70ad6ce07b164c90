/*
 * Spawns four foot armatures from one prefab and replays them with random placement, speed and
 * animation, in rising difficulty steps. Step 1 plays foot 0 after one second, step 2 plays foot 1
 * once foot 0 finishes, and step 3 replays both as they complete. Once 180 seconds of Time.time
 * have passed since mStartTime, step 4 adds feet 2 and 3. Each play passes the chosen animation
 * index to the two foot_BottomTri FootEventCtrl children so their blocker matches, and makes their
 * baffles ignore the coin collider. While GameData.GuideState is set, automatic stepping stops and
 * the guide methods place and freeze feet themselves.
 */
using UnityEngine;
using System.Collections;

public class FootCtrl : MonoBehaviour {

    /// <summary>
    /// Handed to every FootEventCtrl so its baffle collider ignores this circle collider.
    /// </summary>
    public CircleCollider2D mCoinCC2D;

    /// <summary>
    /// An index into this array is also the blocker index in FootEventCtrl, so the 13 entries line
    /// up with its 13 blockers.
    /// </summary>
    private string[] mFootSkinArray = {
        "foot1_motion", "foot2_motion", "foot3_motion", "foot4_motion", "foot5_motion", "foot6_motion", "foot7_motion",
        "foot8_motion", "foot9_motion", "foot10_motion", "foot11_motion", "foot12_motion", "foot13_motion"
    };
    /// <summary>
    /// Even indices stand on the left (negative x) and odd indices on the right, mirrored with
    /// flipX.
    /// </summary>
    private GameObject[] mFootObjArray = new GameObject[4];
    private DragonBones.Armature[] mFootAnimArray = new DragonBones.Armature[4];
    private bool mIsInitFinish = false;
    /// <summary>
    /// Compared against Time.time - mStartTime in seconds.
    /// </summary>
    private const int INTERVAR_TIME = 180;
    private float mStartTime;
    
    private int mStep = 1;
    private const int STEP_1 = 1;
    private const int STEP_2 = 2;
    private const int STEP_3 = 3;
    private const int STEP_4 = 4;

	void Start () {
        Init();
	}

    void Init()
    {
        for(int i = 0; i < mFootObjArray.Length; i++)
        {
            mFootObjArray[i] = Instantiate(PrefabManager.Load("Prefabs/DBChar/newFoot"));
            mFootObjArray[i].SetActive(false);
            // Passing false keeps the prefab's local transform under this parent.
            mFootObjArray[i].transform.SetParent(transform, false);
            mFootAnimArray[i] = mFootObjArray[i].GetComponent<DragonBones.UnityArmatureComponent>().armature;
        }
        mFootAnimArray[1].flipX = true;
        mFootAnimArray[3].flipX = true;
        // With HasReviveAD true the timer starts now. Otherwise the time and step come from
        // GameData.DeathTime and GameData.DeathDifficulty, so the 180-second threshold counts from
        // the stored time.
        if (GameData.HasReviveAD)
        {
            mStartTime = Time.time;
        }
        else
        {
            mStartTime = GameData.DeathTime;
            mStep = GameData.DeathDifficulty;
        }
        mIsInitFinish = true;
    }

    public int GetStep()
    {
        return mStep;
    }

    /// <summary>
    /// Needs Init to have run (from Start). Step 3 starts both feet at once, and step 4 staggers
    /// its second pair through a coroutine.
    /// </summary>
    public void StartMove()
    {
        switch (mStep)
        {
            case STEP_1:
                StartCoroutine(PalyStepOne());                
                break;
            case STEP_2:                
                PalyStepTwo();
                break;
            case STEP_3:                
                PalyFootAnim(0);
                PalyFootAnim(1);
                break;
            case STEP_4:
                StartCoroutine(StartStepFour());     
                break;
        }
    }

    IEnumerator StartStepFour()
    {
        PalyFootAnim(0);
                PalyFootAnim(1);
        // Two independent delays from 0 to 3 seconds; foot 3 starts t1 + t2 after feet 0 and 1.
        // Example: t1 = 1.2 and t2 = 2.5 start foot 2 at 1.2 s and foot 3 at 3.7 s.
        float t1 = Random.Range(0f, 3f);
        float t2 = Random.Range(0f, 3f);
        yield return new WaitForSeconds(t1);
        PalyFootAnim(2);
        yield return new WaitForSeconds(t2);
        PalyFootAnim(3);
    }

    void Update () {
        if (GameData.GuideState) { return; }
        // This transition is checked before the init flag. Example: with mStartTime 10, step 3
        // becomes step 4 once Time.time reaches 190.
        if (Time.time - mStartTime >= INTERVAR_TIME && mStep == STEP_3)
        {
            mStep = STEP_4;
            PalyFootAnim(2);
            PalyFootAnim(3);
        }
        if (!mIsInitFinish) { return; }
        CheckCompleted();
    }

    /// <summary>
    /// Every play uses playTimes 1, so isCompleted marks the end of one pass. Steps 1 and 2 advance
    /// on that signal, and steps 3 and 4 replay each foot that has finished.
    /// </summary>
    void CheckCompleted()
    {
        switch (mStep)
        {
            case STEP_1:
                if (mFootAnimArray[0].animation.isCompleted)
                {
                    mStep = STEP_2;
                    PalyStepTwo();
                }
                break;
            case STEP_2:
                if (mFootAnimArray[1].animation.isCompleted)
                {
                    mStep = STEP_3;
                    PalyStepThree();
                }
                break;
            case STEP_3:
                PalyStepThree();
                break;
            case STEP_4:
                PalyStepFour();
                break;
        }
    }

    IEnumerator PalyStepOne()
    {
        yield return new WaitForSeconds(1);
        PalyFootAnim(0);
    }

    void PalyStepTwo()
    {
        PalyFootAnim(1);
    }

    void PalyStepThree()
    {
        if (mFootAnimArray[0].animation.isCompleted)
        {
            PalyFootAnim(0);
        }
        if (mFootAnimArray[1].animation.isCompleted)
        {
            PalyFootAnim(1);
        }
    }

    void PalyStepFour()
    {
        if (mFootAnimArray[0].animation.isCompleted)
        {
            PalyFootAnim(0);
        }
        if (mFootAnimArray[1].animation.isCompleted)
        {
            PalyFootAnim(1);
        }
        if (mFootAnimArray[2].animation.isCompleted)
        {
            PalyFootAnim(2);
        }
        if (mFootAnimArray[3].animation.isCompleted)
        {
            PalyFootAnim(3);
        }
    }

    void PalyFootAnim(int footIndex)
    {
        int randomX = 0;
        if (footIndex == 0 || footIndex == 2)
        {
            // The integer Random.Range excludes its maximum, so even feet get x from -99 to 0 and
            // odd feet get 0 to 99. Example: 37 puts foot 1 at x = 37.
            randomX = -Random.Range(0, 100);
        }
        else if (footIndex == 1 || footIndex == 3)
        {
            randomX = Random.Range(0, 100);
        }
        mFootObjArray[footIndex].transform.localPosition = new Vector3(randomX, 0, 0);
        // The float Random.Range includes both ends, so the speed falls between 0.8 and 1.2.
        mFootAnimArray[footIndex].animation.timeScale = Random.Range(0.8f, 1.2f);
        int randomIndex = Random.Range(0, mFootSkinArray.Length);
        mFootAnimArray[footIndex].animation.Play(mFootSkinArray[randomIndex], 1);
        mFootObjArray[footIndex].SetActive(true);
        // Both sub-feet receive the same index, which keeps their visible blockers matched to the
        // animation.
        FootEventCtrl foot2EventCtrl = mFootObjArray[footIndex].transform.Find("foot_2/foot_BottomTri").transform.GetComponent<FootEventCtrl>();
        FootEventCtrl foot21EventCtrl = mFootObjArray[footIndex].transform.Find("foot_21/foot_BottomTri").transform.GetComponent<FootEventCtrl>();
        foot2EventCtrl.SetFootSkinIndex(randomIndex);
        foot21EventCtrl.SetFootSkinIndex(randomIndex);
        foot2EventCtrl.SetIgnoreCollision(mCoinCC2D);
        foot21EventCtrl.SetIgnoreCollision(mCoinCC2D);
    }

    /// <summary>
    /// The guide version of a play: foot 1 is centred with animation index 4, and its current
    /// timeScale is left unchanged.
    /// </summary>
    public void StepForGuideThree()
    {
        int randomX = 0;
        int footIndex = 1;
        int randomIndex = 4;
        mFootObjArray[footIndex].transform.localPosition = new Vector3(randomX, 0, 0);
        mFootAnimArray[footIndex].animation.Play(mFootSkinArray[randomIndex], 1);
        mFootObjArray[footIndex].SetActive(true);
        FootEventCtrl foot2EventCtrl = mFootObjArray[footIndex].transform.Find("foot_2/foot_BottomTri").transform.GetComponent<FootEventCtrl>();
        FootEventCtrl foot21EventCtrl = mFootObjArray[footIndex].transform.Find("foot_21/foot_BottomTri").transform.GetComponent<FootEventCtrl>();
        foot2EventCtrl.SetFootSkinIndex(randomIndex);
        foot21EventCtrl.SetFootSkinIndex(randomIndex);
        foot2EventCtrl.SetIgnoreCollision(mCoinCC2D);
        foot21EventCtrl.SetIgnoreCollision(mCoinCC2D);
    }

    public void StopGuideThreeStep()
    {
        int footIndex = 1;
        // A timeScale of 0 freezes the animation in place, and StartGuideThreeStep resumes it at
        // half speed.
        mFootAnimArray[footIndex].animation.timeScale = 0;
    }

    public void StartGuideThreeStep()
    {
        int footIndex = 1;
        mFootAnimArray[footIndex].animation.timeScale = 0.5f;
    }

    public void StepForGuideFour()
    {
        int randomX = 0;
        int footIndex = 0;
        int randomIndex = 5;
        mFootObjArray[footIndex].transform.localPosition = new Vector3(randomX, 0, 0);
        mFootAnimArray[footIndex].animation.Play(mFootSkinArray[randomIndex], 1);
        mFootAnimArray[footIndex].animation.timeScale = 0.8f;
        mFootObjArray[footIndex].SetActive(true);
        FootEventCtrl foot2EventCtrl = mFootObjArray[footIndex].transform.Find("foot_2/foot_BottomTri").transform.GetComponent<FootEventCtrl>();
        FootEventCtrl foot21EventCtrl = mFootObjArray[footIndex].transform.Find("foot_21/foot_BottomTri").transform.GetComponent<FootEventCtrl>();
        foot2EventCtrl.SetFootSkinIndex(randomIndex);
        foot21EventCtrl.SetFootSkinIndex(randomIndex);
        foot2EventCtrl.SetIgnoreCollision(mCoinCC2D);
        foot21EventCtrl.SetIgnoreCollision(mCoinCC2D);
        // Poses foot 0 at 25% of animation 5 and foot 1 at 22% of animation 4, so foot 1 is set
        // here even if StepForGuideThree never ran.
        mFootAnimArray[0].animation.GotoAndStopByProgress(mFootSkinArray[5], 0.25f);
        mFootAnimArray[1].animation.GotoAndStopByProgress(mFootSkinArray[4], 0.22f);
    }

    public void StopGuideFourStep()
    {
        mFootAnimArray[0].animation.timeScale = 0;
        mFootAnimArray[1].animation.timeScale = 0;
    }

    public void StartGuideFourStep()
    {
        // Resumes both feet from the progress points they were posed at, each for one pass, with
        // foot 1 running 1.2 times faster.
        mFootAnimArray[0].animation.GotoAndPlayByProgress(mFootSkinArray[5], 0.25f, 1);
        mFootAnimArray[1].animation.GotoAndPlayByProgress(mFootSkinArray[4], 0.22f, 1);
        mFootAnimArray[0].animation.timeScale = 1;
        mFootAnimArray[1].animation.timeScale = 1.2f;
    }

    /// <summary>
    /// Hides and stops only the two guide feet; feet 2 and 3 are not touched.
    /// </summary>
    public void GuideEnd()
    {
        mFootObjArray[0].SetActive(false);
        mFootObjArray[1].SetActive(false);
        mFootAnimArray[0].animation.Stop();
        mFootAnimArray[1].animation.Stop();
    }
}
