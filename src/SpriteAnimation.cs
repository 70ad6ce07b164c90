/*
 * Play restarts from frame 0, and Update spends the accumulated deltaTime in steps of mFrameTime.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Frame animation: Play shows the frames one after another on the Image, then stops on the last.
/// </summary>
public class SpriteAnimation : MonoBehaviour
{
    public Sprite[] mFrames = new Sprite[0];
    public float mFrameTime = 0.1f;

    private Image mImage;
    private int mIndex;
    private float mTime;
    private bool mIsPlaying;

    public void Play()
    {
        mImage = GetComponent<Image>();
        mIndex = 0;
        mTime = 0;
        mIsPlaying = mFrames.Length > 0;
        if (mIsPlaying)
        {
            mImage.sprite = mFrames[0];
        }
    }

    void Update()
    {
        if (!mIsPlaying) return;
        mTime += Time.deltaTime;
        // Catches up after long frames: with mFrameTime 0.1, a 0.25 s frame advances two sprites
        // and carries 0.05 over. Stepping past the end stops play with the last sprite still
        // shown.
        while (mTime >= mFrameTime && mIsPlaying)
        {
            mTime -= mFrameTime;
            mIndex++;
            if (mIndex >= mFrames.Length)
            {
                mIsPlaying = false;
            }
            else
            {
                mImage.sprite = mFrames[mIndex];
            }
        }
    }
}
