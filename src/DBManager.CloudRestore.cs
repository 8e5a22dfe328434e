/*
 * Restores a player's whole game state from a JSON save string, as one part of the partial
 * DBManager class. GetCloudString parses the text once, then copies each key into one of three
 * places: properties on the PlayerData singleton, properties on the DataManager singleton, or keys
 * in ObscuredPrefs. Ingredient and catalyst counts are written to ObscuredPrefs first and then
 * read back into PlayerData's arrays. After all values and pref keys are written, the
 * GameDataManager setters run, PlayerData.SYSTEM_FLAG is set to 1, and the optional callback is
 * invoked last.
 */
using System;
using CodeStage.AntiCheat.ObscuredTypes;
using SimpleJSON;
using UnityEngine;

public partial class DBManager : CSingleton<DBManager>
{
	/// <summary>
	/// Nothing is returned, so the callback is the caller's only signal that restoring has
	/// finished. If any step throws, the method stops there: later fields keep their old values and
	/// the callback is not reached.
	/// </summary>
	public void GetCloudString(ObscuredString text, Action callback = null)
	{
		// The cast unwraps the ObscuredString, so the whole save text is written to the Unity log.
		Debug.Log("text -> " + (string)text);
		// Every later read comes from this one parsed node. In SimpleJSON, indexing an absent key
		// does not throw: AsInt, AsFloat and AsDouble give 0 and AsBool gives false. A save that
		// lacks a key therefore resets that field instead of keeping its current value.
		JSONNode jsonnode = JSON.Parse(text);
		// The K, S, A, W and D suffixes and prefixes recur in many groups below, such as pet skill
		// time, auto flag, counter flag, sword, costume, pet, power, levels and die flag. Each
		// group is restored as five parallel assignments in that same order.
		CSingleton<PlayerData>.Instance.KPetSkillTime = jsonnode["KPetSkillTime"].AsFloat;
		CSingleton<PlayerData>.Instance.SPetSkillTime = jsonnode["SPetSkillTime"].AsFloat;
		CSingleton<PlayerData>.Instance.APetSkillTime = jsonnode["APetSkillTime"].AsFloat;
		CSingleton<PlayerData>.Instance.WPetSkillTime = jsonnode["WPetSkillTime"].AsFloat;
		CSingleton<PlayerData>.Instance.DPetSkillTime = jsonnode["DPetSkillTime"].AsFloat;
		CSingleton<PlayerData>.Instance.ShopRaward = jsonnode["ShopRaward"].AsInt;
		CSingleton<PlayerData>.Instance.ShopRaward2 = jsonnode["ShopRaward2"].AsInt;
		CSingleton<PlayerData>.Instance.ShopReward3 = jsonnode["ShopReward3"].AsInt;
		CSingleton<PlayerData>.Instance.SavedTime = jsonnode["SavedTime"].AsInt;
		CSingleton<PlayerData>.Instance.TStime1 = jsonnode["TStime1"].AsFloat;
		CSingleton<PlayerData>.Instance.TStime2 = jsonnode["TStime2"].AsFloat;
		CSingleton<PlayerData>.Instance.TStime3 = jsonnode["TStime3"].AsFloat;
		CSingleton<PlayerData>.Instance.ReBuy1 = jsonnode["ReBuy1"].AsInt;
		CSingleton<PlayerData>.Instance.ReBuy2 = jsonnode["ReBuy2"].AsInt;
		CSingleton<PlayerData>.Instance.GetStage60 = jsonnode["GetStage60"].AsInt;
		CSingleton<PlayerData>.Instance.GetStage200 = jsonnode["GetStage200"].AsInt;
		CSingleton<PlayerData>.Instance.LockFlag400 = jsonnode["LockFlag400"].AsInt;
		CSingleton<PlayerData>.Instance.AutoFlagK = jsonnode["AutoFlagK"].AsBool;
		CSingleton<PlayerData>.Instance.AutoFlagS = jsonnode["AutoFlagS"].AsBool;
		CSingleton<PlayerData>.Instance.AutoFlagA = jsonnode["AutoFlagA"].AsBool;
		CSingleton<PlayerData>.Instance.AutoFlagW = jsonnode["AutoFlagW"].AsBool;
		CSingleton<PlayerData>.Instance.AutoFlagD = jsonnode["AutoFlagD"].AsBool;
		CSingleton<PlayerData>.Instance.CounterFlagK = jsonnode["CounterFlagK"].AsBool;
		CSingleton<PlayerData>.Instance.CounterFlagS = jsonnode["CounterFlagS"].AsBool;
		CSingleton<PlayerData>.Instance.CounterFlagA = jsonnode["CounterFlagA"].AsBool;
		CSingleton<PlayerData>.Instance.CounterFlagW = jsonnode["CounterFlagW"].AsBool;
		CSingleton<PlayerData>.Instance.CounterFlagD = jsonnode["CounterFlagD"].AsBool;
		CSingleton<PlayerData>.Instance.StoryStore = jsonnode["StoryStore"].AsInt;
		CSingleton<PlayerData>.Instance.TipWoman = jsonnode["TipWoman"].AsBool;
		// These three strings go into ObscuredPrefs as raw text and are not parsed here. The
		// GameDataManager setters at the end of the method run only after they are stored.
		ObscuredPrefs.SetString("AccData", jsonnode["AccData"].Value);
		ObscuredPrefs.SetString("AccShopData", jsonnode["AccShopData"].Value);
		ObscuredPrefs.SetString("AccSlotData", jsonnode["AccSlotData"].Value);
		// The accessory shop flag and timer are kept on DataManager, not on PlayerData.
		CSingleton<DataManager>.Instance.AccessoryShopChangeFlag = jsonnode["AccessoryShopChangeFlag"].AsBool;
		CSingleton<DataManager>.Instance.AccessoryShopChangeTimer = jsonnode["AccessoryShopChangeTimer"].AsInt;
		CSingleton<PlayerData>.Instance.CSwordK = jsonnode["CSwordK"].AsInt;
		CSingleton<PlayerData>.Instance.CSwordS = jsonnode["CSwordS"].AsInt;
		CSingleton<PlayerData>.Instance.CSwordA = jsonnode["CSwordA"].AsInt;
		CSingleton<PlayerData>.Instance.CSwordW = jsonnode["CSwordW"].AsInt;
		CSingleton<PlayerData>.Instance.CSwordD = jsonnode["CSwordD"].AsInt;
		CSingleton<PlayerData>.Instance.CostumeK = jsonnode["CostumeK"].AsInt;
		CSingleton<PlayerData>.Instance.CostumeS = jsonnode["CostumeS"].AsInt;
		CSingleton<PlayerData>.Instance.CostumeA = jsonnode["CostumeA"].AsInt;
		CSingleton<PlayerData>.Instance.CostumeW = jsonnode["CostumeW"].AsInt;
		CSingleton<PlayerData>.Instance.CostumeD = jsonnode["CostumeD"].AsInt;
		CSingleton<PlayerData>.Instance.KPet = jsonnode["KPet"].AsInt;
		CSingleton<PlayerData>.Instance.SPet = jsonnode["SPet"].AsInt;
		CSingleton<PlayerData>.Instance.APet = jsonnode["APet"].AsInt;
		CSingleton<PlayerData>.Instance.WPet = jsonnode["WPet"].AsInt;
		CSingleton<PlayerData>.Instance.DPet = jsonnode["DPet"].AsInt;
		CSingleton<PlayerData>.Instance.KPower = jsonnode["KPower"].AsInt;
		CSingleton<PlayerData>.Instance.SPower = jsonnode["SPower"].AsInt;
		CSingleton<PlayerData>.Instance.APower = jsonnode["APower"].AsInt;
		CSingleton<PlayerData>.Instance.WPower = jsonnode["WPower"].AsInt;
		CSingleton<PlayerData>.Instance.DPower = jsonnode["DPower"].AsInt;
		CSingleton<PlayerData>.Instance.KSwordLV = jsonnode["KSwordLV"].AsInt;
		CSingleton<PlayerData>.Instance.SSwordLV = jsonnode["SSwordLV"].AsInt;
		CSingleton<PlayerData>.Instance.ASwordLV = jsonnode["ASwordLV"].AsInt;
		CSingleton<PlayerData>.Instance.WSwordLV = jsonnode["WSwordLV"].AsInt;
		CSingleton<PlayerData>.Instance.DSwordLV = jsonnode["DSwordLV"].AsInt;
		CSingleton<PlayerData>.Instance.KWeaponLV = jsonnode["KWeaponLV"].AsInt;
		CSingleton<PlayerData>.Instance.SWeaponLV = jsonnode["SWeaponLV"].AsInt;
		CSingleton<PlayerData>.Instance.AWeaponLV = jsonnode["AWeaponLV"].AsInt;
		CSingleton<PlayerData>.Instance.WWeaponLV = jsonnode["WWeaponLV"].AsInt;
		CSingleton<PlayerData>.Instance.DWeaponLV = jsonnode["DWeaponLV"].AsInt;
		CSingleton<PlayerData>.Instance.KDieflag = jsonnode["KDieflag"].AsBool;
		CSingleton<PlayerData>.Instance.SDieflag = jsonnode["SDieflag"].AsBool;
		CSingleton<PlayerData>.Instance.ADieflag = jsonnode["ADieflag"].AsBool;
		CSingleton<PlayerData>.Instance.WDieflag = jsonnode["WDieflag"].AsBool;
		CSingleton<PlayerData>.Instance.DDieflag = jsonnode["DDieflag"].AsBool;
		// Gold, Key and TotalKey are read as doubles, while Dia is read as an int.
		CSingleton<PlayerData>.Instance.Gold = jsonnode["Gold"].AsDouble;
		CSingleton<PlayerData>.Instance.Dia = jsonnode["Dia"].AsInt;
		CSingleton<PlayerData>.Instance.Key = jsonnode["Key"].AsDouble;
		CSingleton<PlayerData>.Instance.TotalKey = jsonnode["TotalKey"].AsDouble;
		CSingleton<PlayerData>.Instance.EnemyNumber = jsonnode["EnemyNumber"].AsInt;
		CSingleton<PlayerData>.Instance.Rebirth = jsonnode["Rebirth"].AsInt;
		// A Rebirth of zero or less, including an absent key that reads as 0, is raised to 1. For
		// example, 0 or -3 becomes 1, while 5 stays 5. This check has to come after the assignment
		// above so that it sees the parsed value.
		if (CSingleton<PlayerData>.Instance.Rebirth <= 0)
		{
			CSingleton<PlayerData>.Instance.Rebirth = 1;
		}
		CSingleton<PlayerData>.Instance.Stage = jsonnode["Stage"].AsInt;
		CSingleton<PlayerData>.Instance.InitStage = jsonnode["InitStage"].AsInt;
		CSingleton<PlayerData>.Instance.BestStage = jsonnode["BestStage"].AsInt;
		CSingleton<PlayerData>.Instance.Honor = jsonnode["Honor"].AsInt;
		CSingleton<PlayerData>.Instance.MagicPowder = jsonnode["MagicPowder"].AsInt;
		CSingleton<PlayerData>.Instance.PlayTime = jsonnode["PlayTime"].AsFloat;
		CSingleton<PlayerData>.Instance.AttendDate = jsonnode["AttendDate"].AsInt;
		CSingleton<PlayerData>.Instance.BokgiCnt = jsonnode["BokgiCnt"].AsInt;
		// SavedDate is copied as its raw string value, unlike AttendDate, which is read as an int.
		CSingleton<PlayerData>.Instance.SavedDate = jsonnode["SavedDate"].Value;
		CSingleton<PlayerData>.Instance.TeamSkill1 = jsonnode["TeamSkill1"].AsInt;
		CSingleton<PlayerData>.Instance.TeamSkill2 = jsonnode["TeamSkill2"].AsInt;
		CSingleton<PlayerData>.Instance.TeamSkill3 = jsonnode["TeamSkill3"].AsInt;
		CSingleton<PlayerData>.Instance.Bitflag_growup = jsonnode["Bitflag_growup"].AsInt;
		CSingleton<PlayerData>.Instance.AttendLV = jsonnode["AttendLV"].AsInt;
		CSingleton<PlayerData>.Instance.GrowUpPack2 = jsonnode["GrowUpPack2"].AsInt;
		CSingleton<PlayerData>.Instance.GrowUpPack3 = jsonnode["GrowUpPack3"].AsInt;
		CSingleton<PlayerData>.Instance.GrowUpPack4 = jsonnode["GrowUpPack4"].AsInt;
		// Writes ingredient counts to ObscuredPrefs under keys Ingredient_1 up to
		// Ingredient_(Length-1). Because the loop starts at 1, slot 0 of m_Material has no key.
		// For example, with an m_Material.Length of 4, the keys Ingredient_1, Ingredient_2 and
		// Ingredient_3 are written.
		for (int i = 1; i < CSingleton<PlayerData>.Instance.m_Material.Length; i++)
		{
			string key = CSingleton<StringManager>.Instance.Concat(new string[]{
				"Ingredient_",
				i.ToString()});
			ObscuredPrefs.SetInt(key, jsonnode[key].AsInt);
		}
		// Catalyst keys are one-based while the array is zero-based, so index j uses
		// Catalyst_(j+1). For example, with an m_Catal.Length of 3, the keys Catalyst_1 to
		// Catalyst_3 are written.
		for (int j = 0; j < CSingleton<PlayerData>.Instance.m_Catal.Length; j++)
		{
			string key = CSingleton<StringManager>.Instance.Concat(new string[]{
				"Catalyst_",
				(j + 1).ToString()});
			ObscuredPrefs.SetInt(key, jsonnode[key].AsInt);
		}
		// Reads the same Ingredient_k keys back into m_Material[k], so this loop depends on the
		// write loops above having run first. m_Material[0] is left as it was.
		for (int k = 1; k < CSingleton<PlayerData>.Instance.m_Material.Length; k++)
		{
			string key = CSingleton<StringManager>.Instance.Concat(new string[]{
				"Ingredient_",
				k.ToString()});
			CSingleton<PlayerData>.Instance.m_Material[k] = ObscuredPrefs.GetInt(key);
		}
		// Fills m_Catal[l] from Catalyst_(l+1), matching the key offset used when writing.
		for (int l = 0; l < CSingleton<PlayerData>.Instance.m_Catal.Length; l++)
		{
			string key = CSingleton<StringManager>.Instance.Concat(new string[]{
				"Catalyst_",
				(l + 1).ToString()});
			CSingleton<PlayerData>.Instance.m_Catal[l] = ObscuredPrefs.GetInt(key);
		}
		// Restores 155 boolean entries, keyed MonsetNum1 to MonsetNum155, copying each one
		// straight from the JSON into ObscuredPrefs.
		for (int m = 1; m <= 155; m++)
		{
			string key = CSingleton<StringManager>.Instance.Concat(new string[]{
				"MonsetNum",
				m.ToString()});
			ObscuredPrefs.SetBool(key, jsonnode[key].AsBool);
			// Only numbers 87 through 155 (69 in all) also have a RedBtnNum key. For m below 87,
			// no RedBtnNum key is read or written.
			if (m >= 87 && m <= 155)
			{
				key = CSingleton<StringManager>.Instance.Concat(new string[]{
					"RedBtnNum",
					m.ToString()});
				ObscuredPrefs.SetBool(key, jsonnode[key].AsBool);
			}
		}
		// Mission progress values go to DataManager, while the mission list itself is stored below
		// as a raw string in ObscuredPrefs.
		CSingleton<DataManager>.Instance.CompleteSpecialMission = jsonnode["CompleteSpecialMission"].AsInt;
		CSingleton<DataManager>.Instance.Mileage = jsonnode["Mileage"].AsInt;
		CSingleton<DataManager>.Instance.BestStageForMissions = jsonnode["BestStageForMissions"].AsInt;
		ObscuredPrefs.SetString("MissionData", jsonnode["MissionData"].Value);
		CSingleton<PlayerData>.Instance.Tuto = jsonnode["Tuto"].AsInt;
		CSingleton<PlayerData>.Instance.VipState = jsonnode["VipState"].AsInt;
		CSingleton<PlayerData>.Instance.VipTime1 = jsonnode["VipTime1"].AsInt;
		CSingleton<PlayerData>.Instance.NewTuto = jsonnode["NewTuto"].AsInt;
		CSingleton<PlayerData>.Instance.GrowUpPack = jsonnode["GrowUpPack"].AsInt;
		CSingleton<PlayerData>.Instance.SpecialState = jsonnode["SpecialState"].AsInt;
		CSingleton<PlayerData>.Instance.Relic1 = jsonnode["Relic1"].AsInt;
		CSingleton<PlayerData>.Instance.Relic2 = jsonnode["Relic2"].AsInt;
		CSingleton<PlayerData>.Instance.Relic3 = jsonnode["Relic3"].AsInt;
		CSingleton<PlayerData>.Instance.Relic4 = jsonnode["Relic4"].AsInt;
		CSingleton<PlayerData>.Instance.Relic5 = jsonnode["Relic5"].AsInt;
		CSingleton<PlayerData>.Instance.Relic6 = jsonnode["Relic6"].AsInt;
		CSingleton<PlayerData>.Instance.Relic7 = jsonnode["Relic7"].AsInt;
		CSingleton<PlayerData>.Instance.Relic8 = jsonnode["Relic8"].AsInt;
		CSingleton<PlayerData>.Instance.Relic9 = jsonnode["Relic9"].AsInt;
		CSingleton<PlayerData>.Instance.Relic10 = jsonnode["Relic10"].AsInt;
		CSingleton<PlayerData>.Instance.Relic11 = jsonnode["Relic11"].AsInt;
		CSingleton<PlayerData>.Instance.Relic12 = jsonnode["Relic12"].AsInt;
		CSingleton<PlayerData>.Instance.Relic13 = jsonnode["Relic13"].AsInt;
		CSingleton<PlayerData>.Instance.Relic14 = jsonnode["Relic14"].AsInt;
		CSingleton<PlayerData>.Instance.Relic15 = jsonnode["Relic15"].AsInt;
		CSingleton<PlayerData>.Instance.Relic16 = jsonnode["Relic16"].AsInt;
		CSingleton<PlayerData>.Instance.Relic17 = jsonnode["Relic17"].AsInt;
		CSingleton<PlayerData>.Instance.Relic18 = jsonnode["Relic18"].AsInt;
		CSingleton<PlayerData>.Instance.Relic19 = jsonnode["Relic19"].AsInt;
		CSingleton<PlayerData>.Instance.Relic20 = jsonnode["Relic20"].AsInt;
		CSingleton<PlayerData>.Instance.Relic21 = jsonnode["Relic21"].AsInt;
		CSingleton<PlayerData>.Instance.Relic22 = jsonnode["Relic22"].AsInt;
		CSingleton<PlayerData>.Instance.Relic23 = jsonnode["Relic23"].AsInt;
		CSingleton<PlayerData>.Instance.Relic24 = jsonnode["Relic24"].AsInt;
		CSingleton<PlayerData>.Instance.Relic25 = jsonnode["Relic25"].AsInt;
		CSingleton<PlayerData>.Instance.Relic26 = jsonnode["Relic26"].AsInt;
		// Only these RelicSequence numbers are restored: 3, 7, 9, and 10 through 26.
		CSingleton<PlayerData>.Instance.RelicSequence_3 = jsonnode["RelicSequence_3"].AsInt;
		CSingleton<PlayerData>.Instance.RelicSequence_7 = jsonnode["RelicSequence_7"].AsInt;
		CSingleton<PlayerData>.Instance.RelicSequence_9 = jsonnode["RelicSequence_9"].AsInt;
		CSingleton<PlayerData>.Instance.RelicSequence_10 = jsonnode["RelicSequence_10"].AsInt;
		CSingleton<PlayerData>.Instance.RelicSequence_11 = jsonnode["RelicSequence_11"].AsInt;
		CSingleton<PlayerData>.Instance.RelicSequence_12 = jsonnode["RelicSequence_12"].AsInt;
		CSingleton<PlayerData>.Instance.RelicSequence_13 = jsonnode["RelicSequence_13"].AsInt;
		CSingleton<PlayerData>.Instance.RelicSequence_14 = jsonnode["RelicSequence_14"].AsInt;
		CSingleton<PlayerData>.Instance.RelicSequence_15 = jsonnode["RelicSequence_15"].AsInt;
		CSingleton<PlayerData>.Instance.RelicSequence_16 = jsonnode["RelicSequence_16"].AsInt;
		CSingleton<PlayerData>.Instance.RelicSequence_17 = jsonnode["RelicSequence_17"].AsInt;
		CSingleton<PlayerData>.Instance.RelicSequence_18 = jsonnode["RelicSequence_18"].AsInt;
		CSingleton<PlayerData>.Instance.RelicSequence_19 = jsonnode["RelicSequence_19"].AsInt;
		CSingleton<PlayerData>.Instance.RelicSequence_20 = jsonnode["RelicSequence_20"].AsInt;
		CSingleton<PlayerData>.Instance.RelicSequence_21 = jsonnode["RelicSequence_21"].AsInt;
		CSingleton<PlayerData>.Instance.RelicSequence_22 = jsonnode["RelicSequence_22"].AsInt;
		CSingleton<PlayerData>.Instance.RelicSequence_23 = jsonnode["RelicSequence_23"].AsInt;
		CSingleton<PlayerData>.Instance.RelicSequence_24 = jsonnode["RelicSequence_24"].AsInt;
		CSingleton<PlayerData>.Instance.RelicSequence_25 = jsonnode["RelicSequence_25"].AsInt;
		CSingleton<PlayerData>.Instance.RelicSequence_26 = jsonnode["RelicSequence_26"].AsInt;
		CSingleton<PlayerData>.Instance.RelicSetFlag = jsonnode["RelicSetFlag"].AsBool;
		// RelicArry keeps the raw comma-separated text, and LoadRelicArry is built from it by
		// splitting on commas, so RelicArry must be set first. For example, "4,0,12" becomes the
		// three strings "4", "0" and "12". The parts stay strings and are not converted here.
		CSingleton<PlayerData>.Instance.RelicArry = jsonnode["RelicArry"].Value;
		CSingleton<PlayerData>.Instance.LoadRelicArry = CSingleton<PlayerData>.Instance.RelicArry.ToString().Split(',');
		CSingleton<PlayerData>.Instance.TotalWaitTime = jsonnode["TotalWaitTime"].AsFloat;
		CSingleton<PlayerData>.Instance.KillNormalMonster = jsonnode["KillNormalMonster"].AsInt;
		CSingleton<PlayerData>.Instance.KillBossMonster = jsonnode["KillBossMonster"].AsInt;
		CSingleton<PlayerData>.Instance.TotalAllDie = jsonnode["TotalAllDie"].AsInt;
		CSingleton<PlayerData>.Instance.TotalBangchi = jsonnode["TotalBangchi"].AsInt;
		CSingleton<PlayerData>.Instance.RouletteFree = jsonnode["RouletteFree"].AsInt;
		CSingleton<PlayerData>.Instance.Item3 = jsonnode["Item3"].AsInt;
		CSingleton<PlayerData>.Instance.Item4 = jsonnode["Item4"].AsInt;
		CSingleton<PlayerData>.Instance.Item5 = jsonnode["Item5"].AsInt;
		CSingleton<PlayerData>.Instance.Item7 = jsonnode["Item7"].AsInt;
		CSingleton<PlayerData>.Instance.Item10 = jsonnode["Item10"].AsInt;
		CSingleton<PlayerData>.Instance.Item11 = jsonnode["Item11"].AsInt;
		CSingleton<PlayerData>.Instance.Bufftime2 = jsonnode["Bufftime2"].AsInt;
		CSingleton<PlayerData>.Instance.Bufftime3 = jsonnode["Bufftime3"].AsInt;
		CSingleton<PlayerData>.Instance.Bufftime4 = jsonnode["Bufftime4"].AsInt;
		CSingleton<PlayerData>.Instance.ItemCnt1 = jsonnode["ItemCnt1"].AsInt;
		CSingleton<PlayerData>.Instance.ItemCnt2 = jsonnode["ItemCnt2"].AsInt;
		CSingleton<PlayerData>.Instance.ItemCnt3 = jsonnode["ItemCnt3"].AsInt;
		CSingleton<PlayerData>.Instance.ItemCnt4 = jsonnode["ItemCnt4"].AsInt;
		CSingleton<PlayerData>.Instance.ItemCnt5 = jsonnode["ItemCnt5"].AsInt;
		CSingleton<PlayerData>.Instance.ItemCnt6 = jsonnode["ItemCnt6"].AsInt;
		CSingleton<PlayerData>.Instance.ItemCnt7 = jsonnode["ItemCnt7"].AsInt;
		CSingleton<PlayerData>.Instance.AttendValue = jsonnode["AttendValue"].AsInt;
		CSingleton<PlayerData>.Instance.AcquireValue = jsonnode["AcquireValue"].AsInt;
		CSingleton<PlayerData>.Instance.Get = jsonnode["Get"].AsInt;
		CSingleton<PlayerData>.Instance.StoryPrologue = jsonnode["StoryPrologue"].AsBool;
		// m_PackageRebirthCtn goes to DataManager. The purchase counters below are stored only as
		// ObscuredPrefs ints, under the same names as their JSON keys.
		CSingleton<DataManager>.Instance.m_PackageRebirthCtn = jsonnode["m_PackageRebirthCtn"].AsInt;
		// Package groups 1, 2 and 4 are restored, with three keys each.
		ObscuredPrefs.SetInt("package1_1", jsonnode["package1_1"].AsInt);
		ObscuredPrefs.SetInt("package1_2", jsonnode["package1_2"].AsInt);
		ObscuredPrefs.SetInt("package1_3", jsonnode["package1_3"].AsInt);
		ObscuredPrefs.SetInt("package2_1", jsonnode["package2_1"].AsInt);
		ObscuredPrefs.SetInt("package2_2", jsonnode["package2_2"].AsInt);
		ObscuredPrefs.SetInt("package2_3", jsonnode["package2_3"].AsInt);
		ObscuredPrefs.SetInt("package4_1", jsonnode["package4_1"].AsInt);
		ObscuredPrefs.SetInt("package4_2", jsonnode["package4_2"].AsInt);
		ObscuredPrefs.SetInt("package4_3", jsonnode["package4_3"].AsInt);
		ObscuredPrefs.SetInt("m_RebirthBuy_1", jsonnode["m_RebirthBuy_1"].AsInt);
		ObscuredPrefs.SetInt("m_RebirthBuy_2", jsonnode["m_RebirthBuy_2"].AsInt);
		ObscuredPrefs.SetInt("m_RebirthBuy_3", jsonnode["m_RebirthBuy_3"].AsInt);
		ObscuredPrefs.SetInt("m_BuffBuy_1", jsonnode["m_BuffBuy_1"].AsInt);
		ObscuredPrefs.SetInt("m_BuffBuy_2", jsonnode["m_BuffBuy_2"].AsInt);
		ObscuredPrefs.SetInt("m_BuffBuy_3", jsonnode["m_BuffBuy_3"].AsInt);
		CSingleton<DataManager>.Instance.BangchiEnded = jsonnode["BangchiEnded"].AsInt;
		// The JSON key and the field name differ here: BangchiStage is filled from Local_Stage, so
		// renaming either one means updating this line.
		CSingleton<DataManager>.Instance.BangchiStage = jsonnode["Local_Stage"].AsInt;
		// The m_Local_ values are assigned to DataManager. m_Local_Key is read through AsInt and
		// then widened to double to fit its field.
		CSingleton<DataManager>.Instance.m_Local_Dia = jsonnode["m_Local_Dia"].AsInt;
		CSingleton<DataManager>.Instance.m_Local_Honor = jsonnode["m_Local_Honor"].AsInt;
		CSingleton<DataManager>.Instance.m_Local_Key = (double)jsonnode["m_Local_Key"].AsInt;
		CSingleton<DataManager>.Instance.BKnight = jsonnode["BKnight"].AsInt;
		CSingleton<DataManager>.Instance.BAssassin = jsonnode["BAssassin"].AsInt;
		CSingleton<DataManager>.Instance.BArcher = jsonnode["BArcher"].AsInt;
		CSingleton<DataManager>.Instance.BWizard = jsonnode["BWizard"].AsInt;
		CSingleton<DataManager>.Instance.BDoctor = jsonnode["BDoctor"].AsInt;
		CSingleton<DataManager>.Instance.BangchiMaxStage = jsonnode["BangchiMaxStage"].AsInt;
		CSingleton<PlayerData>.Instance.PTsvae = jsonnode["PTsvae"].AsFloat;
		CSingleton<PlayerData>.Instance.BTsave = jsonnode["BTsave"].AsFloat;
		CSingleton<PlayerData>.Instance.SaveGameFlag = jsonnode["SaveGameFlag"].AsBool;
		CSingleton<PlayerData>.Instance.JackpotMon = jsonnode["JackpotMon"].AsInt;
		CSingleton<PlayerData>.Instance.m_StoyOneView = jsonnode["m_StoyOneView"].AsInt;
		// Two more keys differ from their fields: m_WeekMissionTime fills WeekMissionTime, and
		// m_WaitTimeReset fills WAITTIME_RESET.
		CSingleton<PlayerData>.Instance.WeekMissionTime = jsonnode["m_WeekMissionTime"].AsInt;
		CSingleton<PlayerData>.Instance.WAITTIME_RESET = jsonnode["m_WaitTimeReset"].AsInt;
		// The pet shop and relic lists are stored as raw strings before the GameDataManager calls
		// at the end of the method.
		ObscuredPrefs.SetString("PetShop", jsonnode["PetShop"].Value);
		ObscuredPrefs.SetString("AncientRelic", jsonnode["AncientRelic"].Value);
		ObscuredPrefs.SetString("LegendRelic", jsonnode["LegendRelic"].Value);
		ObscuredPrefs.SetString("LegendRelicAbility", jsonnode["LegendRelicAbility"].Value);
		ObscuredPrefs.SetString("LegendRelicDiaLv", jsonnode["LegendRelicDiaLv"].Value);
		CSingleton<DataManager>.Instance.RemainADRebirth = jsonnode["RemainADRebirth"].AsInt;
		CSingleton<PlayerData>.Instance.RebirthFlag = jsonnode["RebirthFlag"].AsBool;
		// A negative LoadTime is clamped to 0, so -40 becomes 0 and 300 stays 300. The key is read
		// twice, once for the test and once for the value. OffLineTime and m_RouletteTimer below
		// use the same clamp.
		CSingleton<DataManager>.Instance.m_LoadTime = ((jsonnode["LoadTime"].AsInt <= 0) ? 0 : jsonnode["LoadTime"].AsInt);
		CSingleton<DataManager>.Instance.OffLineTime = ((jsonnode["OffLineTime"].AsInt <= 0) ? 0 : jsonnode["OffLineTime"].AsInt);
		// A SimpleJSON node for an absent key compares equal to null. A save without
		// selected_nation therefore sets m_CountryCodePath to string.Empty instead of reading its
		// value.
		CSingleton<DataManager>.Instance.m_CountryCodePath = ((jsonnode["selected_nation"] != null) ? jsonnode["selected_nation"].Value : string.Empty);
		CSingleton<DataManager>.Instance.m_RouletteTimer = ((jsonnode["m_RouletteTimer"].AsInt <= 0) ? 0 : jsonnode["m_RouletteTimer"].AsInt);
		// m_SpecialRewardValue uses the same null test, falling back to string.Empty when the key
		// is absent.
		CSingleton<DataManager>.Instance.m_SpecialRewardValue = ((jsonnode["m_SpecialRewardValue"] != null) ? jsonnode["m_SpecialRewardValue"].Value : string.Empty);
		// The play-time and neglect-time parts default to 0 when their key is absent. Unlike the
		// timers above, a negative value that is present is kept as it is.
		CSingleton<DataManager>.Instance.m_PlayTimeDay = ((jsonnode["m_PlayTimeDay"] != null) ? jsonnode["m_PlayTimeDay"].AsInt : 0);
		CSingleton<DataManager>.Instance.m_PlayTimeHour = ((jsonnode["m_PlayTimeHour"] != null) ? jsonnode["m_PlayTimeHour"].AsInt : 0);
		CSingleton<DataManager>.Instance.m_PlayTimeMinute = ((jsonnode["m_PlayTimeMinute"] != null) ? jsonnode["m_PlayTimeMinute"].AsInt : 0);
		CSingleton<DataManager>.Instance.m_NeglectTimeDay = ((jsonnode["m_NeglectTimeDay"] != null) ? jsonnode["m_NeglectTimeDay"].AsInt : 0);
		CSingleton<DataManager>.Instance.m_NeglectTimeHour = ((jsonnode["m_NeglectTimeHour"] != null) ? jsonnode["m_NeglectTimeHour"].AsInt : 0);
		CSingleton<DataManager>.Instance.m_NeglectTimeMinute = ((jsonnode["m_NeglectTimeMinute"] != null) ? jsonnode["m_NeglectTimeMinute"].AsInt : 0);
		// These two flags go straight to ObscuredPrefs rather than to a singleton.
		ObscuredPrefs.SetBool("ingretuto", jsonnode["ingretuto"].AsBool);
		ObscuredPrefs.SetBool("LoginAutoActive", jsonnode["LoginAutoActive"].AsBool);
		// These setters run only after every pref key above has been written, so any of them that
		// read those keys will see the restored values. SetUserQuest is passed null, and the pet
		// shop and relic setters are passed false.
		GameDataManager.SetUserQuest(null);
		GameDataManager.SetUserAccessoryData();
		GameDataManager.SetAccessoryShopList();
		GameDataManager.SetAccessorySlot();
		GameDataManager.SetPetShopData(false);
		GameDataManager.SetAncientRelicDataList(false);
		GameDataManager.SetLegendRelicDataList(false);
		// SYSTEM_FLAG is set to 1 only after all restores and setters have finished, so it is
		// already 1 when the callback runs.
		CSingleton<PlayerData>.Instance.SYSTEM_FLAG = 1;
		// The callback is optional; a null callback is skipped.
		if (callback != null)
		{
			callback();
		}
	}
}
