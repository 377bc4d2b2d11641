/*
 * Per-weapon state record: ID, unlock flag, bullets, level and magazine level.
 */
using UnityEngine;



public class SWeapon
{
    public int ID;
    public bool IsUnlocked;
    public int BulletAmount;
    public int Level;
    public int MagazineLevel;
}
