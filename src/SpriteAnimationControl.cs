/*
 * Play restarts a timer, and Update adds scaled frame time until the total reaches mClipLength,
 * which ends IsPlaying.
 */
using UnityEngine;

public class SpriteAnimationControl : MonoBehaviour
{
    // The clip's length in seconds of scaled time.
    public float mClipLength;

    bool mIsPlaying;
    float mPlayTime;

    public void Play(string clipName)
    {
        mIsPlaying = true;
        mPlayTime = 0;
    }

    public bool IsPlaying()
    {
        return mIsPlaying;
    }

    void Update()
    {
        if (mIsPlaying)
        {
            mPlayTime += Time.deltaTime;
            // The check comes after the addition, so the update that reaches the length already
            // reports that the clip has stopped.
            mIsPlaying = mPlayTime < mClipLength;
        }
    }
}
