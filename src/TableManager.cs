/*
 * Lazily builds static lookup tables from text tables in Resources, or from forms supplied by a
 * caller, and caches them for the rest of the run. In every table, row 0 is skipped and so is any
 * row whose first cell is empty or starts with "//". Weapon, item, skin and pet data are indexed
 * by ID then level, and their getters hand out clones. Enemy data can be cloned or shared, while
 * bullet and animation getters return the cached objects themselves. Once a dictionary exists it
 * is never rebuilt, so the first source to fill it wins.
 */
using UnityEngine;
using System.Collections.Generic;

public partial class TableManager
{
    /// <summary>
    /// Enemies are indexed by ID with a single fixed inner key of 1.
    /// </summary>
    public static Dictionary<int, Dictionary<int, CEnemy>> mEnemyDic;
	public static Dictionary<string, Dictionary<string, CWeapon>> mWeaponDic;
	public static Dictionary<string, Dictionary<string, CItem>> mItemDic;
    public static Dictionary<string, Dictionary<string, CSkin>> mSkinDic;
    public static Dictionary<string, Dictionary<string, CPet>> mPetDic;

    public static Dictionary<int, CEnemyBullet> mEnemyBulletDic;

    /// <summary>
    /// Maps a row key from the attack mask table to a bitmask built in CheckMaskDic.
    /// </summary>
    public static Dictionary<string, int> mMaskDic;

    public static Dictionary<int, CWeaponAnimation> mWeaponAniDic;
    public static Dictionary<int, CEnemyAnimation> mEnemyAniDic;

    /// <summary>
    /// Builds the dictionary only when the referenced field is null, assigning it through ref. Keys
    /// are the text of the two named columns. A repeated key pair replaces the earlier row.
    /// </summary>
    public static void CheckDic<T>(string tableName, ref Dictionary<string, Dictionary<string, T>> dic, string firstStr, string secondStr)
    {
        if (dic == null)
        {
            dic = new Dictionary<string, Dictionary<string, T>>();

            OOFormArray array = OOFormArray.ReadFromResources(tableName);

            for (int i = 1; i < array.mRowCount; i++)
            {
                array.SetCurrentRow(i);

                if (array.GetString(0).StartsWith("//") || array.GetString(0) == string.Empty)
                {
                    continue;
                }

                string firstKey = array.GetString(firstStr);
                string secondKey = array.GetString(secondStr);

                Dictionary<string, T> subDic;

                if (dic.ContainsKey(firstKey))
                {
                    subDic = dic[firstKey];
                }
                else
                {
                    subDic = new Dictionary<string, T>();
                    dic[firstKey] = subDic;
                }

                T rowObject = array.GetObject<T>(i);
                subDic[secondKey] = rowObject;
            }
        }
    }

    /// <summary>
    /// IDs are turned into strings for lookup, so table cells must match int.ToString exactly (a
    /// cell of "01" would not match 1). A missing table or key gives default(T), which is null for
    /// classes.
    /// </summary>
    public static T GetObject<T>(Dictionary<string, Dictionary<string, T>> dic, int firstID, int secondID)
    {
        if (dic == null)
        {
            return default(T);
        }

        string key = firstID.ToString();
        string key2 = secondID.ToString();

        if (dic.ContainsKey(key) && dic[key].ContainsKey(key2))
        {
            // A clone is returned so callers can change it without altering the cached row.
            return DefensePirateTool.CloneObject<T>(dic[key][key2]);
        }
        else
        {
            return default(T);
        }
    }

    public static CWeapon GetWeaponData(int weaponID, int weaponLevel = 1)
    {
        CheckDic<CWeapon>("Tables/Weapon", ref mWeaponDic, "mID", "mLevel");

        return GetObject<CWeapon>(mWeaponDic, weaponID, weaponLevel);
    }

	public static CItem GetItemData(int itemID, int itemLevel = 1)
    {
		CheckDic<CItem>("Tables/Item", ref mItemDic, "mID", "mLevel");
		
		return GetObject<CItem>(mItemDic, itemID, itemLevel);
    }

