/*
 * Turns gameplay, purchase and equipment milestones into analytics events and forwards each one to
 * GlobalModule, which posts it. PlayerPrefs holds the generated device ID and per-device integer
 * flags. The flags make the first-time events (first play, first loss of each level, first
 * payment, first equip of each item) fire only once until the prefs are cleared. LoseLevel records
 * which frontier level was lost, and PlayLevel reads that record to tell a replay after a loss
 * from a replay of a level already passed. Several events use Saver.Instance.UnlockedStageAmount
 * as the frontier level.
 */
using UnityEngine;

public class GameEventManager
{
    /// <summary>
    /// Indexed by GameMainManager.GetIDType: type 1 with id 102 gives "Weapon_102". Indices 0, 5
    /// and 6 give the bare id. Any index outside 0 to 6 throws.
    /// </summary>
    static string[] ItemName = new string[] { "", "Weapon_", "Item_", "Skin_", "Pet_", "", "" };
    public static string GetChannel()
    {
        return AndroidBuyManager.Instance.GetChannel();
    }

    public static string GetGUID()
    {
        // A missing key reads as an empty string, so the first call creates a 32-character hex
        // GUID with the dashes removed and stores it. Later calls return that same ID.
        if (PlayerPrefs.GetString("UDID") == null || PlayerPrefs.GetString("UDID") == string.Empty)
        {
            string guid = System.Guid.NewGuid().ToString().Replace("-", "");
            PlayerPrefs.SetString("UDID", guid);
        }

        return PlayerPrefs.GetString("UDID");
    }

    public static void SendLogin(string usrID)
    {
        GlobalModule.Instance.SendLogin(usrID);
    }

    public static void Init()
    {
        SendLogin(GetGUID());
    }

    public static void UMengEvent(EGameEvent evnt, string label)
    {
        GlobalModule.Instance.UMengEvent(evnt, label);
    }
    public static void UMengEvent(EGameEvent evnt, string label, string args)
    {
        GlobalModule.Instance.UMengEvent(evnt, label, args);
    }

    public static void PlayLevel(int levelID)
    {
        // CheckSave returns true while the key is missing or 0, so Level_FPlay is sent once,
        // labelled with the channel.
        if (CheckSave(EGameEvent.Level_FPlay.ToString(), 0))
        {
            UMengEvent(EGameEvent.Level_FPlay, GetChannel());

            Save(EGameEvent.Level_FPlay.ToString(), 1);
        }

        // With 5 stages unlocked, playing level 5 after losing level 5 sends Level_LoseReplay
        // "Level_5", and playing level 3 sends Level_WinReplay "Level_3". Playing the frontier
        // level without a recorded loss sends no replay event.
        if (levelID == Saver.Instance.UnlockedStageAmount)
        {
            int lastLevel = PlayerPrefs.GetInt("LastLoseLevel", 0);
            if (lastLevel == levelID)
            {
                UMengEvent(EGameEvent.Level_LoseReplay, "Level_" + levelID);
            }
        }
        else
        {
            UMengEvent(EGameEvent.Level_WinReplay, "Level_" + levelID);
        }
    }

    public static void LoseLevel(int levelID)
    {
        // The flag is kept per level (for example "LoseLevel_4"), so Level_FLose fires once for
        // each level.
        if (CheckSave("LoseLevel_" + levelID.ToString(), 0))
        {
            Save("LoseLevel_" + levelID.ToString(), 1);

            UMengEvent(EGameEvent.Level_FLose, "Level_" + levelID);
        }

        // Only a loss on the frontier level is recorded, and PlayLevel compares against that
        // record.
        if (levelID == Saver.Instance.UnlockedStageAmount)
        {
            PlayerPrefs.SetInt("LastLoseLevel", levelID);
            PlayerPrefs.Save();
        }
    }

    public static void WinLevel(int levelID)
    {
        // Only a win on the frontier level is reported. Replays of earlier levels send nothing
        // here.
        if (levelID == Saver.Instance.UnlockedStageAmount)
        {
            UMengEvent(EGameEvent.Level_FWin, "Level_" + levelID);
        }
    }

