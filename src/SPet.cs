/*
 * Per-pet state record holding an ID, unlock flag and level.
 */
using UnityEngine;

public class SPet
{
    public int ID;
    public bool IsUnlocked;
    public int Level;
}
