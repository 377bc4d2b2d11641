/// <summary>
/// Enumerations of game events, level events, prop kinds and pay types, whose members take the
/// integers from 0 upward in the order declared; for example, Level_FPlay is 0 and Event_Level is
/// 26.
/// </summary>
public enum EGameEvent
{
    Level_FPlay,
    Level_LoseReplay,
    Level_WinReplay,
    Level_FLose,
    Level_FWin,
    Buy_Prop,
    Unlock_Weapon,
    Unlock_Item,
    Unlock_Pet,
    Unlock_Skin,
    Upgrade_Weapon,
    Upgrade_Item,
    Upgrade_Pet,
    Upgrade_Skin,
    Pay_FLevel,
    Pay_FProp,
    Pay_Gold,
    Pay_Jwel,
    Pay_Oil,
    Pay_Slot,
    Pay_Package,
    Game_UseItem,
    Game_Equip,
    Game_FEquip,
    Login_Days,
    Other_Event,
    Event_Level,
}

public enum ELevelEvent
{
    Revive,
    Use207,
    EnterStore,
}

public enum EPropType
{
    None,
    /// <summary>
    /// Weapon to Pet are 1 to 4, the numbers GameMainManager.GetIDType returns for IDs 1xx to 4xx.
    /// </summary>
    Weapon,
    Item,
    Skin,
    Pet,
    Revive,
    Gold,
    Jewel,
    Oil,
    WeaponSlot,
    ItemSlot,
    Package,
}

// In the order of GameEventManager.GetPayPropType's ranges.
public enum EPayType
{
    /// <summary>
    /// The twelve pay types run from Gold_500 at 0 to Package_Holy at 11.
    /// </summary>
    Gold_500,
    Gold_30000,
    Jewel_100,
    Jewel_3000,
    Oil_500,
    Oil_3000,
    WeaponSlot,
    WeaponSlot_2,
    ItemSlot,
    ItemSlot_2,
    Package_Gold_Bag,
    Package_Holy,
}

public enum EPropID
{
}

public enum EPriceType
{
}

public enum EOtherEvent
{
}
