using UnityEngine;

// Rows of the game's tables: each public field is filled from the column of its name.
public class CWeapon
{
    public int mID;
    public int mLevel;
}

public class CItem
{
    public int mID;
    public int mLevel;
}

public class CSkin
{
    public int mID;
    public int mLevel;
}

public class CPet
{
    public int mID;
    public int mLevel;
}

public class CEnemy
{
    public int mID;
}

public class CEnemyBullet
{
    public int mID;
}

public class CEnemyAnimation
{
    public int mID;
}

public class CWeaponAnimation
{
    public int mID;
    public int mBulletAni;
    public int mEffectStart;
    public int mWeaponHeight;
    public Vector2[] mEffectStartP = new Vector2[3];
    public float[] mEffectStartAngle = new float[3];
    public int mEffectEnd;
}