    /// <summary>
    /// Callers may pass an already parsed form. With null, the form is read from Resources. Every
    /// row goes under inner key 1, so a later row with the same mID replaces an earlier one.
    /// </summary>
    public static void CheckEnemyDic(OOFormArray array = null)
    {
        if (mEnemyDic == null)
        {
            mEnemyDic = new Dictionary<int, Dictionary<int, CEnemy>>();

            if (array == null)
                array = OOFormArray.ReadFromResources("Tables/Enemy");

            for (int i = 1; i < array.mRowCount; i++)
            {
                array.SetCurrentRow(i);

                if (array.GetString(0).StartsWith("//") || array.GetString(0) == string.Empty)
                {
                    continue;
                }

                int id = array.GetInt("mID");
                Dictionary<int, CEnemy> subDic;

                if (mEnemyDic.ContainsKey(id))
                {
                    subDic = mEnemyDic[id];
                }
                else
                {
                    subDic = new Dictionary<int, CEnemy>();
                    mEnemyDic[id] = subDic;
                }

                CEnemy rowObject = array.GetObject<CEnemy>(i);
                subDic[1] = rowObject;
            }
        }
    }

    /// <summary>
    /// With clone false, the shared cached enemy is returned, and any change to it shows up in
    /// later lookups. An unknown ID returns null.
    /// </summary>
    public static CEnemy GetEnemyData(int enemyID, bool clone = true)
    {
        CheckEnemyDic(null);

        if (mEnemyDic.ContainsKey(enemyID))
        {
            if (clone)
            {
                return DefensePirateTool.CloneObject<CEnemy>(mEnemyDic[enemyID][1]);
            }
            else
            {
                return mEnemyDic[enemyID][1];
            }
        }
        else
        {
            return null;
        }
    }

    public static CSkin GetSkinData(int playerID, int playerLevel = 1)
    {
        CheckDic<CSkin>("Tables/Skin", ref mSkinDic, "mID", "mLevel");

        return GetObject<CSkin>(mSkinDic, playerID, playerLevel);
    }

    public static CPet GetPetData(int petID, int petLevel = 1)
    {
        CheckDic<CPet>("Tables/Pet", ref mPetDic, "mID", "mLevel");

        return GetObject<CPet>(mPetDic, petID, petLevel);
    }

    public static void CheckEnemyBulletDic(OOFormArray array = null)
    {
        if (mEnemyBulletDic == null)
        {
            mEnemyBulletDic = new Dictionary<int, CEnemyBullet>();

            if (array == null)
                array = OOFormArray.ReadFromResources("Tables/EnemyBullet");

            for (int i = 1; i < array.mRowCount; i++)
            {
                array.SetCurrentRow(i);

                if (array.GetString(0).StartsWith("//") || array.GetString(0) == string.Empty)
                {
                    continue;
                }

                CEnemyBullet rowObject = array.GetObject<CEnemyBullet>(i);
                // Bullets are keyed by each object's own mID, and duplicates overwrite.
                // GetEnemyBulletData returns these shared instances without cloning.
                mEnemyBulletDic[rowObject.mID] = rowObject;
            }
        }
    }

    public static CEnemyBullet GetEnemyBulletData(int bulletID)
    {
        CheckEnemyBulletDic(null);

        if (mEnemyBulletDic.ContainsKey(bulletID))
        {
            return mEnemyBulletDic[bulletID];
        }
        else
        {
            return null;
        }
    }

    public static void CheckMaskDic(OOFormArray array = null)
    {
        if (mMaskDic == null)
        {
            mMaskDic = new Dictionary<string, int>();

            if (array == null)
                array = OOFormArray.ReadFromResources("Tables/AttackMask");

            for (int r = 1; r < array.mRowCount; r++)
            {
                array.SetCurrentRow(r);

                if (array.GetString(0).StartsWith("//") || array.GetString(0) == string.Empty)
                {
                    continue;
                }
                // Cells from column 2 onward are weighted by powers of two, and column 1 is not
                // read. For example, values 1, 0, 1 in columns 2 to 4 give 1 + 0 + 4 = 5. A cell
                // of 2 adds twice its bit. Past 32 such columns the shift count wraps, because C#
                // uses only the low five bits of an int shift.
                int mask = 0;
                for (int col = 2; col < array.mColumnCount; col++)
                {
                    int index = col-2;
                    mask += (1 << index) * array.GetInt(col);
                }
                
                mMaskDic[array.GetString(0)] = mask;
            }
        }
    }

