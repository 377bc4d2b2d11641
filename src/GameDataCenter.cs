/*
 * Lazily created singleton that reads a weapon's level and its remaining bullet count from the
 * weapon save record held by Saver.
 */
using UnityEngine;

public class GameDataCenter
{

    private static GameDataCenter mInstance;
    public static GameDataCenter Instance { get { if (mInstance == null) { mInstance = new GameDataCenter(); } return mInstance; } }


    public int GetWeaponLevel(int weaponID)
    {
        return Saver.Instance.GetWeaponSave(weaponID).Level;
    }
    public int GetRemainBullet(int weaponID)
    {
        return Saver.Instance.GetWeaponSave(weaponID).BulletAmount;
    }
}
