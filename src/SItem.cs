/*
 * Per-item state record holding an ID, unlock flag, amount and level.
 */
using UnityEngine;

public class SItem
{
    public int ID;
    public bool IsUnlocked;
    public int Amount;
    public int Level;
}
