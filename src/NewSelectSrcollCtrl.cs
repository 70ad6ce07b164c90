/*
 * Runs a horizontal theme picker that snaps to nine fixed pages. On Start, and again whenever a
 * theme unlock is broadcast, it instantiates one character prefab per theme and places them into
 * the nine item slots, unlocked themes first and locked ones after, recording each slot's theme.
 * Dragging moves the ScrollRect up to a limit just past the last unlocked slot and keeps the name
 * and score texts on the nearest slot. Releasing or tapping picks a target page that Update eases
 * toward. Every frame the two slots around the current position are scaled by their distance to
 * it, and a confirmed choice is written to GameData.SelectThemeIndex and broadcast through
 * DelegateCenter.onSelectTheme.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// 테마 선택 스크롤 뷰
/// </summary>
public class NewSelectSrcollCtrl : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    public Text mNameText;
    public Text mScoreText;
    public GameObject mStartBtnObj;
    public GameObject mLockBtnObj;

    /// <summary>
    /// The nine slot objects, set in the inspector; InitItemState copies them into mSelectObjArray
    /// in this order, so slot i sits at page i.
    /// </summary>
    public GameObject mItemObj1;
    public GameObject mItemObj2;
    public GameObject mItemObj3;
    public GameObject mItemObj4;
    public GameObject mItemObj5;
    public GameObject mItemObj6;
    public GameObject mItemObj7;
    public GameObject mItemObj8;
    public GameObject mItemObj9;


    private ScrollRect mScrollRect;

    /// <summary>
    /// Slot index to slot object; each slot's SrcollItemData.CharTheme holds the theme of the
    /// character parented under it, which can differ from the slot index once locked themes are
    /// moved to the end.
    /// </summary>
    private GameObject[] mSelectObjArray = new GameObject[9];
    /// <summary>
    /// Character instances in slot order: mCharObjList[i] is the child of mSelectObjArray[i], and
    /// SetItemScaleSize scales them by that shared index.
    /// </summary>
    private List<GameObject> mCharObjList = new List<GameObject>();

    /// <summary>
    /// Display names indexed by theme number, not by slot, and read by UpdateSelectForTheme.
    /// </summary>
    private string[] mNameArray = new string[]
    {
        "Carl the Mouse",
        "Lee the Bee",
        "Fred the Frog",
        "Clyde the Dragonfly",
        "Miller the Caterpillar",
        "Sherman the Worm",
        "Spock the Hedgehog",
        "Mayo the Snail",
        "Leddie the Spidie"
    };
    /// <summary>
    /// Normalized horizontal scroll position of each slot, evenly spaced 0.125 apart, so slot i
    /// sits at i * 0.125.
    /// </summary>
    private float[] mPageArray = new float[] { 0f, 0.125f, 0.25f, 0.375f, 0.5f, 0.625f, 0.75f, 0.875f, 1f };
    /// <summary>
    /// Highest normalized position a drag may reach: just past the last unlocked slot, or 10 when
    /// everything is unlocked, which lies outside 0..1 and so is never hit.
    /// </summary>
    private float mLockHorizontalPos;
    /// <summary>
    /// Page position that Update lerps toward while no drag is active.
    /// </summary>
    private float mTargatHorizontalPos;

    /// <summary>
    /// True from OnBeginDrag to OnEndDrag; while set, Update stops easing so it does not fight the
    /// user's finger.
    /// </summary>
    private bool mIsDraging;

    /// <summary>
    /// Kept so PlayLockBtnAnim can tell whether a shake is still running.
    /// </summary>
    private Sequence mLockBtnSequence;

    private void Start()
    {
        // Slots must be filled by InitItemState before FindHorizontalPos can find the saved
        // theme's slot, so this order matters.
        mScrollRect = GetComponent<ScrollRect>();
        InitItemState();
        UpdateSelectForTheme(GameData.SelectThemeIndex);
        // Example: if the saved theme landed in slot 3, the target becomes 0.375 and Update
        // scrolls there.
        mTargatHorizontalPos = mPageArray[FindHorizontalPos(GameData.SelectThemeIndex)];

        // Unsubscribed again in OnDestroy.
        DelegateCenter.onUnLockTheme += OnUnLockTheme;
    }

    /// <summary>
    /// 테마 잠금 해제 이벤트
    /// </summary>
    /// <param name="theme"></param>
    private void OnUnLockTheme(int theme)
    {
        // Removes the character previously parented under each slot before InitItemState
        // instantiates a fresh set; this relies on that character being each slot's first child.
        for (int i = 0; i < mSelectObjArray.Length; i++)
        {
            Destroy(mSelectObjArray[i].transform.GetChild(0).gameObject);
        }
        InitItemState();
        UpdateSelectForTheme(GameData.SelectThemeIndex);
        mTargatHorizontalPos = mPageArray[FindHorizontalPos(GameData.SelectThemeIndex)];

        // Broadcasts the theme carried by the unlock event, while the texts and scroll target
        // follow GameData.SelectThemeIndex.
        if (DelegateCenter.onSelectTheme != null) DelegateCenter.onSelectTheme(theme);
    }

    /// <summary>
    /// 아이템 버튼 초기화
    /// </summary>
    private void InitItemState()
    {
        mSelectObjArray[0] = mItemObj1;
        mSelectObjArray[1] = mItemObj2;
        mSelectObjArray[2] = mItemObj3;
        mSelectObjArray[3] = mItemObj4;
        mSelectObjArray[4] = mItemObj5;
        mSelectObjArray[5] = mItemObj6;
        mSelectObjArray[6] = mItemObj7;
        mSelectObjArray[7] = mItemObj8;
        mSelectObjArray[8] = mItemObj9;

        // Instances are sorted into these two lists, then concatenated so that unlocked characters
        // fill the leftmost slots.
        List<GameObject> unlockCharArray = new List<GameObject>();
        List<GameObject> lockCharArray = new List<GameObject>();


        for (int i = 0; i < mSelectObjArray.Length; i++)
        {
            // Prefab path is indexed by theme i, so object i belongs to theme i before the
            // reordering.
            GameObject obj = Instantiate(PrefabManager.Load(GameConst.SrcollItemPathArray[i]));
            bool isUnlock = GameData.IsThemeUnLock(i);
            if (isUnlock)
            {
                unlockCharArray.Add(obj);
            }
            else
            {
                lockCharArray.Add(obj);
            }
        }

        // Cleared so that a rebuild from OnUnLockTheme does not append to the old instances; theme
        // order is kept within each group.
        mCharObjList.Clear();
        mCharObjList.AddRange(unlockCharArray);
        mCharObjList.AddRange(lockCharArray);

        for (int i = 0; i < mCharObjList.Count; i++)
        {
            mCharObjList[i].transform.SetParent(mSelectObjArray[i].transform, false);
            mSelectObjArray[i].GetComponent<SrcollItemData>().CharTheme = mCharObjList[i].GetComponent<CharObjData>().CharTheme;
            // Slots at or after unlockCharArray.Count hold locked characters and loop the "not"
            // animation; for example, with 4 unlocked, slots 4 to 8 play it.
            if (i > unlockCharArray.Count - 1) mCharObjList[i].GetComponent<DragonBones.UnityArmatureComponent>().animation.Play("not", -1);
        }

        // When every character is unlocked, the lock button is hidden and the drag limit is pushed
        // out of reach.
        if (unlockCharArray.Count >= GameData.CharacterMaxNum)
        {
            mLockHorizontalPos = 10;
            mLockBtnObj.SetActive(false);
        }
        else
        {
            // Example: with 3 unlocked, the last unlocked slot is 2 at 0.25, so drags stop at
            // 0.30.
            mLockHorizontalPos = mPageArray[unlockCharArray.Count - 1] + 0.05f;
        }
    }

    /// <summary>
    /// 테마 스크롤 위치 구하기
    /// </summary>
    /// <param name="selectThemeIndex"></param>
    /// <returns></returns>
    private int FindHorizontalPos(int selectThemeIndex)
    {
        // Slot 0 is returned when no slot holds the theme.
        int result = 0;

        for (int i = 0; i < mSelectObjArray.Length; i++)
        {
            if (mSelectObjArray[i].GetComponent<SrcollItemData>().CharTheme == selectThemeIndex)
            {
                result = i;
                break;
            }
        }

        return result;
    }

    /// <summary>
    /// 테마 정보 갱신
    /// </summary>
    /// <param name="theme"></param>
    private void UpdateSelectForTheme(int theme)
    {
        mNameText.text = mNameArray[theme];
        mScoreText.text = "Best score : " + GameData.GetThemeBestScore(theme);
    }

    private void Update()
    {
        // A lerp factor of deltaTime * 10 closes about a tenth of the remaining gap per frame at
        // 100 fps, giving an ease-out snap that keeps approaching the target.
        if (!mIsDraging)
        {
            //드래그 상태가 아니라면
            mScrollRect.horizontalNormalizedPosition = Mathf.Lerp(mScrollRect.horizontalNormalizedPosition, mTargatHorizontalPos, Time.deltaTime * 10);
        }

        //아이템 변경
        UpdateItemScale();
    }

    #region Events
    /// <summary>
    /// 드래그 시작
    /// </summary>
    /// <param name="eventData"></param>
    public void OnBeginDrag(PointerEventData eventData)
    {
        mIsDraging = true;
    }

    /// <summary>
    /// 드래그 중
    /// </summary>
    /// <param name="eventData"></param>
    public void OnDrag(PointerEventData eventData)
    {
        float xPos = mScrollRect.horizontalNormalizedPosition;
        // Past the limit, the position is pinned there and the lock button shakes, so locked slots
        // cannot be dragged into view.
        if (xPos > mLockHorizontalPos)
        {
            mScrollRect.horizontalNormalizedPosition = mLockHorizontalPos;

            PlayLockBtnAnim();
        }
        else
        {
            // Within range, the texts follow the slot nearest the current position without
            // touching the saved selection.
            int index = GetPosIndex();
            int posTheme = mSelectObjArray[index].GetComponent<SrcollItemData>().CharTheme;
            UpdateSelectForTheme(posTheme);
        }
    }

    /// <summary>
    /// 드래그 끝
    /// </summary>
    /// <param name="eventData"></param>
    public void OnEndDrag(PointerEventData eventData)
    {
        // The nearest slot becomes the new target page, then mIsDraging is cleared so Update eases
        // onto it; the choice is saved and broadcast.
        int pos = GetPosIndex();

        mIsDraging = false;
        int posTheme = mSelectObjArray[pos].GetComponent<SrcollItemData>().CharTheme;
        UpdateSelectForTheme(posTheme);
        mTargatHorizontalPos = mPageArray[FindHorizontalPos(posTheme)];

        GameData.SelectThemeIndex = posTheme;

        if (DelegateCenter.onSelectTheme != null) DelegateCenter.onSelectTheme(posTheme);
    }

    /// <summary>
    /// 아이템 위치
    /// </summary>
    /// <returns></returns>
    private int GetPosIndex()
    {
        // Linear search for the page nearest the current position; a tie keeps the lower index,
        // because only a strictly smaller distance replaces it. Example: 0.30 is 0.05 from 0.25
        // and 0.075 from 0.375, so the result is slot 2.
        float posX = mScrollRect.horizontalNormalizedPosition;
        int result = 0;

        float comparisonPos = Mathf.Abs(mPageArray[result] - posX);

        for (int i = 1; i < mPageArray.Length; i++)
        {
            float pos = Mathf.Abs(mPageArray[i] - posX);
            if (pos < comparisonPos)
            {
                result = i;
                comparisonPos = pos;
            }
        }

        return result;
    }

    /// <summary>
    /// 스킨 선택
    /// </summary>
    /// <param name="itemNum"></param>
    public void ItemSelect(int itemNum)
    {
        // itemNum is a slot index and is turned into its theme first; taps on locked themes do
        // nothing.
        int theme = mSelectObjArray[itemNum].GetComponent<SrcollItemData>().CharTheme;
        bool isUnlock = GameData.IsThemeUnLock(theme);

        if (isUnlock)
        {
            UpdateSelectForTheme(theme);
            mTargatHorizontalPos = mPageArray[FindHorizontalPos(theme)];

            GameData.SelectThemeIndex = theme;

            if (DelegateCenter.onSelectTheme != null) DelegateCenter.onSelectTheme(theme);
        }
    }

    /// <summary>
    /// 아이템 스케일 변화
    /// </summary>
    private void UpdateItemScale()
    {
        // Finds the pair of neighbouring pages the position lies between, shrinks the left slot
        // and grows the right one by the fraction travelled; positions before 0 or from 1 on scale
        // only the end slot.
        float xPos = mScrollRect.horizontalNormalizedPosition;

        if (xPos < mPageArray[0])
        {
            // Left overscroll: the factor falls from 1 at position 0 to 0 at -0.0625 (half a
            // page); e.g. -0.03125 gives 0.5, then SetItemScaleSize clamps the result.
            float posRatio = mPageArray[0] - xPos;
            float rendererScale = (1 - posRatio / (mPageArray[1] / 2));

            SetItemScaleSize(0, rendererScale, false);
        }
        else if (mPageArray[0] <= xPos && xPos < mPageArray[1])
        {
            // Example: xPos 0.05 gives ratio 0.4, so slot 0 gets 60% of its maximum size and slot
            // 1 gets 40%, each raised to at least 60.
            float posRatio = GetItemRatio(0, xPos);

            SetItemScaleSize(0, posRatio, true);
            SetItemScaleSize(1, posRatio, false);
        }
        else if (mPageArray[1] <= xPos && xPos < mPageArray[2])
        {
            float posRatio = GetItemRatio(1, xPos);

            SetItemScaleSize(1, posRatio, true);
            SetItemScaleSize(2, posRatio, false);
        }
        else if (mPageArray[2] <= xPos && xPos < mPageArray[3])
        {
            float posRatio = GetItemRatio(2, xPos);

            SetItemScaleSize(2, posRatio, true);
            SetItemScaleSize(3, posRatio, false);
        }
        else if (mPageArray[3] <= xPos && xPos < mPageArray[4])
        {
            float posRatio = GetItemRatio(3, xPos);

            SetItemScaleSize(3, posRatio, true);
            SetItemScaleSize(4, posRatio, false);
        }
        else if (mPageArray[4] <= xPos && xPos < mPageArray[5])
        {
            float posRatio = GetItemRatio(4, xPos);

            SetItemScaleSize(4, posRatio, true);
            SetItemScaleSize(5, posRatio, false);
        }
        else if (mPageArray[5] <= xPos && xPos < mPageArray[6])
        {
            float posRatio = GetItemRatio(5, xPos);
            SetItemScaleSize(5, posRatio, true);
            SetItemScaleSize(6, posRatio, false);
        }
        else if (mPageArray[6] <= xPos && xPos < mPageArray[7])
        {
            float posRatio = GetItemRatio(6, xPos);

            SetItemScaleSize(6, posRatio, true);
            SetItemScaleSize(7, posRatio, false);
        }
        else if (mPageArray[7] <= xPos && xPos < mPageArray[8])
        {
            float posRatio = GetItemRatio(7, xPos);

            SetItemScaleSize(7, posRatio, true);
            SetItemScaleSize(8, posRatio, false);
        }
        else
        {
            // From 1 on: (xPos - 1) / 0.125 is passed as a front ratio, so slot 8 is full size at
            // exactly 1 and shrinks with overscroll.
            float posRatio = xPos - mPageArray[8];
            float rendererScale = posRatio / (mPageArray[8] - mPageArray[7]);

            SetItemScaleSize(8, rendererScale, true);
        }
    }

    /// <summary>
    /// 아이템 비율 구하기
    /// </summary>
    /// <param name="index"></param>
    /// <param name="posX"></param>
    /// <returns></returns>
    private float GetItemRatio(int index, float posX)
    {
        // Fraction of the way from page index to page index + 1, 0 at the first and approaching 1
        // at the next.
        float offsetPos = posX - mPageArray[index];
        float ratio = offsetPos / (mPageArray[index + 1] - mPageArray[index]);
        return ratio;
    }

    /// <summary>
    /// 아이템 크기 조절
    /// </summary>
    /// <param name="index"></param>
    /// <param name="ratio"></param>
    /// <param name="isFront"></param>
    private void SetItemScaleSize(int index, float ratio, bool isFront)
    {
        float scale;
        // The maximum size comes from GameData.MaxSizeArray by the slot's theme, not by its slot
        // index.
        int charTheme = mSelectObjArray[index].GetComponent<SrcollItemData>().CharTheme;
        float maxSize = GameData.MaxSizeArray[charTheme];
        if (isFront)
        {
            // The front (left) item shrinks as the ratio grows, while the next item grows by the
            // same ratio.
            scale = maxSize * (1f - ratio);
        }
        else
        {
            scale = maxSize * ratio;
        }

        // The result is clamped to the range from 60 up to that theme's maximum; z scale is set to
        // 0.
        if (scale < 60)
        {
            scale = 60;
        }
        else if (scale > maxSize)
        {
            scale = maxSize;
        }

        mCharObjList[index].transform.localScale = new Vector3(scale, scale, 0f);
    }
    #endregion

    private void OnDestroy()
    {
        // Matches the subscription made in Start.
        DelegateCenter.onUnLockTheme -= OnUnLockTheme;
    }

    /// <summary>
    /// 테마 버튼 흔들기 연출
    /// </summary>
    public void PlayLockBtnAnim()
    {
        // Continued dragging past the limit calls this every drag event, so a new shake is skipped
        // while one is playing.
        if (mLockBtnSequence != null && mLockBtnSequence.IsPlaying())
            return;

        // The shake lasts 0.55 s in total: a scale pulse 1.2, 0.9, 1, then a z rotation to -30, 20
        // and back to 0 degrees.
        mLockBtnSequence = DOTween.Sequence()
            .Append(mLockBtnObj.transform.DOScale(Vector3.one * 1.2f, 0.1f))
            .Append(mLockBtnObj.transform.DOScale(Vector3.one * 0.9f, 0.1f))
            .Append(mLockBtnObj.transform.DOScale(Vector3.one * 1f, 0.05f))
            .Append(mLockBtnObj.transform.DORotate(new Vector3(0, 0, -30), 0.1f))
            .Append(mLockBtnObj.transform.DORotate(new Vector3(0, 0, 20), 0.1f))
            .Append(mLockBtnObj.transform.DORotate(new Vector3(0, 0, 0), 0.1f));
    }
}
