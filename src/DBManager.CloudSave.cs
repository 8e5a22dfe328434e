/*
 * Turns the save state into one JSON text for the cloud, the counterpart of GetCloudString in the
 * other part of DBManager. SetCloudString starts from an empty JSON object and adds one key per
 * saved value. The values come from the PlayerData and DataManager singletons or straight from
 * ObscuredPrefs, and the method returns the object's text. It only reads: no singleton field or
 * pref is changed. The key names are the contract with the restore, which looks each one up by
 * name, so adding, dropping or renaming a key here needs the same change there.
 */
using UnityEngine;
using SimpleJSON;
using CodeStage;
using CodeStage.AntiCheat.ObscuredTypes;

public partial class DBManager : CSingleton<DBManager>
{
	#region 클라우드 문자열 만들기
	/// <summary>
	/// Key order in the text does not matter to the restore, since it reads every key by name. This
	/// method and the restore list the keys in the same order, which makes the two easy to compare
	/// line by line.
	/// </summary>
	public ObscuredString SetCloudString()
	{
        // Parsing "{}" gives an empty JSON object node, so each Add below inserts a named member.
        // Starting from any other text would change what Add builds.
        ObscuredString loadStr = "{}";
		var jo = JSON.Parse (loadStr);

        #region Play
        // The explicit casts turn each value into a plain float, int, bool, double or string
        // before SimpleJSON's implicit conversion builds the node. The restore reads these five
        // pet skill times back with AsFloat.
        jo.Add("KPetSkillTime", (float)CSingleton<PlayerData>.Instance.KPetSkillTime);
        jo.Add("SPetSkillTime", (float)CSingleton<PlayerData>.Instance.SPetSkillTime);
        jo.Add("APetSkillTime", (float)CSingleton<PlayerData>.Instance.APetSkillTime);
        jo.Add("WPetSkillTime", (float)CSingleton<PlayerData>.Instance.WPetSkillTime);
        jo.Add("DPetSkillTime", (float)CSingleton<PlayerData>.Instance.DPetSkillTime);
        jo.Add("ShopRaward", (int)CSingleton<PlayerData>.Instance.ShopRaward);
        jo.Add("ShopRaward2", (int)CSingleton<PlayerData>.Instance.ShopRaward2);
        jo.Add("ShopReward3", (int)CSingleton<PlayerData>.Instance.ShopReward3);
        jo.Add("SavedTime", (int)CSingleton<PlayerData>.Instance.SavedTime);        
        jo.Add("TStime1", (float)CSingleton<PlayerData>.Instance.TStime1);
        jo.Add("TStime2", (float)CSingleton<PlayerData>.Instance.TStime2);
        jo.Add("TStime3", (float)CSingleton<PlayerData>.Instance.TStime3);
        jo.Add("ReBuy1", (int)CSingleton<PlayerData>.Instance.ReBuy1);
        jo.Add("ReBuy2", (int)CSingleton<PlayerData>.Instance.ReBuy2);
        jo.Add("GetStage60", (int)CSingleton<PlayerData>.Instance.GetStage60);
        jo.Add("GetStage200", (int)CSingleton<PlayerData>.Instance.GetStage200);
        jo.Add("LockFlag400", (int)CSingleton<PlayerData>.Instance.LockFlag400);
        jo.Add("AutoFlagK", (bool)CSingleton<PlayerData>.Instance.AutoFlagK);
        jo.Add("AutoFlagS", (bool)CSingleton<PlayerData>.Instance.AutoFlagS);
        jo.Add("AutoFlagA", (bool)CSingleton<PlayerData>.Instance.AutoFlagA);
        jo.Add("AutoFlagW", (bool)CSingleton<PlayerData>.Instance.AutoFlagW);
        jo.Add("AutoFlagD", (bool)CSingleton<PlayerData>.Instance.AutoFlagD);
        jo.Add("CounterFlagK", (bool)CSingleton<PlayerData>.Instance.CounterFlagK);
        jo.Add("CounterFlagS", (bool)CSingleton<PlayerData>.Instance.CounterFlagS);
        jo.Add("CounterFlagA", (bool)CSingleton<PlayerData>.Instance.CounterFlagA);
        jo.Add("CounterFlagW", (bool)CSingleton<PlayerData>.Instance.CounterFlagW);
        jo.Add("CounterFlagD", (bool)CSingleton<PlayerData>.Instance.CounterFlagD);
		jo.Add ("StoryStore", (int)CSingleton<PlayerData>.Instance.StoryStore);
        jo.Add("TipWoman", (bool)CSingleton<PlayerData>.Instance.TipWoman);
        // The accessory data is copied from ObscuredPrefs as an opaque string. It sits in the JSON
        // as one string value, not as nested objects, and the restore writes it back to the same
        // three pref keys unchanged before the accessory lists are rebuilt from it.
        jo.Add("AccData", ObscuredPrefs.GetString("AccData"));
        jo.Add("AccShopData", ObscuredPrefs.GetString("AccShopData"));
        jo.Add("AccSlotData", ObscuredPrefs.GetString("AccSlotData"));
        jo.Add("AccessoryShopChangeFlag", (bool)CSingleton<DataManager>.Instance.AccessoryShopChangeFlag);
        jo.Add("AccessoryShopChangeTimer", (int)CSingleton<DataManager>.Instance.AccessoryShopChangeTimer);
        #endregion

        #region WP
        // CSword and Costume values are per-class bit masks. The closet cells test a costume's
        // BIT_NO against them, so the whole int has to reach the text unchanged. For example, a
        // mask of 5 marks the costumes with bits 1 and 4 as owned.
        jo.Add("CSwordK", (int)CSingleton<PlayerData>.Instance.CSwordK);
        jo.Add("CSwordS", (int)CSingleton<PlayerData>.Instance.CSwordS);
        jo.Add("CSwordA", (int)CSingleton<PlayerData>.Instance.CSwordA);
        jo.Add("CSwordW", (int)CSingleton<PlayerData>.Instance.CSwordW);
        jo.Add("CSwordD", (int)CSingleton<PlayerData>.Instance.CSwordD);

        jo.Add("CostumeK", (int)CSingleton<PlayerData>.Instance.CostumeK);
        jo.Add("CostumeS", (int)CSingleton<PlayerData>.Instance.CostumeS);
        jo.Add("CostumeA", (int)CSingleton<PlayerData>.Instance.CostumeA);
        jo.Add("CostumeW", (int)CSingleton<PlayerData>.Instance.CostumeW);
        jo.Add("CostumeD", (int)CSingleton<PlayerData>.Instance.CostumeD);

        jo.Add("KPet", (int)CSingleton<PlayerData>.Instance.KPet);
        jo.Add("SPet", (int)CSingleton<PlayerData>.Instance.SPet);
        jo.Add("APet", (int)CSingleton<PlayerData>.Instance.APet);
        jo.Add("WPet", (int)CSingleton<PlayerData>.Instance.WPet);
        jo.Add("DPet", (int)CSingleton<PlayerData>.Instance.DPet);

        jo.Add("KPower", (int)CSingleton<PlayerData>.Instance.KPower);
        jo.Add("SPower", (int)CSingleton<PlayerData>.Instance.SPower);
        jo.Add("APower", (int)CSingleton<PlayerData>.Instance.APower);
        jo.Add("WPower", (int)CSingleton<PlayerData>.Instance.WPower);
        jo.Add("DPower", (int)CSingleton<PlayerData>.Instance.DPower);

        // SwordLV is the highest owned weapon index per class: the closet locks a weapon cell when
        // its index is above it. For example, KSwordLV 4 leaves weapons 0 to 4 of class K unlocked
        // and locks 5 and above. WeaponLV below plays the same role for the armor cells.
        jo.Add("KSwordLV", (int)CSingleton<PlayerData>.Instance.KSwordLV);
        jo.Add("SSwordLV", (int)CSingleton<PlayerData>.Instance.SSwordLV);
        jo.Add("ASwordLV", (int)CSingleton<PlayerData>.Instance.ASwordLV);
        jo.Add("WSwordLV", (int)CSingleton<PlayerData>.Instance.WSwordLV);
        jo.Add("DSwordLV", (int)CSingleton<PlayerData>.Instance.DSwordLV);

        jo.Add("KWeaponLV", (int)CSingleton<PlayerData>.Instance.KWeaponLV);
        jo.Add("SWeaponLV", (int)CSingleton<PlayerData>.Instance.SWeaponLV);
        jo.Add("AWeaponLV", (int)CSingleton<PlayerData>.Instance.AWeaponLV);
        jo.Add("WWeaponLV", (int)CSingleton<PlayerData>.Instance.WWeaponLV);
        jo.Add("DWeaponLV", (int)CSingleton<PlayerData>.Instance.DWeaponLV);


        jo.Add("KDieflag", (bool)CSingleton<PlayerData>.Instance.KDieflag);
        jo.Add("SDieflag", (bool)CSingleton<PlayerData>.Instance.SDieflag);
        jo.Add("ADieflag", (bool)CSingleton<PlayerData>.Instance.ADieflag);
        jo.Add("WDieflag", (bool)CSingleton<PlayerData>.Instance.WDieflag);
        jo.Add("DDieflag", (bool)CSingleton<PlayerData>.Instance.DDieflag);
        #endregion

        #region Gold
        // Gold, Key and TotalKey are written as double, so amounts beyond the int range reach the
        // text intact. Dia is cast to int.
        jo.Add("Gold", (double)CSingleton<PlayerData>.Instance.Gold);
        jo.Add("Dia", (int)CSingleton<PlayerData>.Instance.Dia);
        jo.Add("Key", (double)CSingleton<PlayerData>.Instance.Key);
        jo.Add("TotalKey", (double)CSingleton<PlayerData>.Instance.TotalKey);
        jo.Add("EnemyNumber", (int)CSingleton<PlayerData>.Instance.EnemyNumber);
        // Rebirth is written as it stands, even when it is 0 or negative. The restore lifts any
        // such value to 1, so a saved 0 comes back as 1.
        jo.Add("Rebirth", (int)CSingleton<PlayerData>.Instance.Rebirth);
        jo.Add("Stage", (int)CSingleton<PlayerData>.Instance.Stage);
        jo.Add("InitStage", (int)CSingleton<PlayerData>.Instance.InitStage);
        jo.Add("BestStage", (int)CSingleton<PlayerData>.Instance.BestStage);
        jo.Add("Honor", (int)CSingleton<PlayerData>.Instance.Honor);
		jo.Add ("MagicPowder", (int)CSingleton<PlayerData>.Instance.MagicPowder);
        jo.Add("PlayTime", (float)CSingleton<PlayerData>.Instance.PlayTime);
        jo.Add("AttendDate", (int)CSingleton<PlayerData>.Instance.AttendDate);
        jo.Add("BokgiCnt", (int)CSingleton<PlayerData>.Instance.BokgiCnt);
        // SavedDate travels as an unparsed string, so its format is whatever PlayerData holds.
        jo.Add("SavedDate", (string)CSingleton<PlayerData>.Instance.SavedDate);
        jo.Add("TeamSkill1", (int)CSingleton<PlayerData>.Instance.TeamSkill1);
        jo.Add("TeamSkill2", (int)CSingleton<PlayerData>.Instance.TeamSkill2);
        jo.Add("TeamSkill3", (int)CSingleton<PlayerData>.Instance.TeamSkill3);
        jo.Add("Bitflag_growup", (int)CSingleton<PlayerData>.Instance.Bitflag_growup);
        jo.Add("AttendLV", (int)CSingleton<PlayerData>.Instance.AttendLV);
		jo.Add("GrowUpPack2",(int)CSingleton<PlayerData>.Instance.GrowUpPack2);
        jo.Add("GrowUpPack3", (int)CSingleton<PlayerData>.Instance.GrowUpPack3);
        jo.Add("GrowUpPack4", (int)CSingleton<PlayerData>.Instance.GrowUpPack4);

        // 연금
        for ( int i = 1; i < CSingleton<PlayerData>.Instance.m_Material.Length; i++)
        {
            // Slot 0 of m_Material is never saved: keys run from Ingredient_1 to
            // Ingredient_(Length-1). For example, an 8-slot array gives Ingredient_1 to
            // Ingredient_7. The key count follows the current array length.
            var key = CSingleton<StringManager>.Instance.Concat ("Ingredient_", i.ToString());
            jo.Add(key, (int)CSingleton<PlayerData>.Instance.m_Material[i]);
        }

        for ( int i = 0; i < CSingleton<PlayerData>.Instance.m_Catal.Length; i++)
        {
            // Catalyst keys are one above the slot index. For example, a 3-slot array is saved as
            // Catalyst_1, Catalyst_2 and Catalyst_3 for slots 0, 1 and 2. The restore uses the
            // same offset.
            var key = CSingleton<StringManager>.Instance.Concat("Catalyst_", (i + 1).ToString());
            jo.Add(key, (int)CSingleton<PlayerData>.Instance.m_Catal[i]);
        }

        // 업적
        jo.Add("CompleteSpecialMission", (int)CSingleton<DataManager>.Instance.CompleteSpecialMission);
        jo.Add("Mileage", (int)CSingleton<DataManager>.Instance.Mileage);
        jo.Add("BestStageForMissions", (int)CSingleton<DataManager>.Instance.BestStageForMissions);
        // MissionData is kept only in ObscuredPrefs and is copied as one raw string, like the
        // accessory data above.
        jo.Add("MissionData", ObscuredPrefs.GetString("MissionData"));
        jo.Add("Tuto", (int)CSingleton<PlayerData>.Instance.Tuto);
        jo.Add("VipState", (int)CSingleton<PlayerData>.Instance.VipState);
        jo.Add("VipTime1", (int)CSingleton<PlayerData>.Instance.VipTime1);
        jo.Add("NewTuto", (int)CSingleton<PlayerData>.Instance.NewTuto);
        jo.Add("GrowUpPack", (int)CSingleton<PlayerData>.Instance.GrowUpPack);
        jo.Add("SpecialState", (int)CSingleton<PlayerData>.Instance.SpecialState);

        // 유물
        jo.Add("Relic1", (int)CSingleton<PlayerData>.Instance.Relic1);
        // Each of the 26 relic levels has its own key, Relic1 to Relic26, and the restore reads
        // back exactly these 26 names.
        jo.Add("Relic2", (int)CSingleton<PlayerData>.Instance.Relic2);
        jo.Add("Relic3", (int)CSingleton<PlayerData>.Instance.Relic3);
        jo.Add("Relic4", (int)CSingleton<PlayerData>.Instance.Relic4);
        jo.Add("Relic5", (int)CSingleton<PlayerData>.Instance.Relic5);
        jo.Add("Relic6", (int)CSingleton<PlayerData>.Instance.Relic6);
        jo.Add("Relic7", (int)CSingleton<PlayerData>.Instance.Relic7);
        jo.Add("Relic8", (int)CSingleton<PlayerData>.Instance.Relic8);
        jo.Add("Relic9", (int)CSingleton<PlayerData>.Instance.Relic9);
        jo.Add("Relic10", (int)CSingleton<PlayerData>.Instance.Relic10);
        jo.Add("Relic11", (int)CSingleton<PlayerData>.Instance.Relic11);
        jo.Add("Relic12", (int)CSingleton<PlayerData>.Instance.Relic12);
        jo.Add("Relic13", (int)CSingleton<PlayerData>.Instance.Relic13);
        jo.Add("Relic14", (int)CSingleton<PlayerData>.Instance.Relic14);
        jo.Add("Relic15", (int)CSingleton<PlayerData>.Instance.Relic15);
        jo.Add("Relic16", (int)CSingleton<PlayerData>.Instance.Relic16);
        jo.Add("Relic17", (int)CSingleton<PlayerData>.Instance.Relic17);
        jo.Add("Relic18", (int)CSingleton<PlayerData>.Instance.Relic18);
        jo.Add("Relic19", (int)CSingleton<PlayerData>.Instance.Relic19);
        jo.Add("Relic20", (int)CSingleton<PlayerData>.Instance.Relic20);
        jo.Add("Relic21", (int)CSingleton<PlayerData>.Instance.Relic21);
        jo.Add("Relic22", (int)CSingleton<PlayerData>.Instance.Relic22);
        jo.Add("Relic23", (int)CSingleton<PlayerData>.Instance.Relic23);
        jo.Add("Relic24", (int)CSingleton<PlayerData>.Instance.Relic24);
        jo.Add("Relic25", (int)CSingleton<PlayerData>.Instance.Relic25);
        jo.Add("Relic26", (int)CSingleton<PlayerData>.Instance.Relic26);

        // 순서(유물 시각화)
        jo.Add("RelicSequence_3", (int)CSingleton<PlayerData>.Instance.RelicSequence_3);
        // Only twenty sequence keys exist: for 3, 7 and 9 to 26. The restore reads the same
        // twenty, so a new one has to be added on both sides.
        jo.Add("RelicSequence_7", (int)CSingleton<PlayerData>.Instance.RelicSequence_7);
        jo.Add("RelicSequence_9", (int)CSingleton<PlayerData>.Instance.RelicSequence_9);
        jo.Add("RelicSequence_10", (int)CSingleton<PlayerData>.Instance.RelicSequence_10);
        jo.Add("RelicSequence_11", (int)CSingleton<PlayerData>.Instance.RelicSequence_11);
        jo.Add("RelicSequence_12", (int)CSingleton<PlayerData>.Instance.RelicSequence_12);
        jo.Add("RelicSequence_13", (int)CSingleton<PlayerData>.Instance.RelicSequence_13);
        jo.Add("RelicSequence_14", (int)CSingleton<PlayerData>.Instance.RelicSequence_14);
        jo.Add("RelicSequence_15", (int)CSingleton<PlayerData>.Instance.RelicSequence_15);
        jo.Add("RelicSequence_16", (int)CSingleton<PlayerData>.Instance.RelicSequence_16);
        jo.Add("RelicSequence_17", (int)CSingleton<PlayerData>.Instance.RelicSequence_17);
        jo.Add("RelicSequence_18", (int)CSingleton<PlayerData>.Instance.RelicSequence_18);
        jo.Add("RelicSequence_19", (int)CSingleton<PlayerData>.Instance.RelicSequence_19);
        jo.Add("RelicSequence_20", (int)CSingleton<PlayerData>.Instance.RelicSequence_20);
        jo.Add("RelicSequence_21", (int)CSingleton<PlayerData>.Instance.RelicSequence_21);
        jo.Add("RelicSequence_22", (int)CSingleton<PlayerData>.Instance.RelicSequence_22);
        jo.Add("RelicSequence_23", (int)CSingleton<PlayerData>.Instance.RelicSequence_23);
        jo.Add("RelicSequence_24", (int)CSingleton<PlayerData>.Instance.RelicSequence_24);
        jo.Add("RelicSequence_25", (int)CSingleton<PlayerData>.Instance.RelicSequence_25);
        jo.Add("RelicSequence_26", (int)CSingleton<PlayerData>.Instance.RelicSequence_26);

        jo.Add("RelicSetFlag", (bool)CSingleton<PlayerData>.Instance.RelicSetFlag);
        // RelicArry is saved as one string. The restore splits it on commas into LoadRelicArry, so
        // an entry that itself held a comma would come back as two entries.
        jo.Add("RelicArry", (string)CSingleton<PlayerData>.Instance.RelicArry);

        // The MonsetNum and RedBtnNum flags live only in ObscuredPrefs, so each is read from its
        // pref rather than from a field. The loop writes 155 MonsetNum keys and 69 RedBtnNum keys.
        for (int i = 1; i <= 155; i++)
        {
			var key = CSingleton<StringManager>.Instance.Concat ("MonsetNum", i.ToString ());
            bool check = ObscuredPrefs.GetBool(key);
            jo.Add(key, check);

            // Inside this loop the upper test always holds, so only i >= 87 decides. At i = 86 no
            // RedBtnNum key is added; at i = 87 the first one is.
            if(i >= 87 && i <= 155)
            {                
                var key2 = CSingleton<StringManager>.Instance.Concat ("RedBtnNum", i.ToString ());
                bool tmp = ObscuredPrefs.GetBool (key2);
                jo.Add (key2, tmp);
            }
        }

        jo.Add("TotalWaitTime", (float)CSingleton<PlayerData>.Instance.TotalWaitTime);

        #endregion

        #region StatInfo
        jo.Add("KillNormalMonster", (int)CSingleton<PlayerData>.Instance.KillNormalMonster);
        jo.Add("KillBossMonster", (int)CSingleton<PlayerData>.Instance.KillBossMonster);
        jo.Add("TotalAllDie", (int)CSingleton<PlayerData>.Instance.TotalAllDie);
        jo.Add("TotalBangchi", (int)CSingleton<PlayerData>.Instance.TotalBangchi);

        jo.Add("RouletteFree", (int)CSingleton<PlayerData>.Instance.RouletteFree);
        jo.Add("Item3", (int)CSingleton<PlayerData>.Instance.Item3);
        jo.Add("Item4", (int)CSingleton<PlayerData>.Instance.Item4);
        jo.Add("Item5", (int)CSingleton<PlayerData>.Instance.Item5);
        jo.Add("Item7", (int)CSingleton<PlayerData>.Instance.Item7);
        jo.Add("Item10", (int)CSingleton<PlayerData>.Instance.Item10);
        jo.Add("Item11", (int)CSingleton<PlayerData>.Instance.Item11);
        jo.Add("Bufftime2", (float)CSingleton<PlayerData>.Instance.Bufftime2);
        jo.Add("Bufftime3", (float)CSingleton<PlayerData>.Instance.Bufftime3);
        jo.Add("Bufftime4", (float)CSingleton<PlayerData>.Instance.Bufftime4);
        jo.Add("ItemCnt1", (int)CSingleton<PlayerData>.Instance.ItemCnt1);
        jo.Add("ItemCnt2", (int)CSingleton<PlayerData>.Instance.ItemCnt2);
        jo.Add("ItemCnt3", (int)CSingleton<PlayerData>.Instance.ItemCnt3);
        jo.Add("ItemCnt4", (int)CSingleton<PlayerData>.Instance.ItemCnt4);
        jo.Add("ItemCnt5", (int)CSingleton<PlayerData>.Instance.ItemCnt5);
        jo.Add("ItemCnt6", (int)CSingleton<PlayerData>.Instance.ItemCnt6);
        jo.Add("ItemCnt7", (int)CSingleton<PlayerData>.Instance.ItemCnt7);

        jo.Add("AttendValue", (int)CSingleton<PlayerData>.Instance.AttendValue);
        jo.Add("AcquireValue", (int)CSingleton<PlayerData>.Instance.AcquireValue);
        jo.Add("Get", (int)CSingleton<PlayerData>.Instance.Get);
        jo.Add("StoryPrologue", (bool)CSingleton<PlayerData>.Instance.StoryPrologue);
        #endregion

        #region Local
        jo.Add("m_PackageRebirthCtn", (int)CSingleton<DataManager>.Instance.m_PackageRebirthCtn);
        // These purchase counters exist only as ObscuredPrefs entries. Each is saved under its own
        // pref key, so the restore can write the value straight back to the same key.
        jo.Add("package1_1", (int)ObscuredPrefs.GetInt("package1_1"));
        jo.Add("package1_2", (int)ObscuredPrefs.GetInt("package1_2"));
		jo.Add("package1_3", (int)ObscuredPrefs.GetInt("package1_3"));
		jo.Add("package2_1", (int)ObscuredPrefs.GetInt("package2_1"));
		jo.Add("package2_2", (int)ObscuredPrefs.GetInt("package2_2"));
		jo.Add("package2_3", (int)ObscuredPrefs.GetInt("package2_3"));
        jo.Add("package4_1", (int)ObscuredPrefs.GetInt("package4_1"));
        jo.Add("package4_2", (int)ObscuredPrefs.GetInt("package4_2"));
        jo.Add("package4_3", (int)ObscuredPrefs.GetInt("package4_3"));
        jo.Add("m_RebirthBuy_1", (int)ObscuredPrefs.GetInt("m_RebirthBuy_1"));
        jo.Add("m_RebirthBuy_2", (int)ObscuredPrefs.GetInt("m_RebirthBuy_2"));
        jo.Add("m_RebirthBuy_3", (int)ObscuredPrefs.GetInt("m_RebirthBuy_3"));
        jo.Add("m_BuffBuy_1", (int)ObscuredPrefs.GetInt("m_BuffBuy_1"));
        jo.Add("m_BuffBuy_2", (int)ObscuredPrefs.GetInt("m_BuffBuy_2"));
        jo.Add("m_BuffBuy_3", (int)ObscuredPrefs.GetInt("m_BuffBuy_3"));
        jo.Add("BangchiEnded", (int)CSingleton<DataManager>.Instance.BangchiEnded);
        jo.Add("Local_Stage", (int)CSingleton<DataManager>.Instance.BangchiStage);
        jo.Add("m_Local_Dia", (int)CSingleton<DataManager>.Instance.m_Local_Dia);
        jo.Add("m_Local_Honor", (int)CSingleton<DataManager>.Instance.m_Local_Honor);
        jo.Add("m_Local_Key", (double)CSingleton<DataManager>.Instance.m_Local_Key);
        jo.Add("BKnight", (int)CSingleton<DataManager>.Instance.BKnight);
        jo.Add("BAssassin", (int)CSingleton<DataManager>.Instance.BAssassin);
        jo.Add("BArcher", (int)CSingleton<DataManager>.Instance.BArcher);
        jo.Add("BWizard", (int)CSingleton<DataManager>.Instance.BWizard);
        jo.Add("BDoctor", (int)CSingleton<DataManager>.Instance.BDoctor);
        jo.Add("BangchiMaxStage", (int)CSingleton<DataManager>.Instance.BangchiMaxStage);
        #endregion

        #region 기타
        jo.Add("PTsvae", (float)CSingleton<PlayerData>.Instance.PTsvae);
        jo.Add("BTsave", (float)CSingleton<PlayerData>.Instance.BTsave);
        jo.Add("SaveGameFlag", (bool)CSingleton<PlayerData>.Instance.SaveGameFlag);
        jo.Add("m_StoyOneView", (int)CSingleton<PlayerData>.Instance.m_StoyOneView);
        
        // Only the saved copy is clamped: a negative WeekMissionTime goes into the text as 0, and
        // the PlayerData field keeps its value. For example, -30 is saved as 0 and 600 stays 600.
        int weekMissionTime = (int)CSingleton<PlayerData>.Instance.WeekMissionTime;

        if(weekMissionTime <= 0)
        {
            weekMissionTime = 0;
        }

        jo.Add("m_WeekMissionTime", weekMissionTime);
        jo.Add("m_WaitTimeReset", (int)CSingleton<PlayerData>.Instance.WAITTIME_RESET);
        jo.Add("PetShop", ObscuredPrefs.GetString("PetShop"));
        jo.Add("AncientRelic", ObscuredPrefs.GetString("AncientRelic"));

        
        jo.Add("LegendRelic", ObscuredPrefs.GetString("LegendRelic"));
        jo.Add("LegendRelicAbility", ObscuredPrefs.GetString("LegendRelicAbility"));
        jo.Add("LegendRelicDiaLv", ObscuredPrefs.GetString("LegendRelicDiaLv"));
        
        // These two come from ObscuredPrefs, with 0 and false when the pref is absent, and not
        // from a DataManager or PlayerData field. The restore writes them into
        // DataManager.RemainADRebirth and PlayerData.RebirthFlag.
        jo.Add("RemainADRebirth", ObscuredPrefs.GetInt("RemainADRebirth",0));
        jo.Add("RebirthFlag", ObscuredPrefs.GetBool("RebirthFlag",false));

        // LoadTime and OffLineTime are written unchecked. The restore turns any negative value
        // into 0.
        jo.Add("LoadTime", (int)CSingleton<DataManager>.Instance.m_LoadTime);
        jo.Add("OffLineTime", (int)CSingleton<DataManager>.Instance.OffLineTime);
        // The nation choice is read from its pref, with an empty string when the pref is unset.
        // The restore puts it into DataManager.m_CountryCodePath and keeps an empty string if the
        // key is missing.
        jo.Add ("selected_nation", ObscuredPrefs.GetString ("selected_nation", string.Empty));

        jo.Add("m_RouletteTimer", (int)CSingleton<DataManager>.Instance.m_RouletteTimer);
        // m_SpecialRewardValue is also read from its pref, not from the DataManager field that the
        // restore fills.
        jo.Add("m_SpecialRewardValue", ObscuredPrefs.GetString("m_SpecialRewardValue"));

        // The day, hour and minute parts of play time and neglect time are read from prefs as
        // separate ints, each 0 when the pref is unset. The restore writes them into the matching
        // DataManager fields.
        jo.Add("m_PlayTimeDay", ObscuredPrefs.GetInt("m_PlayTimeDay",0));
        jo.Add("m_PlayTimeHour", ObscuredPrefs.GetInt("m_PlayTimeHour",0));
        jo.Add("m_PlayTimeMinute", ObscuredPrefs.GetInt("m_PlayTimeMinute",0));

        jo.Add("m_NeglectTimeDay", ObscuredPrefs.GetInt("m_NeglectTimeDay",0));
        jo.Add("m_NeglectTimeHour", ObscuredPrefs.GetInt("m_NeglectTimeHour",0));
        jo.Add("m_NeglectTimeMinute", ObscuredPrefs.GetInt("m_NeglectTimeMinute",0));

        jo.Add("ingretuto", ObscuredPrefs.GetBool("ingretuto",false));
        // LoginAutoActive falls back to true when the pref was never set, while ingretuto falls
        // back to false. On a fresh install that has never written either pref, the text therefore
        // carries true and false.
        jo.Add("LoginAutoActive", ObscuredPrefs.GetBool("LoginAutoActive",true));
        #endregion
        // ToString gives the JSON text of the whole object. That string is implicitly converted to
        // the ObscuredString return type.
        return jo.ToString();
	}
    #endregion
}
