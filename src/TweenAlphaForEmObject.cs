using UnityEngine;

// Fades an object that has no UITexture: its alpha is a public value.
public class TweenAlphaForEmObject : TweenAlpha
{
    public float alpha = 1;

    public override float value
    {
        get { return alpha; }
        set { alpha = value; }
    }

    public static new TweenAlphaForEmObject Begin(GameObject go, float duration, float alpha)
    {
        return Begin<TweenAlphaForEmObject>(go, duration, alpha);
    }
}
