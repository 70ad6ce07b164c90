/*
 * Implements a pause button by hit-testing raw mouse or touch input against a screen-space
 * rectangle computed once in Start. Input is only checked while the main canvas's current view is
 * a PopupView. A press inside the rectangle fires the down event and fades the image to 0.7, and
 * the next release anywhere fires the up event and restores full opacity.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class PauseBtnCtrl : MonoBehaviour
{
    public delegate void BDEventDelegate();
    public delegate void BUEventDelegate();

    public event BDEventDelegate OnButtonDownEvent;
    public event BUEventDelegate OnButtonUpEvent;

    private float mSBtnLpos;
    private float mSBtnRpos;
    private float mSBtnUpos;
    private float mSBtnDpos;
    private bool mIsClick;

    private Image mImage;

    private void Start()
    {
        // Rectangle from the button's screen position plus or minus half its sizeDelta, scaled by
        // the canvas scaleFactor.
        Vector3 pos = Camera.main.WorldToScreenPoint(transform.position);
        float width = GetComponent<RectTransform>().sizeDelta.x / 2 * MainCanvas.Main.Canvas.scaleFactor;
        float height = GetComponent<RectTransform>().sizeDelta.y / 2 * MainCanvas.Main.Canvas.scaleFactor;

        mSBtnLpos = pos.x - width;
        mSBtnRpos = pos.x + width;
        mSBtnUpos = pos.y + height;
        mSBtnDpos = pos.y - height;

        mImage = transform.GetComponent<Image>();
    }

    private void Update()
    {
        if (!(MainCanvas.Main.CurrentView is PopupView)) return;

        if (Input.GetMouseButtonDown(0))
        {
            // mIsClick ensures one down event per press and makes the next release fire the up
            // event.
            if (IsClockPauseBtn(Input.mousePosition) && !mIsClick)
            {
                mIsClick = true;
                if (OnButtonDownEvent != null) OnButtonDownEvent();

                OnDown();
            }
        }
        else if (Input.GetMouseButtonUp(0))
        {
            if (mIsClick)
            {
                mIsClick = false;
                if (OnButtonUpEvent != null) OnButtonUpEvent();
                OnUp();
            }
        }
    }

    private void OnDown()
    {
        mImage.DOFade(0.7f, 0.2f);
    }

    private void OnUp()
    {
        mImage.DOFade(1f, 0.2f);
    }

    public bool IsClockPauseBtn(Vector3 mousePosition)
    {
        // Strict comparisons, so a point exactly on an edge counts as outside.
        if (mousePosition.x < mSBtnRpos && mousePosition.x > mSBtnLpos && mousePosition.y > mSBtnDpos && mousePosition.y < mSBtnUpos)
        {
            return true;
        }

        return false;
    }

    public void SetEvent(BDEventDelegate buttonDownEvent, BUEventDelegate buttonUpEvent)
    {
        // Plain assignment replaces any handlers already attached rather than adding to them.
        OnButtonDownEvent = buttonDownEvent;
        OnButtonUpEvent = buttonUpEvent;
    }
}
