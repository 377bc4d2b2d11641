/*
 * Tests the static lookups of TableManager: each getter returns the row for an id (and level where
 * given), and unknown keys give null or zero. The tests also check that parsing ignores a comma
 * decimal separator, that comment and empty rows are dropped, and that returned rows are copies.
 * The last test loads the "Game Start" level so that the enemy tables are replaced from files in
 * mTables, while a missing mask file leaves the local mask table in use.
 */
using System;
using System.Globalization;
using System.IO;
using UnityEngine;
using Xunit;

public class TableTests : GameTest
{
    [Fact]
    public void EachTableIsLookedUpById()
    {
        Assert.Equal(2, TableManager.GetWeaponData(101, 2).mLevel);
        Assert.Equal(207, TableManager.GetItemData(207).mID);
        Assert.Equal(302, TableManager.GetSkinData(302).mID);
        Assert.Equal(2, TableManager.GetPetData(401, 2).mLevel);
        Assert.Equal(2, TableManager.GetEnemyData(2).mID);
        Assert.Equal(2, TableManager.GetEnemyBulletData(2).mID);
        Assert.Equal(4, TableManager.GetMask("PlayerBullet"));
        Assert.Equal(3, TableManager.GetMask("EnemyBullet"));
        // Positions read the same where the decimal separator is a comma.
        CultureInfo culture = CultureInfo.CurrentCulture;
        CultureInfo.CurrentCulture = new CultureInfo("de-DE");
        // Clearing the cached animation table makes the next lookup parse it again while de-DE is
        // current; the old culture is put back at once.
        TableManager.mWeaponAniDic = null;
        CWeaponAnimation animation = TableManager.GetWeaponAnimation(101);
        CultureInfo.CurrentCulture = culture;
        Assert.Equal(new[] { 30f, 28, 28 }, Array.ConvertAll(animation.mEffectStartP, p => p.x));
        Assert.Equal(new[] { 5.5f, 8, 2 }, Array.ConvertAll(animation.mEffectStartP, p => p.y));
        Assert.Equal(new[] { 0f, 15, -15 }, animation.mEffectStartAngle);
        Assert.Equal(2, TableManager.GetEnemyAnimation(2).mID);
    }

    [Fact]
    public void UnknownIdsGiveNothing()
    {
        // Weapon 101 has no level 3 row.
        Assert.Null(TableManager.GetWeaponData(101, 3));
        Assert.Null(TableManager.GetEnemyData(99));
        Assert.Null(TableManager.GetEnemyBulletData(99));
        Assert.Equal(0, TableManager.GetMask("Nothing"));
        Assert.Null(TableManager.GetWeaponAnimation(99));
        Assert.Null(TableManager.GetEnemyAnimation(99));
    }

    [Fact]
    public void RowsAreCopiesUnlessTheKeptEnemyIsAskedFor()
    {
        // Editing a returned copy leaves the table unchanged, so the next lookup still reads 1.
        TableManager.GetWeaponData(101).mLevel = 9;
        Assert.Equal(1, TableManager.GetWeaponData(101).mLevel);
        TableManager.GetEnemyData(1).mID = 9;
        Assert.Equal(1, TableManager.GetEnemyData(1).mID);
        // Passing false returns the kept enemy row itself, so this edit shows up in later lookups.
        TableManager.GetEnemyData(1, false).mID = 9;
        Assert.Equal(9, TableManager.GetEnemyData(1).mID);
    }

    [Fact]
    public void CommentAndEmptyRowsAreSkipped()
    {
        // The "//7" row is a comment and the trailing line break gives an empty row, so only 8 is
        // kept.
        TableManager.CheckEnemyDic(OOFormArray.GetForm("mID\r\n//7\r\n8\r\n"));
        Assert.Equal(new[] { 8 }, TableManager.mEnemyDic.Keys);
    }

    [Fact]
    public void DebugTablesComeFromTheServerAndAFailedOneStaysLocal()
    {
        File.WriteAllText(Path.Combine(mTables, "Enemy.txt"), "mID\n901\n");
        File.WriteAllText(Path.Combine(mTables, "EnemyBullet.txt"), "mID\n902\n");
        File.Delete(Path.Combine(mTables, "AttackMask.txt"));
        StringWriter output = new StringWriter();
        TextWriter console = Console.Out;
        Console.SetOut(output);
        Application.LoadLevel("Game Start");
        // This waits at most 100 frames, stopping once both tables exist and the error has been
        // printed.
        for (int i = 0; i < 100 && (TableManager.mEnemyDic == null || TableManager.mEnemyBulletDic == null
            || !output.ToString().Contains("DownloadError:AttackMask.txt")); i++) { Frames(1); }
        Console.SetOut(console);


        Assert.NotNull(TableManager.GetEnemyData(901));
        // Enemy 1 is gone, so the table was replaced and not merged.
        Assert.Null(TableManager.GetEnemyData(1));
        Assert.NotNull(TableManager.GetEnemyBulletData(902));
        // The mask still reads 4 because the failed file left the local table in place.
        Assert.Equal(4, TableManager.GetMask("PlayerBullet"));
        Assert.Contains("DownloadError:AttackMask.txt", output.ToString());
    }
}
