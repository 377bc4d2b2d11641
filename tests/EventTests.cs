/*
 * Checks the analytics reports that GameEventManager sends: each test calls it, then Events or
 * Reports runs frames until the in-process server has the expected count, and the event, label and
 * args are compared with expected strings.
 */
using UnityEngine;
using Xunit;

public class EventTests : GameTest
{
    [Fact]
    public void LoginSendsTheKeptGuidWithTheChannel()
    {
        GameEventManager.Init();
        // Both login reports must be equal and carry the GUID that GetGUID returns afterwards.
        GameEventManager.Init();
        var reports = Reports(2);

        Assert.Equal(2, reports.Count);
        Assert.Equal(reports[0], reports[1]);
        Assert.Contains("\"userid\":\"" + GameEventManager.GetGUID() + "\"", reports[0]);
        Assert.Contains("\"channel\":\"Official\"", reports[0]);
        Assert.StartsWith("login.php ", reports[0]);
    }

    [Fact]
    public void LevelEventsReportFirstTimesOnceAndReplays()
    {
        GameEventManager.PlayLevel(1);
        GameEventManager.LoseLevel(1);
        GameEventManager.WinLevel(1);
        // Expected lists are in ordinal order, as Events sorts them, not in call order.
        Assert.Equal(new[] { "Level_FLose Level_1", "Level_FPlay Official", "Level_FWin Level_1" }, Events(3));

        // Replaying stage 1 must give only the two replay reports; neither play, even after
        // UnlockedStageAmount rises to 2, adds one.
        GameEventManager.PlayLevel(1);
        GameEventManager.LoseLevel(1);
        PlayerPrefs.SetInt("UnlockedStageAmount", 2);
        GameEventManager.PlayLevel(1);
        GameEventManager.WinLevel(1);
        Assert.Equal(new[] { "Level_LoseReplay Level_1", "Level_WinReplay Level_1" }, Events(2));
    }

    [Fact]
    public void ShopEventsNameThePropByItsKind()
    {
        GlobalVar.CurStageNum = 3;
        GameEventManager.BuyProp(EPropType.Revive, (EPropID)1, (EPriceType)0, 10);
        GameEventManager.BuyProp(EPropType.Weapon, 102, (EPriceType)0, 100);
        GameEventManager.UpgradeProp(EPropType.Pet, 401, 2, (EPriceType)0, 50);
        GameEventManager.UpgradeProp(EPropType.Gold, 1, 2, (EPriceType)0, 50);

        // Revive gives two reports, the second naming stage 3 from CurStageNum, so the Gold
        // upgrade must send none for four calls to give four.
        Assert.Equal(new[] { "Buy_Prop Revive_1", "Event_Level Revive Level_3", "Unlock_Weapon Weapon_102", "Upgrade_Pet Pet_401_2" }, Events(4));
    }

    [Fact]
    public void PaymentsReportTheFirstPayAndTheRangeOfThePayType()
    {
        GameEventManager.PayProp(EPayType.Gold_500);
        Assert.Equal(new[] { "Pay_FLevel Level_1", "Pay_FProp Gold_500", "Pay_Gold Gold_500 Level_1" }, Events(3));

        GameEventManager.PayProp(EPayType.Jewel_3000);
        GameEventManager.PayProp(EPayType.Oil_500);
        GameEventManager.PayProp(EPayType.WeaponSlot_2);
        GameEventManager.PayProp(EPayType.ItemSlot);
        GameEventManager.PayProp(EPayType.Package_Holy);
        // The undefined pay type 99 must send nothing: six calls give five reports, and none is a
        // first-pay report after the first payment.
        GameEventManager.PayProp((EPayType)99);
        Assert.Equal(new[] { "Pay_Jwel Jewel_3000 Level_1", "Pay_Oil Oil_500 Level_1", "Pay_Package Package_Holy Level_1",
            "Pay_Slot ItemSlot Level_1", "Pay_Slot WeaponSlot_2 Level_1" }, Events(5));
    }

    [Fact]
    public void ItemEventsNameTheItemType()
    {
        GlobalVar.CurStageNum = 2;
        GameEventManager.GameUseItem(207);
        GameEventManager.GameEquipItem(401);
        GameEventManager.GameEquipItem(401);
        GameEventManager.LoginDays(3);
        GameEventManager.OtherEvent((EOtherEvent)0);

        // Equipping pet 401 twice gives two Game_Equip but only one Game_FEquip.
        Assert.Equal(new[] { "Event_Level Use207 Level_2", "Game_Equip Pet_401", "Game_Equip Pet_401", "Game_FEquip Pet_401",
            "Game_UseItem Item_207", "Login_Days 3", "Other_Event 0" }, Events(7));
    }

    [Fact]
    public void GameDataCenterReadsTheWeaponSave()
    {
        // Without a Weapon_101 save the level must be 1; the JSON then saved under that key gives
        // level 3 and 40 bullets.
        Assert.Equal(1, GameDataCenter.Instance.GetWeaponLevel(101));
        PlayerPrefs.SetString("Weapon_101", "{\"Level\":3,\"BulletAmount\":40}");
        Assert.Equal(3, GameDataCenter.Instance.GetWeaponLevel(101));
        Assert.Equal(40, GameDataCenter.Instance.GetRemainBullet(101));
    }
}