    /// <summary>
    /// Builds the event label from the type name and ID, for example Weapon with 102 gives
    /// "Weapon_102".
    /// </summary>
    static string GetPropName(EPropType type, int propID)
    {
        return type.ToString() + "_" + propID;
    }
    static string GetPropName(EPropType type, EPropID propID)
    {
        return type.ToString() + "_" + propID.ToString();
    }
    static string GetPropName(EPayType type)
    {
        return type.ToString();
    }

    public static void BuyProp(EPropType type, int propID, EPriceType priceType, double price)
    {
        string propName = GetPropName(type, propID);
        EventBuyProp(type, propName);
    }

    public static void BuyProp(EPropType type, EPropID propID, EPriceType priceType, double price)
    {
        string propName = GetPropName(type, propID);
        EventBuyProp(type, propName);
    }

    /// <summary>
    /// Weapon, Item, Pet and Skin purchases are reported only as unlock events. Every other type is
    /// reported as Buy_Prop. A Revive purchase also sends an Event_Level with the current stage.
    /// </summary>
    static void EventBuyProp(EPropType type, string propName)
    {
        if (type != EPropType.Weapon && type != EPropType.Item && type != EPropType.Pet && type != EPropType.Skin)
        {
            UMengEvent(EGameEvent.Buy_Prop, propName);
        }

        switch (type)
        {
            case EPropType.Revive:
                EventLevel(ELevelEvent.Revive, GlobalVar.CurStageNum); break;
            case EPropType.Weapon:
                UMengEvent(EGameEvent.Unlock_Weapon, propName); break;
            case EPropType.Item:
                UMengEvent(EGameEvent.Unlock_Item, propName); break;
            case EPropType.Pet:
                UMengEvent(EGameEvent.Unlock_Pet, propName); break;
            case EPropType.Skin:
                UMengEvent(EGameEvent.Unlock_Skin, propName); break;
        }
    }

    public static void UpgradeProp(EPropType type, int propID, int level, EPriceType priceType, double price)
    {
        // The label includes the new level, for example "Weapon_102_3". Types other than the four
        // below send no event.
        string propName = type.ToString() + "_" + propID + "_" + level;
        switch (type)
        {
            case EPropType.Weapon:
                UMengEvent(EGameEvent.Upgrade_Weapon, propName); break;
            case EPropType.Item:
                UMengEvent(EGameEvent.Upgrade_Item, propName); break;
            case EPropType.Pet:
                UMengEvent(EGameEvent.Upgrade_Pet, propName); break;
            case EPropType.Skin:
                UMengEvent(EGameEvent.Upgrade_Skin, propName); break;
        }

    }

    /// <summary>
    /// Returns true when the stored value equals v, and also when the key is missing, because v is
    /// passed as the default.
    /// </summary>
    static bool CheckSave(string k, int v)
    {
        return PlayerPrefs.GetInt(k, v) == v;
    }

