// Stand-in for NGUI, the UI library of the Unity asset store: only the widgets and the tween the game's scripts use.
using UnityEngine;

public class UITexture : MonoBehaviour
{
    public float alpha = 1;
}

public class UILabel : MonoBehaviour
{
    public string text;
}

// Tweens the alpha of the UITexture on its object over a duration of scaled time.
public class TweenAlpha : MonoBehaviour
{
    float mFrom, mTo, mDuration, mTime;

    public virtual float value
    {
        get { return gameObject.GetComponent<UITexture>().alpha; }
        set { gameObject.GetComponent<UITexture>().alpha = value; }
    }

    public static TweenAlpha Begin(GameObject go, float duration, float alpha) { return Begin<TweenAlpha>(go, duration, alpha); }

    protected static T Begin<T>(GameObject go, float duration, float alpha) where T : TweenAlpha, new()
    {
        T tween = go.GetComponent<T>();
        if (tween == null) { tween = go.AddComponent<T>(); }
        tween.mFrom = tween.value;
        tween.mTo = alpha;
        tween.mDuration = duration;
        tween.mTime = 0;
        return tween;
    }

    void Update()
    {
        if (mTime < mDuration)
        {
            mTime = System.Math.Min(mTime + Time.deltaTime, mDuration);
            value = mFrom + (mTo - mFrom) * mTime / mDuration;
        }
    }
}
