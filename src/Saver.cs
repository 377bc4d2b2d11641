/*
 * Keeps the player's progress in PlayerPrefs under string keys, through one lazily created
 * instance: passed tutorials are flags set to 1, and weapon and item saves are JSON strings read
 * back into objects, with defaults when nothing is stored.
 */
using UnityEngine;
using System.Text.Json;

// The save, kept in PlayerPrefs.
public class Saver
{
    private static Saver mInstance;
    public static Saver Instance { get { if (mInstance == null) { mInstance = new Saver(); } return mInstance; } }

    public int UnlockedStageAmount
    {
        // A new player starts with one unlocked stage.
        get { return PlayerPrefs.GetInt("UnlockedStageAmount", 1); }
    }

    public bool HasPassedTutorial(string tutorialName)
    {
        // Any stored value other than 1 counts as not passed.
        return PlayerPrefs.GetInt("Passed_" + tutorialName, 0) == 1;
    }

    public void AddNewTutorial(string tutorialName)
    {
        PlayerPrefs.SetInt("Passed_" + tutorialName, 1);
        // Writes at once, rather than only when the player quits.
        PlayerPrefs.Save();
    }

    public SWeapon GetWeaponSave(int weaponID)
    {
        SWeapon save = Load<SWeapon>("Weapon_" + weaponID);
        // With nothing saved yet, a weapon starts at level 1 with a BulletAmount of -1.
        if (save == null)
        {
            save = new SWeapon();
            save.ID = weaponID;
            save.Level = 1;
            save.BulletAmount = -1;
        }
        return save;
    }

    public SItem GetItemSave(int itemID)
    {
        SItem save = Load<SItem>("Item_" + itemID);
        if (save == null)
        {
            save = new SItem();
            save.ID = itemID;
        }
        return save;
    }

    // 0 or less when the item is not equipped.
    public int GetSelectedItemPos(int itemID)
    {
        return PlayerPrefs.GetInt("SelectedItemPos_" + itemID, 0);
    }

    static T Load<T>(string key) where T : class
    {
        string json = PlayerPrefs.GetString(key);
        // With no default given, GetString returns an empty string for a missing key, so an
        // unsaved key yields null.
        if (json == string.Empty)
        {
            return null;
        }
        // IncludeFields lets public fields, not only properties, be filled from the JSON.
        return JsonSerializer.Deserialize<T>(json, new JsonSerializerOptions { IncludeFields = true });
    }
}
