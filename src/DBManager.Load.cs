/*
 * Restores the player's saved state from ObscuredPrefs, the encrypted key-value store, into the
 * PlayerData and DataManager singletons, then saves the store and calls the caller's callback.
 * LoadUserData is one straight sequence. Plain reads assign fields, some values are raised to a
 * floor (Dia, Key, Honor, Mileage, EnemyNumber and the ItemCnt values to 0; Rebirth, Stage and
 * InitStage to 1), and stored times are compared with ServerSource's current time to reset a shop
 * timer or start a weekly mission. GameDataManager setup calls are placed between the reads, so
 * fields read above a call are already loaded when it runs and fields read below it are not. The
 * callback fires only after ObscuredPrefs.Save, so whatever it starts sees both the loaded fields
 * and the committed store.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Text;
using CodeStage.AntiCheat.ObscuredTypes;

public partial class DBManager : CSingleton<DBManager>
{
    /// <summary>
    /// Runs synchronously on the calling thread. Keys read without an explicit default fall back to
    /// the library's default (0, 0f, false), so a fresh install loads mostly zeros except where a
    /// default or a floor says otherwise. The action may be null, in which case the method simply
    /// ends after saving.
    /// </summary>
    public void LoadUserData(Action action)
    {
        // These two flags are set to true on every load and are not read from the store.
        CSingleton<PlayerData>.Instance.LoginFlag = true;
        CSingleton<PlayerData>.Instance.Skill3second = true;

        // Per-letter pet skill timers, one key per letter K, S, A, W, D; a missing key loads as 0.
        CSingleton<PlayerData>.Instance.KPetSkillTime = (ObscuredFloat)ObscuredPrefs.GetFloat("KPetSkillTime");
        CSingleton<PlayerData>.Instance.SPetSkillTime = (ObscuredFloat)ObscuredPrefs.GetFloat("SPetSkillTime");
        CSingleton<PlayerData>.Instance.APetSkillTime = (ObscuredFloat)ObscuredPrefs.GetFloat("APetSkillTime");
        CSingleton<PlayerData>.Instance.WPetSkillTime = (ObscuredFloat)ObscuredPrefs.GetFloat("WPetSkillTime");
        CSingleton<PlayerData>.Instance.DPetSkillTime = (ObscuredFloat)ObscuredPrefs.GetFloat("DPetSkillTime");

        // The key strings must match the spelling used wherever the values are written
        // ("ShopRaward" versus "ShopReward3"); a mismatched key silently reads the default 0.
        CSingleton<PlayerData>.Instance.ShopRaward = (ObscuredInt)ObscuredPrefs.GetInt("ShopRaward", 0);
        CSingleton<PlayerData>.Instance.ShopRaward2 = (ObscuredInt)ObscuredPrefs.GetInt("ShopRaward2", 0);
        CSingleton<PlayerData>.Instance.ShopReward3 = (ObscuredInt)ObscuredPrefs.GetInt("ShopReward3", 0);

        // SavedTime is kept as an int while the TStime values just below are floats, so each must
        // be read with the matching typed getter.
        CSingleton<PlayerData>.Instance.SavedTime = (ObscuredInt)ObscuredPrefs.GetInt("SavedTime");
        CSingleton<PlayerData>.Instance.TStime1 = (ObscuredFloat)ObscuredPrefs.GetFloat("TStime1");
        CSingleton<PlayerData>.Instance.TStime2 = (ObscuredFloat)ObscuredPrefs.GetFloat("TStime2");
        CSingleton<PlayerData>.Instance.TStime3 = (ObscuredFloat)ObscuredPrefs.GetFloat("TStime3");
        CSingleton<PlayerData>.Instance.ReBuy1 = (ObscuredInt)ObscuredPrefs.GetInt("ReBuy1");
        CSingleton<PlayerData>.Instance.ReBuy2 = (ObscuredInt)ObscuredPrefs.GetInt("ReBuy2");
        CSingleton<PlayerData>.Instance.GetStage60 = (ObscuredInt)ObscuredPrefs.GetInt("GetStage60");
        CSingleton<PlayerData>.Instance.GetStage200 = (ObscuredInt)ObscuredPrefs.GetInt("GetStage200");
        CSingleton<PlayerData>.Instance.LockFlag400 = (ObscuredInt)ObscuredPrefs.GetInt("LockFlag400");
        // The AutoFlag and CounterFlag keys default to true, so a fresh install starts with all
        // ten switched on, unlike TipWoman and most other bools here, which default to false.
        CSingleton<PlayerData>.Instance.AutoFlagK = (ObscuredBool)ObscuredPrefs.GetBool("AutoFlagK", true);
        CSingleton<PlayerData>.Instance.AutoFlagS = (ObscuredBool)ObscuredPrefs.GetBool("AutoFlagS", true);
        CSingleton<PlayerData>.Instance.AutoFlagA = (ObscuredBool)ObscuredPrefs.GetBool("AutoFlagA", true);
        CSingleton<PlayerData>.Instance.AutoFlagW = (ObscuredBool)ObscuredPrefs.GetBool("AutoFlagW", true);
        CSingleton<PlayerData>.Instance.AutoFlagD = (ObscuredBool)ObscuredPrefs.GetBool("AutoFlagD", true);
        CSingleton<PlayerData>.Instance.CounterFlagK = (ObscuredBool)ObscuredPrefs.GetBool("CounterFlagK", true);
        CSingleton<PlayerData>.Instance.CounterFlagS = (ObscuredBool)ObscuredPrefs.GetBool("CounterFlagS", true);
        CSingleton<PlayerData>.Instance.CounterFlagA = (ObscuredBool)ObscuredPrefs.GetBool("CounterFlagA", true);
        CSingleton<PlayerData>.Instance.CounterFlagW = (ObscuredBool)ObscuredPrefs.GetBool("CounterFlagW", true);
        CSingleton<PlayerData>.Instance.CounterFlagD = (ObscuredBool)ObscuredPrefs.GetBool("CounterFlagD", true);
        CSingleton<PlayerData>.Instance.StoryStore = (ObscuredInt)ObscuredPrefs.GetInt("StoryStore");
        CSingleton<PlayerData>.Instance.TipWoman = (ObscuredBool)ObscuredPrefs.GetBool("TipWoman");

        // These accessory setup calls run before the accessory shop flag and timer below are read,
        // so they see the DataManager values as they were before this load.
        GameDataManager.SetUserAccessoryData();
        GameDataManager.SetAccessoryShopList();
        GameDataManager.SetAccessorySlot();

        // The shop-change flag is loaded as is; only the timer is adjusted below.
        CSingleton<DataManager>.Instance.AccessoryShopChangeFlag = (ObscuredBool)ObscuredPrefs.GetBool("m_AccessoryShopChangeFlag", false);
        CSingleton<DataManager>.Instance.AccessoryShopChangeTimer = (ObscuredInt)ObscuredPrefs.GetInt("m_AccessoryShopChangeTimer", 0);
        // A timer that has already passed is reset to 0. Example: stored 1000 and a current time
        // of 1200 give 0, while a stored 1500 stays 1500. A stored 0 stays 0 as long as the
        // current time is not negative.
        if (CSingleton<ServerSource>.Instance.GetCurrentTime() >= (int)CSingleton<DataManager>.Instance.AccessoryShopChangeTimer)
        {
            CSingleton<DataManager>.Instance.AccessoryShopChangeTimer = (ObscuredInt)0;
        }

        // Seven groups follow (CSword, Costume, Pet, Power, SwordLV, WeaponLV, Dieflag), each
        // reading one key per letter K, S, A, W, D with no default, so absent keys load as 0 or
        // false.
        CSingleton<PlayerData>.Instance.CSwordK = (ObscuredInt)ObscuredPrefs.GetInt("CSwordK");
        CSingleton<PlayerData>.Instance.CSwordS = (ObscuredInt)ObscuredPrefs.GetInt("CSwordS");
        CSingleton<PlayerData>.Instance.CSwordA = (ObscuredInt)ObscuredPrefs.GetInt("CSwordA");
        CSingleton<PlayerData>.Instance.CSwordW = (ObscuredInt)ObscuredPrefs.GetInt("CSwordW");
        CSingleton<PlayerData>.Instance.CSwordD = (ObscuredInt)ObscuredPrefs.GetInt("CSwordD");

        CSingleton<PlayerData>.Instance.CostumeK = (ObscuredInt)ObscuredPrefs.GetInt("CostumeK");
        CSingleton<PlayerData>.Instance.CostumeS = (ObscuredInt)ObscuredPrefs.GetInt("CostumeS");
        CSingleton<PlayerData>.Instance.CostumeA = (ObscuredInt)ObscuredPrefs.GetInt("CostumeA");
        CSingleton<PlayerData>.Instance.CostumeW = (ObscuredInt)ObscuredPrefs.GetInt("CostumeW");
        CSingleton<PlayerData>.Instance.CostumeD = (ObscuredInt)ObscuredPrefs.GetInt("CostumeD");
       
        CSingleton<PlayerData>.Instance.KPet = (ObscuredInt)ObscuredPrefs.GetInt("KPet");
        CSingleton<PlayerData>.Instance.SPet = (ObscuredInt)ObscuredPrefs.GetInt("SPet");
        CSingleton<PlayerData>.Instance.APet = (ObscuredInt)ObscuredPrefs.GetInt("APet");
        CSingleton<PlayerData>.Instance.WPet = (ObscuredInt)ObscuredPrefs.GetInt("WPet");
        CSingleton<PlayerData>.Instance.DPet = (ObscuredInt)ObscuredPrefs.GetInt("DPet");

        CSingleton<PlayerData>.Instance.KPower = (ObscuredInt)ObscuredPrefs.GetInt("KPower");
        CSingleton<PlayerData>.Instance.SPower = (ObscuredInt)ObscuredPrefs.GetInt("SPower");
        CSingleton<PlayerData>.Instance.APower = (ObscuredInt)ObscuredPrefs.GetInt("APower");
        CSingleton<PlayerData>.Instance.WPower = (ObscuredInt)ObscuredPrefs.GetInt("WPower");
        CSingleton<PlayerData>.Instance.DPower = (ObscuredInt)ObscuredPrefs.GetInt("DPower");

        CSingleton<PlayerData>.Instance.KSwordLV = (ObscuredInt)ObscuredPrefs.GetInt("KSwordLV");
        CSingleton<PlayerData>.Instance.SSwordLV = (ObscuredInt)ObscuredPrefs.GetInt("SSwordLV");
        CSingleton<PlayerData>.Instance.ASwordLV = (ObscuredInt)ObscuredPrefs.GetInt("ASwordLV");
        CSingleton<PlayerData>.Instance.WSwordLV = (ObscuredInt)ObscuredPrefs.GetInt("WSwordLV");
        CSingleton<PlayerData>.Instance.DSwordLV = (ObscuredInt)ObscuredPrefs.GetInt("DSwordLV");

        CSingleton<PlayerData>.Instance.KWeaponLV = (ObscuredInt)ObscuredPrefs.GetInt("KWeaponLV");
        CSingleton<PlayerData>.Instance.SWeaponLV = (ObscuredInt)ObscuredPrefs.GetInt("SWeaponLV");
        CSingleton<PlayerData>.Instance.AWeaponLV = (ObscuredInt)ObscuredPrefs.GetInt("AWeaponLV");
        CSingleton<PlayerData>.Instance.WWeaponLV = (ObscuredInt)ObscuredPrefs.GetInt("WWeaponLV");
        CSingleton<PlayerData>.Instance.DWeaponLV = (ObscuredInt)ObscuredPrefs.GetInt("DWeaponLV");

        CSingleton<PlayerData>.Instance.KDieflag = (ObscuredBool)ObscuredPrefs.GetBool("KDieflag");
        CSingleton<PlayerData>.Instance.SDieflag = (ObscuredBool)ObscuredPrefs.GetBool("SDieflag");
        CSingleton<PlayerData>.Instance.ADieflag = (ObscuredBool)ObscuredPrefs.GetBool("ADieflag");
        CSingleton<PlayerData>.Instance.WDieflag = (ObscuredBool)ObscuredPrefs.GetBool("WDieflag");
        CSingleton<PlayerData>.Instance.DDieflag = (ObscuredBool)ObscuredPrefs.GetBool("DDieflag");

        // Gold is a double with no floor, unlike Dia and Key below.
        CSingleton<PlayerData>.Instance.Gold = (ObscuredDouble)ObscuredPrefs.GetDouble("Gold");
        CSingleton<PlayerData>.Instance.Dia = (ObscuredInt)ObscuredPrefs.GetInt("Dia", 0);
        // Negative diamonds are raised to 0. Example: a stored -5 loads as 0, while 0 and positive
        // values are kept.
        if ((int)CSingleton<PlayerData>.Instance.Dia < 0)
        {
            CSingleton<PlayerData>.Instance.Dia = 0;
        }

        // Key is also a double, so the check below uses a double comparison.
        CSingleton<PlayerData>.Instance.Key = (ObscuredDouble)ObscuredPrefs.GetDouble("Key", 0);
        // A negative Key is raised to 0; a Key of 0 or more is kept.
        if ((double)CSingleton<PlayerData>.Instance.Key < 0)
        {
            CSingleton<PlayerData>.Instance.Key = 0;
        }

        // TotalKey has no floor applied.
        CSingleton<PlayerData>.Instance.TotalKey = (ObscuredDouble)ObscuredPrefs.GetDouble("TotalKey", 0);
        // EnemyNumber gets its floor of 0 near the end of the method, not here, so code run
        // between these two points sees the raw value.
        CSingleton<PlayerData>.Instance.EnemyNumber = (ObscuredInt)ObscuredPrefs.GetInt("EnemyNumber");
        // A missing key defaults to 1, and the check below raises 0 or any negative to 1. Example:
        // a stored -3 loads as 1.
        CSingleton<PlayerData>.Instance.Rebirth = (ObscuredInt)ObscuredPrefs.GetInt("Rebirth", 1);
        if ((int)CSingleton<PlayerData>.Instance.Rebirth <= 0)
        {
            CSingleton<PlayerData>.Instance.Rebirth = 1;
        }

        // Same default and floor as Rebirth. Stage can still be overwritten further down from
        // BangchiStage.
        CSingleton<PlayerData>.Instance.Stage = (ObscuredInt)ObscuredPrefs.GetInt("Stage", 1);
        if ((int)CSingleton<PlayerData>.Instance.Stage <= 0)
        {
            CSingleton<PlayerData>.Instance.Stage = 1;
        }

        // InitStage follows the same default-1, floor-1 rule.
        CSingleton<PlayerData>.Instance.InitStage = (ObscuredInt)ObscuredPrefs.GetInt("InitStage", 1);
        if ((int)CSingleton<PlayerData>.Instance.InitStage <= 0)
        {
            CSingleton<PlayerData>.Instance.InitStage = 1;
        }

        CSingleton<PlayerData>.Instance.BestStage = (ObscuredInt)ObscuredPrefs.GetInt("BestStage");
        // Honor defaults to 0 and negatives are raised to 0.
        CSingleton<PlayerData>.Instance.Honor = (ObscuredInt)ObscuredPrefs.GetInt("Honor", 0);
        if ((int)CSingleton<PlayerData>.Instance.Honor < 0)
        {
            CSingleton<PlayerData>.Instance.Honor = 0;
        }
        
        CSingleton<PlayerData>.Instance.MagicPowder = (ObscuredInt)ObscuredPrefs.GetInt("MagicPowder");
        CSingleton<PlayerData>.Instance.PlayTime = (ObscuredFloat)ObscuredPrefs.GetFloat("PlayTime");
        CSingleton<PlayerData>.Instance.AttendDate = (ObscuredInt)ObscuredPrefs.GetInt("AttendDate");
        // The default of -1, rather than 0, lets a missing key be told apart from a stored 0.
        CSingleton<PlayerData>.Instance.BokgiCnt = (ObscuredInt)ObscuredPrefs.GetInt("BokgiCnt", -1);
        // A missing date loads as the three comma-separated zeros "0,0,0", not as an empty string.
        CSingleton<PlayerData>.Instance.SavedDate = (ObscuredString)ObscuredPrefs.GetString("SavedDate", "0,0,0");

        CSingleton<PlayerData>.Instance.TeamSkill1 = (ObscuredInt)ObscuredPrefs.GetInt("TeamSkill1");
        CSingleton<PlayerData>.Instance.TeamSkill2 = (ObscuredInt)ObscuredPrefs.GetInt("TeamSkill2");
        CSingleton<PlayerData>.Instance.TeamSkill3 = (ObscuredInt)ObscuredPrefs.GetInt("TeamSkill3");
        // From here on some key names differ from their field names ("m_GrowupBitFlag" loads
        // Bitflag_growup, "_GrowUpPack2" loads GrowUpPack2), so search by key string, not by field
        // name, when tracing where a value is written.
        CSingleton<PlayerData>.Instance.Bitflag_growup = (ObscuredInt)ObscuredPrefs.GetInt("m_GrowupBitFlag");
        CSingleton<PlayerData>.Instance.AttendLV = (ObscuredInt)ObscuredPrefs.GetInt("m_AttendLV");
        CSingleton<PlayerData>.Instance.GrowUpPack2 = (ObscuredInt)ObscuredPrefs.GetInt("_GrowUpPack2");
        CSingleton<PlayerData>.Instance.GrowUpPack3 = (ObscuredInt)ObscuredPrefs.GetInt("_GrowUpPack3");
        CSingleton<PlayerData>.Instance.GrowUpPack4 = (ObscuredInt)ObscuredPrefs.GetInt("_GrowUpPack4");

        // The index starts at 1 and the key number equals the index: "Ingredient_1" goes to
        // m_Material[1], and index 0 is not assigned here. The array must already be allocated,
        // because its length sets how many keys are read (Length - 1).
        for (ObscuredInt i = 1; i < CSingleton<PlayerData>.Instance.m_Material.Length; i++)
            {
                ObscuredString tempStr = (ObscuredString)CSingleton<StringManager>.Instance.Concat("Ingredient_", i.ToString());
                CSingleton<PlayerData>.Instance.m_Material[i] = (ObscuredInt)ObscuredPrefs.GetInt(tempStr);
            }
            // Unlike the ingredient loop, this loop starts at 0 and adds 1 for the key: m_Catal[0]
            // reads "Catalyst_1", so all Length slots are filled.
            for (ObscuredInt i = 0; i < CSingleton<PlayerData>.Instance.m_Catal.Length; i++)
            {
                ObscuredString tempStr = (ObscuredString)CSingleton<StringManager>.Instance.Concat("Catalyst_", (i + 1).ToString());
                CSingleton<PlayerData>.Instance.m_Catal[i] = (ObscuredInt)ObscuredPrefs.GetInt(tempStr);
            }

            // These mission values are read before SetUserQuest below, so the quest setup sees
            // them.
            CSingleton<DataManager>.Instance.CompleteSpecialMission = (ObscuredInt)ObscuredPrefs.GetInt("m_CompleteSpecialMission", 0);
            CSingleton<DataManager>.Instance.Mileage = (ObscuredInt)ObscuredPrefs.GetInt("m_Mileage", 0);
            // Negative mileage is raised to 0.
            if ((int)CSingleton<DataManager>.Instance.Mileage < 0)
            {
                CSingleton<DataManager>.Instance.Mileage = 0;
            }
            CSingleton<DataManager>.Instance.BestStageForMissions = (ObscuredInt)ObscuredPrefs.GetInt("m_BestStageForMission", 0);

            // The quest setup runs here, after the mission values above and before the relic
            // values below are loaded.
            GameDataManager.SetUserQuest();

            // Unlike most keys here, the relic counts below pass an explicit default of 0, which
            // gives the same result as the no-default form.
            CSingleton<PlayerData>.Instance.RelicSetFlag = (ObscuredBool)ObscuredPrefs.GetBool("RelicSetFlag");

            CSingleton<PlayerData>.Instance.Tuto = (ObscuredInt)ObscuredPrefs.GetInt("Tuto");
            CSingleton<PlayerData>.Instance.VipState = (ObscuredInt)ObscuredPrefs.GetInt("VipState");
            CSingleton<PlayerData>.Instance.VipTime1 = (ObscuredInt)ObscuredPrefs.GetInt("VipTime1");
            CSingleton<PlayerData>.Instance.NewTuto = (ObscuredInt)ObscuredPrefs.GetInt("NewTuto");
            CSingleton<PlayerData>.Instance.GrowUpPack = (ObscuredInt)ObscuredPrefs.GetInt("GrowUpPack");
            CSingleton<PlayerData>.Instance.SpecialState = (ObscuredInt)ObscuredPrefs.GetInt("SpecialState");
            CSingleton<PlayerData>.Instance.Relic1 = (ObscuredInt)ObscuredPrefs.GetInt("Relic1", 0);
            CSingleton<PlayerData>.Instance.Relic2 = (ObscuredInt)ObscuredPrefs.GetInt("Relic2", 0);
            CSingleton<PlayerData>.Instance.Relic3 = (ObscuredInt)ObscuredPrefs.GetInt("Relic3", 0);
            CSingleton<PlayerData>.Instance.Relic4 = (ObscuredInt)ObscuredPrefs.GetInt("Relic4", 0);
            CSingleton<PlayerData>.Instance.Relic5 = (ObscuredInt)ObscuredPrefs.GetInt("Relic5", 0);
            CSingleton<PlayerData>.Instance.Relic6 = (ObscuredInt)ObscuredPrefs.GetInt("Relic6", 0);
            CSingleton<PlayerData>.Instance.Relic7 = (ObscuredInt)ObscuredPrefs.GetInt("Relic7", 0);
            CSingleton<PlayerData>.Instance.Relic8 = (ObscuredInt)ObscuredPrefs.GetInt("Relic8", 0);
            CSingleton<PlayerData>.Instance.Relic9 = (ObscuredInt)ObscuredPrefs.GetInt("Relic9", 0);
            CSingleton<PlayerData>.Instance.Relic10 = (ObscuredInt)ObscuredPrefs.GetInt("Relic10", 0);
            CSingleton<PlayerData>.Instance.Relic11 = (ObscuredInt)ObscuredPrefs.GetInt("Relic11", 0);
            CSingleton<PlayerData>.Instance.Relic12 = (ObscuredInt)ObscuredPrefs.GetInt("Relic12", 0);
            CSingleton<PlayerData>.Instance.Relic13 = (ObscuredInt)ObscuredPrefs.GetInt("Relic13", 0);
            CSingleton<PlayerData>.Instance.Relic14 = (ObscuredInt)ObscuredPrefs.GetInt("Relic14", 0);
            CSingleton<PlayerData>.Instance.Relic15 = (ObscuredInt)ObscuredPrefs.GetInt("Relic15", 0);
            CSingleton<PlayerData>.Instance.Relic16 = (ObscuredInt)ObscuredPrefs.GetInt("Relic16", 0);
            CSingleton<PlayerData>.Instance.Relic17 = (ObscuredInt)ObscuredPrefs.GetInt("Relic17", 0);
            CSingleton<PlayerData>.Instance.Relic18 = (ObscuredInt)ObscuredPrefs.GetInt("Relic18", 0);
            CSingleton<PlayerData>.Instance.Relic19 = (ObscuredInt)ObscuredPrefs.GetInt("Relic19", 0);
            CSingleton<PlayerData>.Instance.Relic20 = (ObscuredInt)ObscuredPrefs.GetInt("Relic20", 0);
            CSingleton<PlayerData>.Instance.Relic21 = (ObscuredInt)ObscuredPrefs.GetInt("Relic21", 0);

            CSingleton<PlayerData>.Instance.Relic22 = (ObscuredInt)ObscuredPrefs.GetInt("Relic22", 0);
            CSingleton<PlayerData>.Instance.Relic23 = (ObscuredInt)ObscuredPrefs.GetInt("Relic23", 0);
            CSingleton<PlayerData>.Instance.Relic24 = (ObscuredInt)ObscuredPrefs.GetInt("Relic24", 0);
            CSingleton<PlayerData>.Instance.Relic25 = (ObscuredInt)ObscuredPrefs.GetInt("Relic25", 0);
            CSingleton<PlayerData>.Instance.Relic26 = (ObscuredInt)ObscuredPrefs.GetInt("Relic26", 0);

            // Sequence keys are read only for relics 3, 7 and 9 through 26; no other numbers have
            // a key read here.
            CSingleton<PlayerData>.Instance.RelicSequence_3 = (ObscuredInt)ObscuredPrefs.GetInt("RelicSequence_3", 0);
            CSingleton<PlayerData>.Instance.RelicSequence_7 = (ObscuredInt)ObscuredPrefs.GetInt("RelicSequence_7", 0);
            CSingleton<PlayerData>.Instance.RelicSequence_9 = (ObscuredInt)ObscuredPrefs.GetInt("RelicSequence_9", 0);
            CSingleton<PlayerData>.Instance.RelicSequence_10 = (ObscuredInt)ObscuredPrefs.GetInt("RelicSequence_10", 0);
            CSingleton<PlayerData>.Instance.RelicSequence_11 = (ObscuredInt)ObscuredPrefs.GetInt("RelicSequence_11", 0);
            CSingleton<PlayerData>.Instance.RelicSequence_12 = (ObscuredInt)ObscuredPrefs.GetInt("RelicSequence_12", 0);
            CSingleton<PlayerData>.Instance.RelicSequence_13 = (ObscuredInt)ObscuredPrefs.GetInt("RelicSequence_13", 0);
            CSingleton<PlayerData>.Instance.RelicSequence_14 = (ObscuredInt)ObscuredPrefs.GetInt("RelicSequence_14", 0);
            CSingleton<PlayerData>.Instance.RelicSequence_15 = (ObscuredInt)ObscuredPrefs.GetInt("RelicSequence_15", 0);
            CSingleton<PlayerData>.Instance.RelicSequence_16 = (ObscuredInt)ObscuredPrefs.GetInt("RelicSequence_16", 0);

            CSingleton<PlayerData>.Instance.RelicSequence_17 = (ObscuredInt)ObscuredPrefs.GetInt("RelicSequence_17", 0);
            CSingleton<PlayerData>.Instance.RelicSequence_18 = (ObscuredInt)ObscuredPrefs.GetInt("RelicSequence_18", 0);
            CSingleton<PlayerData>.Instance.RelicSequence_19 = (ObscuredInt)ObscuredPrefs.GetInt("RelicSequence_19", 0);
            CSingleton<PlayerData>.Instance.RelicSequence_20 = (ObscuredInt)ObscuredPrefs.GetInt("RelicSequence_20", 0);
            CSingleton<PlayerData>.Instance.RelicSequence_21 = (ObscuredInt)ObscuredPrefs.GetInt("RelicSequence_21", 0);
            CSingleton<PlayerData>.Instance.RelicSequence_22 = (ObscuredInt)ObscuredPrefs.GetInt("RelicSequence_22", 0);
            CSingleton<PlayerData>.Instance.RelicSequence_23 = (ObscuredInt)ObscuredPrefs.GetInt("RelicSequence_23", 0);
            CSingleton<PlayerData>.Instance.RelicSequence_24 = (ObscuredInt)ObscuredPrefs.GetInt("RelicSequence_24", 0);
            CSingleton<PlayerData>.Instance.RelicSequence_25 = (ObscuredInt)ObscuredPrefs.GetInt("RelicSequence_25", 0);
            CSingleton<PlayerData>.Instance.RelicSequence_26 = (ObscuredInt)ObscuredPrefs.GetInt("RelicSequence_26", 0);

        CSingleton<PlayerData>.Instance.RelicSetFlag = (ObscuredBool)ObscuredPrefs.GetBool("RelicSetFlag");
        // RelicArry is stored as one comma-separated string, and LoadRelicArry keeps its split
        // form.
        CSingleton<PlayerData>.Instance.RelicArry = (ObscuredString)ObscuredPrefs.GetString("RelicArry");
        // Split(',') keeps empty entries. Example: "3,7,9" gives three entries, and a trailing
        // comma in "3,7," adds an empty third entry.
        CSingleton<PlayerData>.Instance.LoadRelicArry = CSingleton<PlayerData>.Instance.RelicArry.ToString().Split(',');

        // Read as a float; there is no floor on this or on the counters below.
        CSingleton<PlayerData>.Instance.TotalWaitTime = (ObscuredFloat)ObscuredPrefs.GetFloat("m_TotalWaitTime");

        CSingleton<PlayerData>.Instance.KillNormalMonster = (ObscuredInt)ObscuredPrefs.GetInt("m_KillNormalMonster");
        CSingleton<PlayerData>.Instance.KillBossMonster = (ObscuredInt)ObscuredPrefs.GetInt("m_KillBossMonster");
        CSingleton<PlayerData>.Instance.TotalAllDie = (ObscuredInt)ObscuredPrefs.GetInt("m_TotalAllDie");
        CSingleton<PlayerData>.Instance.TotalBangchi = (ObscuredInt)ObscuredPrefs.GetInt("m_TotalBangchi");
        CSingleton<PlayerData>.Instance.RouletteFree = (ObscuredInt)ObscuredPrefs.GetInt("m_RouletteFree");

        // Only items 3, 4, 5, 7, 10 and 11 have keys read here; the other numbers are not loaded
        // by this method.
        CSingleton<PlayerData>.Instance.Item3 = (ObscuredInt)ObscuredPrefs.GetInt("Item3", 0);
        CSingleton<PlayerData>.Instance.Item4 = (ObscuredInt)ObscuredPrefs.GetInt("Item4", 0);
        CSingleton<PlayerData>.Instance.Item5 = (ObscuredInt)ObscuredPrefs.GetInt("Item5", 0);

        CSingleton<PlayerData>.Instance.Item7 = (ObscuredInt)ObscuredPrefs.GetInt("Item7", 0);
        CSingleton<PlayerData>.Instance.Item10 = (ObscuredInt)ObscuredPrefs.GetInt("Item10", 0);
        CSingleton<PlayerData>.Instance.Item11 = (ObscuredInt)ObscuredPrefs.GetInt("Item11", 0);

        // The buff timers are floats with default 0; there are no Bufftime1 or Bufftime5 reads.
        CSingleton<PlayerData>.Instance.Bufftime2 = (ObscuredFloat)ObscuredPrefs.GetFloat("Bufftime2");
        CSingleton<PlayerData>.Instance.Bufftime3 = (ObscuredFloat)ObscuredPrefs.GetFloat("Bufftime3");
        CSingleton<PlayerData>.Instance.Bufftime4 = (ObscuredFloat)ObscuredPrefs.GetFloat("Bufftime4");

        // Each of the seven ItemCnt values gets the same guard: a value of 0 or below is set to 0.
        // Its effect is to raise negatives to 0. Example: a stored -2 loads as 0, and 4 stays 4.
        CSingleton<PlayerData>.Instance.ItemCnt1 = (ObscuredInt)ObscuredPrefs.GetInt("ItemCnt1");
        if ((int)CSingleton<PlayerData>.Instance.ItemCnt1 <= 0)
        {
            CSingleton<PlayerData>.Instance.ItemCnt1 = 0;
        }

        CSingleton<PlayerData>.Instance.ItemCnt2 = (ObscuredInt)ObscuredPrefs.GetInt("ItemCnt2");
        if ((int)CSingleton<PlayerData>.Instance.ItemCnt2 <= 0)
        {
            CSingleton<PlayerData>.Instance.ItemCnt2 = 0;
        }

        CSingleton<PlayerData>.Instance.ItemCnt3 = (ObscuredInt)ObscuredPrefs.GetInt("ItemCnt3");
        if ((int)CSingleton<PlayerData>.Instance.ItemCnt3 <= 0)
        {
            CSingleton<PlayerData>.Instance.ItemCnt3 = 0;
        }

        CSingleton<PlayerData>.Instance.ItemCnt4 = (ObscuredInt)ObscuredPrefs.GetInt("ItemCnt4");
        if ((int)CSingleton<PlayerData>.Instance.ItemCnt4 <= 0)
        {
            CSingleton<PlayerData>.Instance.ItemCnt4 = 0;
        }

        CSingleton<PlayerData>.Instance.ItemCnt5 = (ObscuredInt)ObscuredPrefs.GetInt("ItemCnt5");
        if ((int)CSingleton<PlayerData>.Instance.ItemCnt5 <= 0)
        {
            CSingleton<PlayerData>.Instance.ItemCnt5 = 0;
        }

        CSingleton<PlayerData>.Instance.ItemCnt6 = (ObscuredInt)ObscuredPrefs.GetInt("ItemCnt6");
        if ((int)CSingleton<PlayerData>.Instance.ItemCnt6 <= 0)
        {
            CSingleton<PlayerData>.Instance.ItemCnt6 = 0;
        }

        CSingleton<PlayerData>.Instance.ItemCnt7 = (ObscuredInt)ObscuredPrefs.GetInt("ItemCnt7");
        if ((int)CSingleton<PlayerData>.Instance.ItemCnt7 <= 0)
        {
            CSingleton<PlayerData>.Instance.ItemCnt7 = 0;
        }

        // These three keys carry an "m_" prefix in the store that their field names lack.
        CSingleton<PlayerData>.Instance.AttendValue = (ObscuredInt)ObscuredPrefs.GetInt("m_AttendValue");
        CSingleton<PlayerData>.Instance.AcquireValue = (ObscuredInt)ObscuredPrefs.GetInt("m_AcquireValue");
        CSingleton<PlayerData>.Instance.Get = (ObscuredInt)ObscuredPrefs.GetInt("m_Get");
        CSingleton<PlayerData>.Instance.StoryPrologue = (ObscuredBool)ObscuredPrefs.GetBool("StoryPrologue");


        // The package flags below are appended with Add, so each list gets its new entries after
        // whatever it held when this method started. Positions match key numbers only if the lists
        // start empty.
        CSingleton<DataManager>.Instance.m_PackageRebirthCtn = (ObscuredInt)ObscuredPrefs.GetInt("m_PackageRebirthCtn", 0);
        // package1_1 and package1_2 go into the list in that order, while package1_3 goes to a
        // separate scalar field.
        CSingleton<DataManager>.Instance.m_OncePackagePurchaseFlag.Add((ObscuredInt)ObscuredPrefs.GetInt("package1_1"));
        CSingleton<DataManager>.Instance.m_OncePackagePurchaseFlag.Add((ObscuredInt)ObscuredPrefs.GetInt("package1_2"));
        CSingleton<DataManager>.Instance.m_OncePackagePurchaseFlag2 = (ObscuredInt)ObscuredPrefs.GetInt("package1_3");
        // i runs 0 to 2 and the key adds 1, so this appends "package2_1", "package2_2" and
        // "package2_3" in that order.
        for (ObscuredInt i = 0; i < 3; i++)
        {
            ObscuredString tempStr = (ObscuredString)CSingleton<StringManager>.Instance.Concat("package2_", (i + 1).ToString());
            CSingleton<DataManager>.Instance.m_OncePackagePurchaseFlag3.Add((ObscuredInt)ObscuredPrefs.GetInt(tempStr));
        }

        // The same pattern for the tournament packages: keys "package4_1" to "package4_3" are
        // appended in order.
        for (ObscuredInt i = 0; i < 3; i++)
        {
            ObscuredString tempStr = (ObscuredString)CSingleton<StringManager>.Instance.Concat("package4_", (i + 1).ToString());
            CSingleton<DataManager>.Instance.m_OncePackageTournamentFlag.Add((ObscuredInt)ObscuredPrefs.GetInt(tempStr));
        }

        // Three entries are appended in key order; with an empty list at the start, position 0
        // holds m_RebirthBuy_1.
        CSingleton<DataManager>.Instance.m_RebirthBuy.Add((ObscuredInt)ObscuredPrefs.GetInt("m_RebirthBuy_1"));
        CSingleton<DataManager>.Instance.m_RebirthBuy.Add((ObscuredInt)ObscuredPrefs.GetInt("m_RebirthBuy_2"));
        CSingleton<DataManager>.Instance.m_RebirthBuy.Add((ObscuredInt)ObscuredPrefs.GetInt("m_RebirthBuy_3"));

        // The buff purchase list is filled the same way, entries 1 to 3 in order.
        CSingleton<DataManager>.Instance.m_BuffBuy.Add((ObscuredInt)ObscuredPrefs.GetInt("m_BuffBuy_1"));
        CSingleton<DataManager>.Instance.m_BuffBuy.Add((ObscuredInt)ObscuredPrefs.GetInt("m_BuffBuy_2"));
        CSingleton<DataManager>.Instance.m_BuffBuy.Add((ObscuredInt)ObscuredPrefs.GetInt("m_BuffBuy_3"));

        // The Bangchi values have defaults but no floors. BangchiStage comes from the key
        // "Local_Stage", not from a key named after the field.
        CSingleton<DataManager>.Instance.BangchiMaxStage = (ObscuredInt)ObscuredPrefs.GetInt("BangchiMaxStage", 1);
        CSingleton<DataManager>.Instance.BangchiEnded = (ObscuredInt)ObscuredPrefs.GetInt("BangchiEnded", 0);
        CSingleton<DataManager>.Instance.BangchiStage = (ObscuredInt)ObscuredPrefs.GetInt("Local_Stage", 1);
        // An idle-king run cut off by a restart leaves the player on the main stage he left.
        if (CSingleton<DataManager>.Instance.m_BangchiKingOpen)
        {
            // m_BangchiKingOpen is not read from the store here; its value in memory at the time
            // of the call decides this. The flag is cleared before Stage is overwritten, so a
            // later load with the flag still false keeps the Stage read from the store.
            CSingleton<DataManager>.Instance.m_BangchiKingOpen = false;
            // This replaces the Stage loaded earlier with BangchiStage. Because BangchiStage has
            // no floor, the earlier raise-to-1 rule does not apply to this value.
            CSingleton<PlayerData>.Instance.Stage = CSingleton<DataManager>.Instance.BangchiStage;
        }

        // The key strings "PTsvae" and "BTsave" must be written with exactly this spelling
        // elsewhere for these reads to find them.
        CSingleton<PlayerData>.Instance.PTsvae = (ObscuredFloat)ObscuredPrefs.GetFloat("PTsvae");
        CSingleton<PlayerData>.Instance.BTsave = (ObscuredFloat)ObscuredPrefs.GetFloat("BTsave");
        CSingleton<PlayerData>.Instance.JackpotMon = (ObscuredInt)ObscuredPrefs.GetInt("JackpotMon");
        // The key is "StoyOneView" without the "m_" of the field.
        CSingleton<PlayerData>.Instance.m_StoyOneView = (ObscuredInt)ObscuredPrefs.GetInt("StoyOneView", 0);
        // SaveGameFlag defaults to false for a fresh install.
        CSingleton<PlayerData>.Instance.SaveGameFlag = (ObscuredBool)ObscuredPrefs.GetBool("SaveGameFlag", false);

        // A missing or non-positive mission time is replaced with DataManager's m_NextMondayTime.
        // That value is not loaded in this method, so it must already be set before the call.
        CSingleton<PlayerData>.Instance.WeekMissionTime = (ObscuredInt)ObscuredPrefs.GetInt("m_WeekMissionTime", 0);
        if ((int)CSingleton<PlayerData>.Instance.WeekMissionTime <= 0)
        {
            CSingleton<PlayerData>.Instance.WeekMissionTime = CSingleton<DataManager>.Instance.m_NextMondayTime;
        }
        // When the current time has reached the stored time, a "W" mission is created. Example:
        // stored 5000 and now 6000 create it. A fresh install uses m_NextMondayTime, so nothing is
        // created unless that time is already reached.
        if (CSingleton<ServerSource>.Instance.GetCurrentTime() >= (int)CSingleton<PlayerData>.Instance.WeekMissionTime)
        {
            GameDataManager.CreateMission("W");
        }

        // The key is "m_WaitTimeReset", while the field is WAITTIME_RESET.
        CSingleton<PlayerData>.Instance.WAITTIME_RESET = (ObscuredInt)ObscuredPrefs.GetInt("m_WaitTimeReset", 0);

        // The pet shop and relic lists are built here, after every relic count, sequence and
        // RelicArry value above has been loaded.
        GameDataManager.SetPetShopData();
        GameDataManager.SetAncientRelicDataList();
        GameDataManager.SetLegendRelicDataList();

        // The first load, with RebirthFlag absent, grants 5 and marks the flag true. Every later
        // load reads RemainADRebirth instead, defaulting to 0. The flag write reaches the disk
        // through the Save call at the end of this method.
        if (!ObscuredPrefs.GetBool("RebirthFlag", false))
        {
            CSingleton<DataManager>.Instance.RemainADRebirth = 5;
            ObscuredPrefs.SetBool("RebirthFlag", true);
        }
        else
        {
            // From the second load onward, the stored count is used as is, with no floor.
            CSingleton<DataManager>.Instance.RemainADRebirth = (ObscuredInt)ObscuredPrefs.GetInt("RemainADRebirth", 0);
        }

        // EnemyNumber, read much earlier, is only raised to 0 here when negative.
        if ((int)CSingleton<PlayerData>.Instance.EnemyNumber < 0)
        {
            CSingleton<PlayerData>.Instance.EnemyNumber = 0;
        }

        // These timer values all default to 0 when absent.
        CSingleton<DataManager>.Instance.m_LoadTime = (ObscuredInt)ObscuredPrefs.GetInt("LoadTime", 0);
        CSingleton<DataManager>.Instance.OffLineTime = (ObscuredInt)ObscuredPrefs.GetInt("OffLineTime", 0);
        // The nation code is kept as a string with an empty default and is not checked here.
        CSingleton<DataManager>.Instance.m_CountryCodePath = (ObscuredString)ObscuredPrefs.GetString("selected_nation", string.Empty);
        CSingleton<DataManager>.Instance.m_RouletteTimer = (ObscuredInt)ObscuredPrefs.GetInt("m_RouletteTimer", 0);
        CSingleton<DataManager>.Instance.m_SpecialRewardValue = (ObscuredString)ObscuredPrefs.GetString("m_SpecialRewardValue", string.Empty);
        // Play time and neglect time are each stored as three separate day, hour and minute keys
        // rather than one total.
        CSingleton<DataManager>.Instance.m_PlayTimeDay = (ObscuredInt)ObscuredPrefs.GetInt("m_PlayTimeDay", 0);
        CSingleton<DataManager>.Instance.m_PlayTimeHour = (ObscuredInt)ObscuredPrefs.GetInt("m_PlayTimeHour", 0);
        CSingleton<DataManager>.Instance.m_PlayTimeMinute = (ObscuredInt)ObscuredPrefs.GetInt("m_PlayTimeMinute", 0);
        CSingleton<DataManager>.Instance.m_NeglectTimeDay = (ObscuredInt)ObscuredPrefs.GetInt("m_NeglectTimeDay", 0);
        CSingleton<DataManager>.Instance.m_NeglectTimeHour = (ObscuredInt)ObscuredPrefs.GetInt("m_NeglectTimeHour", 0);
        CSingleton<DataManager>.Instance.m_NeglectTimeMinute = (ObscuredInt)ObscuredPrefs.GetInt("m_NeglectTimeMinute", 0);
        // Auto-login activation defaults to true on a fresh install.
        CSingleton<PlayerData>.Instance.LoginAutoActive = (ObscuredBool)ObscuredPrefs.GetBool("LoginAutoActive", true);
        // SYSTEM_FLAG is set to 1 on every load and is not read from the store.
        CSingleton<PlayerData>.Instance.SYSTEM_FLAG = 1;

        // Save commits pending writes, including the RebirthFlag set above, before the callback
        // runs.
        ObscuredPrefs.Save();

        // The callback is optional and runs only after every field is assigned and the store is
        // saved.
        if (action != null) action();
    }
}