    public static int GetMask(string key)
    {
        CheckMaskDic(null);

        if (mMaskDic.ContainsKey(key))
        {
            return mMaskDic[key];
        }
        else
        {
            // An unknown key gives a mask with no bits set.
            return 0;
        }
    }

    public static void CheckWeaponAnimationDic()
    {
        if (mWeaponAniDic == null)
        {
            mWeaponAniDic = new Dictionary<int, CWeaponAnimation>();

            OOFormArray array = OOFormArray.ReadFromResources("AnimationGroup/Player/WeaponAnimation");

            for (int i = 1; i < array.mRowCount; i++)
            {
                array.SetCurrentRow(i);

                // Same skip rule as the other tables, with the checks in the opposite order.
                if (array.GetString(0) == string.Empty || array.GetString(0).StartsWith("//"))
                {
                    continue;
                }

                CWeaponAnimation mAni = new CWeaponAnimation();

                mAni.mID = array.GetInt("mID");
                mAni.mBulletAni = array.GetInt("mBulletAni");
                mAni.mEffectStart = array.GetInt("mEffectStart");
                mAni.mWeaponHeight = array.GetInt("mWeaponHeight");
                // Each of columns mEffectStartP1 to mEffectStartP3 fills the matching slot of
                // mEffectStartP and mEffectStartAngle. Both arrays must therefore already hold at
                // least three elements.
                SetPos(array.GetString("mEffectStartP1"),ref mAni.mEffectStartP[0],ref mAni.mEffectStartAngle[0]);
                SetPos(array.GetString("mEffectStartP2"), ref mAni.mEffectStartP[1], ref mAni.mEffectStartAngle[1]);
                SetPos(array.GetString("mEffectStartP3"), ref mAni.mEffectStartP[2], ref mAni.mEffectStartAngle[2]);
                mAni.mEffectEnd = array.GetInt("mEffectEnd");

                mWeaponAniDic[mAni.mID] = mAni;
            }
        }
    }

    /// <summary>
    /// Returns the shared cached animation, or null for an unknown ID.
    /// </summary>
    public static CWeaponAnimation GetWeaponAnimation(int id)
    {
        CheckWeaponAnimationDic();

        if (mWeaponAniDic.ContainsKey(id))
        {
            return mWeaponAniDic[id];
        }
        else
        {
            return null;
        }
    }

    public static void CheckEnemyAnimationDic()
    {
        if (mEnemyAniDic == null)
        {
            mEnemyAniDic = new Dictionary<int, CEnemyAnimation>();

            OOFormArray array = OOFormArray.ReadFromResources("AnimationGroup/Enemy2/EnemyAnimation");

            for (int i = 1; i < array.mRowCount; i++)
            {
                array.SetCurrentRow(i);

                if (array.GetString(0) == string.Empty || array.GetString(0).StartsWith("//"))
                {
                    continue;
                }

                // Enemy animations are mapped from the whole row, unlike weapon animations, and
                // duplicate mIDs overwrite earlier rows.
                CEnemyAnimation mAni = array.GetObject<CEnemyAnimation>(i);

                mEnemyAniDic[mAni.mID] = mAni;
            }
        }
    }

    /// <summary>
    /// Returns the shared cached animation, or null for an unknown ID.
    /// </summary>
    public static CEnemyAnimation GetEnemyAnimation(int id)
    {
        CheckEnemyAnimationDic();

        if (mEnemyAniDic.ContainsKey(id))
        {
            return mEnemyAniDic[id];
        }
        else
        {
            return null;
        }
    }
}
