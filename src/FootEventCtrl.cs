/*
 * Tracks whether one foot has dropped and controls its bottom and baffle colliders along with one
 * visible blocker out of thirteen. Start fills the blocker array from the inspector fields and
 * hides every blocker except the current index. SetFootSkinIndex changes the shown blocker.
 * Trigger contacts switch the colliders: a FootLine trigger marks the foot dropped and restores
 * the colliders if they were off, a bottomWall trigger clears the dropped flag, and a role-tagged
 * collider turns the colliders off while the foot is not dropped. CharMoveCtrl reads FootIsDrop
 * when the character lands on the foot.
 */
using UnityEngine;

public class FootEventCtrl : MonoBehaviour {

    public BoxCollider2D mFootBottomBC2D;//下落碰撞体
    public BoxCollider2D mFootBaffleBC2D;//阻挡板碰撞体

    public GameObject mFootPC2D_1;//阻挡板1
    public GameObject mFootPC2D_2;//阻挡板2
    public GameObject mFootPC2D_3;//阻挡板3
    public GameObject mFootPC2D_4;//阻挡板4
    public GameObject mFootPC2D_5;//阻挡板5
    public GameObject mFootPC2D_6;//阻挡板6
    public GameObject mFootPC2D_7;//阻挡板7
    public GameObject mFootPC2D_8;//阻挡板8
    public GameObject mFootPC2D_9;//阻挡板9
    public GameObject mFootPC2D_10;//阻挡板10
    public GameObject mFootPC2D_11;//阻挡板11
    public GameObject mFootPC2D_12;//阻挡板12
    public GameObject mFootPC2D_13;//阻挡板13

    private GameObject[] mFootPC2DArray = new GameObject[13];//阻挡板集合
    /// <summary>
    /// Starts at 1, so blocker 2 is shown until SetFootSkinIndex changes it.
    /// </summary>
    private int mFootPC2DIndex = 1;//阻挡板集合索引
    private bool mIsInit = false;//是否初始化
    private bool mFootIsDrop;
    private bool mCancelPhysics = false;
	
	void Start () {
        mFootPC2DArray[0] = mFootPC2D_1;
        mFootPC2DArray[1] = mFootPC2D_2;
        mFootPC2DArray[2] = mFootPC2D_3;
        mFootPC2DArray[3] = mFootPC2D_4;
        mFootPC2DArray[4] = mFootPC2D_5;
        mFootPC2DArray[5] = mFootPC2D_6;
        mFootPC2DArray[6] = mFootPC2D_7;
        mFootPC2DArray[7] = mFootPC2D_8;
        mFootPC2DArray[8] = mFootPC2D_9;
        mFootPC2DArray[9] = mFootPC2D_10;
        mFootPC2DArray[10] = mFootPC2D_11;
        mFootPC2DArray[11] = mFootPC2D_12;
        mFootPC2DArray[12] = mFootPC2D_13;

        for (int i = 0; i < mFootPC2DArray.Length; i++)
        {
            if (i != mFootPC2DIndex)
            {
                mFootPC2DArray[i].SetActive(false);
            }
        }
        mIsInit = true;
    }
	
	void Update () {
	}

    void OnCollisionEnter2D(Collision2D collision)
    {
    }

    void OnTriggerEnter2D(Collider2D collider)
    {
        // The three checks are independent, so one contact can match more than one.
        if (collider.gameObject.name.Contains("FootLine"))
        {
            mFootIsDrop = true;
            if (mCancelPhysics)
            {
                SetBoxCollider2DState(true);
                mCancelPhysics = false;
            }
        }
        if (collider.gameObject.name.Contains("bottomWall"))
        {
            mFootIsDrop = false;
        }
        // The colliders stay off until the next FootLine contact turns them back on.
        if (collider.tag == "role" && !mFootIsDrop)
        {
            SetBoxCollider2DState(false);
            mCancelPhysics = true;
        }
    }

    private void SetBoxCollider2DState(bool state)
    {
        mFootBottomBC2D.enabled = state;
        mFootBaffleBC2D.enabled = state;
        mFootPC2DArray[mFootPC2DIndex].SetActive(state);
    }

    public void SetFootSkinIndex(int index)
    {
        // Before Start the array is still empty, so only the index is stored and Start later shows
        // that blocker.
        if (!mIsInit)
        {
            mFootPC2DIndex = index; return;
        }
        mFootPC2DArray[mFootPC2DIndex].SetActive(false);
        mFootPC2DIndex = index;
        mFootPC2DArray[mFootPC2DIndex].SetActive(true);
    }

    public void SetIgnoreCollision(CircleCollider2D c2d)
    {
        // Only the baffle ignores the coin; the bottom collider still collides with it.
        Physics2D.IgnoreCollision(mFootBaffleBC2D, c2d);
    }

    public bool FootIsDrop()
    {
        return mFootIsDrop;
    }
}