    /// <summary>
    /// Flushes to disk right away, so a first-time flag survives a crash straight after the event.
    /// </summary>
    static void Save(string k, int v)
    {
        PlayerPrefs.SetInt(k, v);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Uses ordered range checks on the enum values, so each group of EPayType members must be
    /// declared next to each other between the named bounds. Reordering the enum would change which
    /// category a pay type falls into.
    /// </summary>
    static EPropType GetPayPropType(EPayType payType)
    {
        if(payType >= EPayType.Gold_500 &&payType <= EPayType.Gold_30000)
        {
            return EPropType.Gold;
        }
        else if (payType >= EPayType.Jewel_100 && payType <= EPayType.Jewel_3000)
        {
            return EPropType.Jewel;
        }
        else if (payType >= EPayType.Oil_500 && payType <= EPayType.Oil_3000)
        {
            return EPropType.Oil;
        }
        else if (payType >= EPayType.WeaponSlot && payType <= EPayType.WeaponSlot_2)
        {
            return EPropType.WeaponSlot;
        }
        else if (payType >= EPayType.ItemSlot && payType <= EPayType.ItemSlot_2)
        {
            return EPropType.ItemSlot;
        }
        else if (payType >= EPayType.Package_Gold_Bag && payType <= EPayType.Package_Holy)
        {
            return EPropType.Package;
        }
        else
        {
            return EPropType.None;
        }
    }

    /// <summary>
    /// The first payment on this device also sends Pay_FLevel and Pay_FProp once. Every payment is
    /// then reported under its category, labelled with the pay type and the frontier level. Both
    /// slot categories share Pay_Slot, and None sends no category event.
    /// </summary>
    public static void PayProp(EPayType payType, double rmb = 0)
    {
        if (CheckSave("FPay", 0))
        {
            UMengEvent(EGameEvent.Pay_FLevel, "Level_" + Saver.Instance.UnlockedStageAmount.ToString());
            UMengEvent(EGameEvent.Pay_FProp, payType.ToString());

            Save("FPay", 1);
        }

        EPropType propType = GetPayPropType(payType);

        switch (propType)
        {
            case EPropType.Gold: UMengEvent(EGameEvent.Pay_Gold, payType.ToString(), "Level_" + Saver.Instance.UnlockedStageAmount.ToString()); break;
            case EPropType.Jewel: UMengEvent(EGameEvent.Pay_Jwel, payType.ToString(), "Level_" + Saver.Instance.UnlockedStageAmount.ToString()); break;
            case EPropType.Oil: UMengEvent(EGameEvent.Pay_Oil, payType.ToString(), "Level_" + Saver.Instance.UnlockedStageAmount.ToString()); break;
            case EPropType.WeaponSlot: UMengEvent(EGameEvent.Pay_Slot, payType.ToString(), "Level_" + Saver.Instance.UnlockedStageAmount.ToString()); break;
            case EPropType.ItemSlot: UMengEvent(EGameEvent.Pay_Slot, payType.ToString(), "Level_" + Saver.Instance.UnlockedStageAmount.ToString()); break;
            case EPropType.Package: UMengEvent(EGameEvent.Pay_Package, payType.ToString(), "Level_" + Saver.Instance.UnlockedStageAmount.ToString()); break;
        }
    }

    /// <summary>
    /// Combines the type prefix from ItemName with the raw id.
    /// </summary>
    static string GetItemTypeName(int id)
    {
        int idType = GameMainManager.GetIDType(id);
        return ItemName[idType] + id.ToString();
    }

    public static void GameUseItem(int id)
    {
        UMengEvent(EGameEvent.Game_UseItem, GetItemTypeName(id));

        // Item 207 is also reported as a level event for the current stage.
        if (id == 207)
        {
            EventLevel(ELevelEvent.Use207, GlobalVar.CurStageNum);
        }
    }

    public static void GameEquipItem(int id)
    {
        string name = GetItemTypeName(id);
        UMengEvent(EGameEvent.Game_Equip, name);

        // The first-equip flag is kept per item label, for example "FEquip_Item_201".
        string saveKey = "FEquip_" + name;
        if (CheckSave(saveKey, 0))
        {
            UMengEvent(EGameEvent.Game_FEquip, name);

            Save(saveKey, 1);
        }
    }

    public static void LoginDays(int days)
    {
        UMengEvent(EGameEvent.Login_Days, days.ToString());
    }

    public static void PlayTutorial(int tutorialID)
    {
    }

    public static void ClickButton()
    {
    }

    public static void OtherEvent(EOtherEvent nEvent)
    {
        UMengEvent(EGameEvent.Other_Event, nEvent.ToString());
    }
    /// <summary>
    /// The level is sent as the args value in the form "Level_N".
    /// </summary>
    public static void EventLevel(ELevelEvent lEvent, int level)
    {
        UMengEvent(EGameEvent.Event_Level, lEvent.ToString(), "Level_" + level.ToString());
    }
}
