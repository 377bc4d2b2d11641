/*
 * Per-skin state record holding an ID, unlock flag and level.
 */
using UnityEngine;


public class SSkin
{
    public int ID;
    public bool IsUnlocked;
    public int Level;
}
