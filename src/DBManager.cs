/*
 * Loads a JSON save snapshot into the PlayerData and DataManager singletons and into
 * ObscuredPrefs, then runs the caller's callback. InsertUserData first resets session-only fields.
 * It then either rebuilds the accessory, shop and slot strings from the JSON or, when the
 * accessory list is empty, seeds fresh defaults, and hands the strings to parameterless
 * GameDataManager setters. Most scalar fields are copied through a clamp that maps zero or
 * negative values to a fixed default. Missions follow the same two-way pattern: saved groups are
 * flattened into one underscore-and-comma string, otherwise new missions are picked per type. The
 * optional action is invoked at the very end of the method.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using SimpleJSON;
using System;
using System.Collections.Generic;
using UnityEngine;

public partial class DBManager : CSingleton<DBManager>
{
	/// <summary>
	/// N is the parsed user-data object; nothing is returned, and every result lands in singletons
	/// or ObscuredPrefs. The action may be null; when given, it is called once, after all the
	/// assignments and prefs writes below.
	/// </summary>
	public void InsertUserData(JSONNode N, Action action)
	{
		// These session fields are reset on every load and never come from the save. The pet skill
		// timers, shop, rebuy and stage counters start at zero, and the auto and counter flags for
		// all five K/S/A/W/D slots start true.
		CSingleton<PlayerData>.Instance.LoginFlag = true;
		CSingleton<PlayerData>.Instance.Skill3second = true;
		CSingleton<PlayerData>.Instance.KPetSkillTime = 0f;
		CSingleton<PlayerData>.Instance.SPetSkillTime = 0f;
		CSingleton<PlayerData>.Instance.APetSkillTime = 0f;
		CSingleton<PlayerData>.Instance.WPetSkillTime = 0f;
		CSingleton<PlayerData>.Instance.DPetSkillTime = 0f;
		CSingleton<PlayerData>.Instance.ShopRaward = 0;
		CSingleton<PlayerData>.Instance.ShopRaward2 = 0;
		CSingleton<PlayerData>.Instance.ShopReward3 = 0;
		CSingleton<PlayerData>.Instance.SavedTime = 0;
		CSingleton<PlayerData>.Instance.TStime1 = 0f;
		CSingleton<PlayerData>.Instance.TStime2 = 0f;
		CSingleton<PlayerData>.Instance.TStime3 = 0f;
		CSingleton<PlayerData>.Instance.ReBuy1 = 0;
		CSingleton<PlayerData>.Instance.ReBuy2 = 0;
		CSingleton<PlayerData>.Instance.GetStage60 = 0;
		CSingleton<PlayerData>.Instance.GetStage200 = 0;
		CSingleton<PlayerData>.Instance.LockFlag400 = 0;
		CSingleton<PlayerData>.Instance.AutoFlagK = true;
		CSingleton<PlayerData>.Instance.AutoFlagS = true;
		CSingleton<PlayerData>.Instance.AutoFlagA = true;
		CSingleton<PlayerData>.Instance.AutoFlagW = true;
		CSingleton<PlayerData>.Instance.AutoFlagD = true;
		CSingleton<PlayerData>.Instance.CounterFlagK = true;
		CSingleton<PlayerData>.Instance.CounterFlagS = true;
		CSingleton<PlayerData>.Instance.CounterFlagA = true;
		CSingleton<PlayerData>.Instance.CounterFlagW = true;
		CSingleton<PlayerData>.Instance.CounterFlagD = true;
		CSingleton<PlayerData>.Instance.StoryStore = 0;
		CSingleton<PlayerData>.Instance.TipWoman = false;

		// The size of accessary_list picks the branch. A non-empty list rebuilds every
		// accessory-related prefs key from the JSON. Otherwise those keys are deleted and a new
		// shop is generated locally.
		if (N["accessary_list"].Count > 0)
		{
			Debug.Log("accessary_list is not null");

			// Each accessory becomes no_group_lv followed by a comma, where group is the outer
			// list index plus one. For example, [[{no:3,lv:2}],[{no:7,lv:1}]] builds
			// "3_1_2,7_2_1," and the trim below turns it into "3_1_2,7_2_1".
			ObscuredString accDataStr = string.Empty;

			for (ObscuredInt idx1 = 0; idx1 < N["accessary_list"].Count; ++idx1)
			{
				for (ObscuredInt idx2 = 0; idx2 < N["accessary_list"][idx1].Count; ++idx2)
				{
					accDataStr += N["accessary_list"][idx1][idx2]["no"].AsInt.ToString() + "_" + (idx1 + 1).ToString() + "_" + N["accessary_list"][idx1][idx2]["lv"].AsInt.ToString() + ",";
				}
			}

			// Removes the single trailing comma. The length check stops Substring from getting a
			// length of -1 when every inner list is empty.
			if (accDataStr.ToString().Length > 0)
			{
				accDataStr = accDataStr.ToString().Substring(0, accDataStr.ToString().Length - 1);
			}

			// The prefs write happens before the parameterless setter call, so keep the pair in
			// this order when editing; the setter receives nothing from this method directly.
			ObscuredPrefs.SetString("AccData", accDataStr);

			GameDataManager.SetUserAccessoryData();


			ObscuredString accShopStr = string.Empty;

			// Each acc value must contain at least one '-', because accParts[1] is read without a
			// check. For example, acc "12-3" with buy 1 appends "12_3_1,". Any parts after the
			// second are dropped.
			for (ObscuredInt idx = 0; idx < N["shop_list"].Count; ++idx)
			{
				string[] accParts = N["shop_list"][idx]["acc"].Value.ToString().Split('-');
				accShopStr += accParts[0] + "_" + accParts[1] + "_" + N["shop_list"][idx]["buy"].AsInt.ToString() + ",";
			}

			if (accShopStr.ToString().Length > 0)
			{
				accShopStr = accShopStr.ToString().Substring(0, accShopStr.ToString().Length - 1);
			}

			ObscuredPrefs.SetString("AccShopData", accShopStr);
			GameDataManager.SetAccessoryShopList();

			// The timer is clamped so a zero or negative value is stored as 0.
			CSingleton<DataManager>.Instance.AccessoryShopChangeFlag = N["change_list_flag"].AsBool;
			CSingleton<DataManager>.Instance.AccessoryShopChangeTimer = N["change_list_timer"].AsInt > 0 ? N["change_list_timer"].AsInt : 0;


			// Slot counts are joined with '_' and no trailing separator, so no trim is needed. For
			// example, [6,6,7] gives "6_6_7". Each value is copied as its raw string.
			var slotCntStr = string.Empty;

			for (ObscuredInt idx = 0; idx < N["slot_cnt_list"].Count; ++idx)
			{
				slotCntStr += N["slot_cnt_list"][idx].Value;

				if (idx < N["slot_cnt_list"].Count - 1)
				{
					slotCntStr += "_";
				}
			}

			ObscuredPrefs.SetString("AccSlotData", slotCntStr);

			GameDataManager.SetAccessorySlot();
		}
		else
		{
			// With no saved accessories, all three prefs keys are removed and the in-memory shop
			// list is emptied. The generation loop below therefore starts from zero entries.
			Debug.Log("accessary_list is null");

			ObscuredPrefs.DeleteKey("AccData");
			ObscuredPrefs.DeleteKey("AccShopData");
			ObscuredPrefs.DeleteKey("AccSlotData");

			if (CSingleton<DataManager>.Instance.m_AccessoryShopList.Count > 0)
			{
				CSingleton<DataManager>.Instance.m_AccessoryShopList.Clear();
			}

			// Random.Range's int maximum is exclusive, so set numbers fall in 1..50 and accessory
			// numbers in 1..5. totalMaxCnt is compared against the number of accessories the user
			// already holds.
			var totalSetTextCnt = 50;
			var totalAccCnt = 5;
			var totalMaxCnt = 250;

			var accessoryCount = (ObscuredInt)GameDataManager.GetUserAccessoryData().Count;

			var setNoList = new List<ObscuredInt>();
			var accNoList = new List<ObscuredInt>();

			ObscuredInt createCnt = 0;

			// Normally five shop entries are wanted. Once the owned count is 245 or more, only the
			// gap up to 250 is offered. For example, 247 owned gives createCnt 3, 250 gives 0 and
			// the loop never runs, and any count above 250 makes createCnt negative, which also
			// skips the loop.
			if (accessoryCount >= totalMaxCnt - 5)	createCnt = totalMaxCnt - accessoryCount;
			else									createCnt = totalAccCnt;

			// Draws random pairs until enough are accepted. A pair is rejected when
			// GetRandAccessory returns true for it. It is also rejected when its set number or its
			// accessory number was already used by an earlier accepted pair. Every accepted entry
			// therefore has a distinct set number and a distinct accessory number, so at most five
			// can be accepted.
			while (CSingleton<DataManager>.Instance.m_AccessoryShopList.Count < createCnt)
			{
				var randSetNo = (ObscuredInt)UnityEngine.Random.Range(1, totalSetTextCnt + 1);
				var randAccNo = (ObscuredInt)UnityEngine.Random.Range(1, totalAccCnt + 1);

				var containsFlag = GameDataManager.GetRandAccessory(randSetNo, randAccNo);

				if (!containsFlag)
				{
					if (setNoList.Contains(randSetNo) || accNoList.Contains(randAccNo))
					{
						continue;
					}
				}
				else
				{
					continue;
				}

				// New shop entries start unbought, with BUY set to 0.
				AccessoryShopStruct accessoryShopStruct;
				accessoryShopStruct = new AccessoryShopStruct();

				accessoryShopStruct.SET_NO = randSetNo;
				accessoryShopStruct.ACC_NO = randAccNo;
				accessoryShopStruct.BUY = 0;

				CSingleton<DataManager>.Instance.m_AccessoryShopList.Add(accessoryShopStruct);

				setNoList.Add(randSetNo);
				accNoList.Add(randAccNo);

				// The explicit cap of five matches the number of distinct accessory numbers, so
				// the list never grows past five here.
				if (CSingleton<DataManager>.Instance.m_AccessoryShopList.Count >= 5)
				{
					break;
				}
			}

			// Serialized as SET_NO_ACC_NO_BUY joined by commas with no trailing comma, the same
			// layout the other branch writes. For example, two entries give "12_3_0,40_1_0".
			// Unlike the other branch, SetAccessoryShopList is not called here.
			string accShopStr = string.Empty;
			for (ObscuredInt idx = 0; idx < CSingleton<DataManager>.Instance.m_AccessoryShopList.Count; ++idx)
			{
				accShopStr += CSingleton<DataManager>.Instance.m_AccessoryShopList[idx].SET_NO + "_" + CSingleton<DataManager>.Instance.m_AccessoryShopList[idx].ACC_NO + "_" + CSingleton<DataManager>.Instance.m_AccessoryShopList[idx].BUY;
				if (idx < CSingleton<DataManager>.Instance.m_AccessoryShopList.Count - 1)
				{
					accShopStr += ",";
				}
			}

			ObscuredPrefs.SetString("AccShopData", accShopStr);

			// The default slot data is five 6s joined by '_', giving "6_6_6_6_6". AccData is not
			// rewritten and SetAccessorySlot is not called in this branch.
			var slotCntStr = string.Empty;
			for (ObscuredInt idx = 0; idx < totalAccCnt; ++idx)
			{
				slotCntStr += "6";
				if (idx < totalAccCnt - 1)
				{
					slotCntStr += "_";
				}

			}

			ObscuredPrefs.SetString("AccSlotData", slotCntStr);
		}


		// From here, most fields use the pattern value > 0 ? value : default, which maps a zero or
		// negative JSON value to the default, usually 0. The exceptions: KPower and Rebirth fall
		// back to 1. Stage, InitStage and BestStage compare with > 1, so any value of 1 or less
		// becomes 1.
		CSingleton<PlayerData>.Instance.CSwordK = N["CSwordK"].AsInt > 0 ? N["CSwordK"].AsInt : 0;
		CSingleton<PlayerData>.Instance.CSwordS = N["CSwordS"].AsInt > 0 ? N["CSwordS"].AsInt : 0;
		CSingleton<PlayerData>.Instance.CSwordA = N["CSwordA"].AsInt > 0 ? N["CSwordA"].AsInt : 0;
		CSingleton<PlayerData>.Instance.CSwordW = N["CSwordW"].AsInt > 0 ? N["CSwordW"].AsInt : 0;
		CSingleton<PlayerData>.Instance.CSwordD = N["CSwordD"].AsInt > 0 ? N["CSwordD"].AsInt : 0;

		CSingleton<PlayerData>.Instance.CostumeK = N["CostumeK"].AsInt > 0 ? N["CostumeK"].AsInt : 0;
		CSingleton<PlayerData>.Instance.CostumeS = N["CostumeS"].AsInt > 0 ? N["CostumeS"].AsInt : 0;
		CSingleton<PlayerData>.Instance.CostumeA = N["CostumeA"].AsInt > 0 ? N["CostumeA"].AsInt : 0;
		CSingleton<PlayerData>.Instance.CostumeW = N["CostumeW"].AsInt > 0 ? N["CostumeW"].AsInt : 0;
		CSingleton<PlayerData>.Instance.CostumeD = N["CostumeD"].AsInt > 0 ? N["CostumeD"].AsInt : 0;

		CSingleton<PlayerData>.Instance.KPet = N["KPet"].AsInt > 0 ? N["KPet"].AsInt : 0;
		CSingleton<PlayerData>.Instance.SPet = N["SPet"].AsInt > 0 ? N["SPet"].AsInt : 0;
		CSingleton<PlayerData>.Instance.APet = N["APet"].AsInt > 0 ? N["APet"].AsInt : 0;
		CSingleton<PlayerData>.Instance.WPet = N["WPet"].AsInt > 0 ? N["WPet"].AsInt : 0;
		CSingleton<PlayerData>.Instance.DPet = N["DPet"].AsInt > 0 ? N["DPet"].AsInt : 0;

		CSingleton<PlayerData>.Instance.KPower = N["KPower"].AsInt > 0 ? N["KPower"].AsInt : 1;
		CSingleton<PlayerData>.Instance.SPower = N["SPower"].AsInt > 0 ? N["SPower"].AsInt : 0;
		CSingleton<PlayerData>.Instance.APower = N["APower"].AsInt > 0 ? N["APower"].AsInt : 0;
		CSingleton<PlayerData>.Instance.WPower = N["WPower"].AsInt > 0 ? N["WPower"].AsInt : 0;
		CSingleton<PlayerData>.Instance.DPower = N["DPower"].AsInt > 0 ? N["DPower"].AsInt : 0;

		CSingleton<PlayerData>.Instance.KSwordLV = N["KSwordLV"].AsInt > 0 ? N["KSwordLV"].AsInt : 0;
		CSingleton<PlayerData>.Instance.SSwordLV = N["SSwordLV"].AsInt > 0 ? N["SSwordLV"].AsInt : 0;
		CSingleton<PlayerData>.Instance.ASwordLV = N["ASwordLV"].AsInt > 0 ? N["ASwordLV"].AsInt : 0;
		CSingleton<PlayerData>.Instance.WSwordLV = N["WSwordLV"].AsInt > 0 ? N["WSwordLV"].AsInt : 0;
		CSingleton<PlayerData>.Instance.DSwordLV = N["DSwordLV"].AsInt > 0 ? N["DSwordLV"].AsInt : 0;

		CSingleton<PlayerData>.Instance.KWeaponLV = N["KWeaponLV"].AsInt > 0 ? N["KWeaponLV"].AsInt : 0;
		CSingleton<PlayerData>.Instance.SWeaponLV = N["SWeaponLV"].AsInt > 0 ? N["SWeaponLV"].AsInt : 0;
		CSingleton<PlayerData>.Instance.AWeaponLV = N["AWeaponLV"].AsInt > 0 ? N["AWeaponLV"].AsInt : 0;
		CSingleton<PlayerData>.Instance.WWeaponLV = N["WWeaponLV"].AsInt > 0 ? N["WWeaponLV"].AsInt : 0;
		CSingleton<PlayerData>.Instance.DWeaponLV = N["DWeaponLV"].AsInt > 0 ? N["DWeaponLV"].AsInt : 0;

		// The form AsBool ? AsBool : false always yields exactly AsBool; no other default is
		// applied to these flags.
		CSingleton<PlayerData>.Instance.KDieflag = N["KDieflag"].AsBool ? N["KDieflag"].AsBool : false;
		CSingleton<PlayerData>.Instance.SDieflag = N["SDieflag"].AsBool ? N["SDieflag"].AsBool : false;
		CSingleton<PlayerData>.Instance.ADieflag = N["ADieflag"].AsBool ? N["ADieflag"].AsBool : false;
		CSingleton<PlayerData>.Instance.WDieflag = N["WDieflag"].AsBool ? N["WDieflag"].AsBool : false;
		CSingleton<PlayerData>.Instance.DDieflag = N["DDieflag"].AsBool ? N["DDieflag"].AsBool : false;

		// Gold, Key and TotalKey are read as doubles and Dia as an int; a negative value in any of
		// them is stored as 0.
		CSingleton<PlayerData>.Instance.Gold = N["Gold"].AsDouble > 0 ? N["Gold"].AsDouble : 0;
		CSingleton<PlayerData>.Instance.Dia = N["Dia"].AsInt > 0 ? N["Dia"].AsInt : 0;
		CSingleton<PlayerData>.Instance.Key = N["Key"].AsDouble > 0 ? N["Key"].AsDouble : 0;
		CSingleton<PlayerData>.Instance.TotalKey = N["TotalKey"].AsDouble > 0 ? N["TotalKey"].AsDouble : 0;

		CSingleton<PlayerData>.Instance.EnemyNumber = N["EnemyNumber"].AsInt > 0 ? N["EnemyNumber"].AsInt : 0;
		CSingleton<PlayerData>.Instance.Rebirth = N["Rebirth"].AsInt > 0 ? N["Rebirth"].AsInt : 1;
		CSingleton<PlayerData>.Instance.Stage = N["Stage"].AsInt > 1 ? N["Stage"].AsInt : 1;
		CSingleton<PlayerData>.Instance.InitStage = N["InitStage"].AsInt > 1 ? N["InitStage"].AsInt : 1;
		CSingleton<PlayerData>.Instance.BestStage = N["BestStage"].AsInt > 1 ? N["BestStage"].AsInt : 1;
		CSingleton<PlayerData>.Instance.Honor = N["Honor"].AsInt> 0 ? N["Honor"].AsInt : 0;
		CSingleton<PlayerData>.Instance.MagicPowder = N["MagicPowder"].AsInt > 0 ? N["MagicPowder"].AsInt : 0;

		CSingleton<PlayerData>.Instance.PlayTime = N["PlayTime"].AsFloat > 0 ? N["PlayTime"].AsFloat : 0;

		CSingleton<PlayerData>.Instance.AttendDate = N["AttendDate"].AsInt > 0 ? N["AttendDate"].AsInt : 0;
		// BokgiCnt is the one counter whose fallback is -1, so a stored 0 comes back as -1.
		CSingleton<PlayerData>.Instance.BokgiCnt = N["BokgiCnt"].AsInt > 0 ? N["BokgiCnt"].AsInt : -1;

		// The string is copied unchanged when it differs from "0,0,0". When it equals "0,0,0", the
		// same literal is stored, so the net effect is a plain copy.
		CSingleton<PlayerData>.Instance.SavedDate = !CSingleton<StringManager>.Instance.Compare(N["SavedDate"].Value, "0,0,0") ? N["SavedDate"].Value : "0,0,0";

		CSingleton<PlayerData>.Instance.TeamSkill1 = N["TeamSkill1"].AsInt > 0 ? N["TeamSkill1"].AsInt : 0;
		CSingleton<PlayerData>.Instance.TeamSkill2 = N["TeamSkill2"].AsInt > 0 ? N["TeamSkill2"].AsInt : 0;
		CSingleton<PlayerData>.Instance.TeamSkill3 = N["TeamSkill3"].AsInt > 0 ? N["TeamSkill3"].AsInt : 0;

		// Several properties read JSON keys with different names, such as growup_pack1, attend_lv,
		// clear_solo and PTsave. Search by the JSON key when tracing where a value comes from.
		CSingleton<PlayerData>.Instance.Bitflag_growup = N["growup_pack1"].AsInt > 0 ? N["growup_pack1"].AsInt : 0;

		CSingleton<PlayerData>.Instance.AttendLV = N["attend_lv"].AsInt > 0 ? N["attend_lv"].AsInt : 0;
		CSingleton<PlayerData>.Instance.GrowUpPack2 = N["growup_pack2"].AsInt > 0 ? N["growup_pack2"].AsInt : 0;
		CSingleton<PlayerData>.Instance.GrowUpPack3 = N["growup_pack3"].AsInt > 0 ? N["growup_pack3"].AsInt : 0;
		CSingleton<PlayerData>.Instance.GrowUpPack4 = N["growup_pack4"].AsInt > 0 ? N["growup_pack4"].AsInt : 0;

		// Materials start at index 1, so m_Material[0] is not written here. The raw JSON value is
		// stored under Ingredient_n and only the array copy is clamped, so prefs can hold a
		// negative number while the array holds 0.
		for (ObscuredInt idx = 1; idx < CSingleton<PlayerData>.Instance.m_Material.Length; ++idx)
		{
			var key = CSingleton<StringManager>.Instance.Concat("Ingredient_", idx.ToString());
			ObscuredPrefs.SetInt(key, N[key].AsInt);
			CSingleton<PlayerData>.Instance.m_Material[idx] = ObscuredPrefs.GetInt(key) > 0 ? ObscuredPrefs.GetInt(key) : 0;
		}
		// Catalysts are zero-based in the array but one-based in the keys: m_Catal[0] comes from
		// Catalyst_1. The raw value goes to prefs, and the clamp applies only to the array
		// element.
		for (ObscuredInt idx = 0; idx < CSingleton<PlayerData>.Instance.m_Catal.Length; ++idx)
		{
			var key = CSingleton<StringManager>.Instance.Concat("Catalyst_", (idx + 1).ToString());
			ObscuredPrefs.SetInt(key, N[key].AsInt);
			CSingleton<PlayerData>.Instance.m_Catal[idx] = N[key].AsInt > 0 ? N[key].AsInt : 0;
		}

		// MissionData and the in-memory quest list are both emptied first, so whichever branch
		// runs below rebuilds them from nothing.
		ObscuredPrefs.DeleteKey("MissionData");

		if (GameDataManager.m_UserQuestList.Count > 0)
		{
			GameDataManager.m_UserQuestList.Clear();
		}

		// mission_list is a list of groups. Before a group's missions are written, every no in
		// that group is added to qNoList, which is shared across groups. A renumbered weekly
		// mission therefore avoids numbers from its own group and from all earlier groups, and its
		// old number above 11 stays in the list.
		if (N["mission_list"].Count > 0)
		{
			var missionStr = string.Empty;

			var qNoList = new List<ObscuredInt>();

			for (ObscuredInt idx1 = 0; idx1 < N["mission_list"].Count; ++idx1)
			{
				for (ObscuredInt idx2 = 0; idx2 < N["mission_list"][idx1].Count; ++idx2)
				{
					qNoList.Add(N["mission_list"][idx1][idx2]["no"].AsInt);
				}

				for (ObscuredInt idx = 0; idx < N["mission_list"][idx1].Count; ++idx)
				{
					ObscuredString type = N["mission_list"][idx1][idx]["type"].Value;
					ObscuredInt no = N["mission_list"][idx1][idx]["no"].AsInt;
					ObscuredInt cnt = N["mission_list"][idx1][idx]["cnt"].AsInt;
					ObscuredInt ready = N["mission_list"][idx1][idx]["ready"].AsInt;
					ObscuredInt open = N["mission_list"][idx1][idx]["open"].AsInt;
					ObscuredInt step = N["mission_list"][idx1][idx]["step"].AsInt;

					// A weekly ("W") mission numbered above 11 is renumbered to a random 4..11
					// (Range's int max is exclusive). The new number is kept only once it is
					// not yet in qNoList, and is then added to it.
					if (CSingleton<StringManager>.Instance.Compare(type, "W") && no > 11)
					{
						no = UnityEngine.Random.Range(4, 12);

						while (qNoList.Exists(delegate (ObscuredInt args) {
							return args == no;
						}))
						{
							no = UnityEngine.Random.Range(4, 12);
						}
						qNoList.Add(no);
					}

					// Each mission is written as type_no_cnt_ready_open_step followed by a comma.
					// For example, "D_2_5_1_0_1," is written, and the trim below removes the comma
					// after the last entry.
					missionStr += type + "_" + no + "_" + cnt + "_" + ready + "_" + open + "_" + step + ",";
				}
			}

			if (missionStr.ToString().Length > 0)
			{
				missionStr = missionStr.ToString().Substring(0, missionStr.ToString().Length - 1);
			}

			ObscuredPrefs.SetString("MissionData", missionStr);

			// The callback sets the mileage fields and BestStageForMissions. BestStage was
			// assigned earlier in this method, so the callback reads the loaded value. When the
			// callback runs is decided by SetUserQuest.
			GameDataManager.SetUserQuest((args) => {
				CSingleton<DataManager>.Instance.CompleteSpecialMission = N["mileage_open"].AsInt;
				CSingleton<DataManager>.Instance.Mileage = N["mileage_cnt"].AsInt;
				CSingleton<DataManager>.Instance.BestStageForMissions = CSingleton<PlayerData>.Instance.BestStage;
			});
		}
		else
		{
			var qListD = GameDataManager.PickMissions("D");

			for (ObscuredInt idx = 0; idx < qListD.Count; ++idx)
			{
				var quest = qListD[idx];
				quest.CNT = 0;
				quest.READY = 0;
				quest.OPEN = 0;
				quest.STEP = 1;
				GameDataManager.m_UserQuestList.Add(quest);
			}

			var qListW = GameDataManager.PickMissions("W");

			for (ObscuredInt idx = 0; idx < qListW.Count; ++idx)
			{
				var quest = qListW[idx];
				quest.CNT = 0;
				quest.READY = 0;
				quest.OPEN = 0;
				quest.STEP = 1;
				GameDataManager.m_UserQuestList.Add(quest);
			}
			var qListI = GameDataManager.PickMissions("I");

			for (ObscuredInt idx = 0; idx < qListI.Count; ++idx)
			{
				var quest = qListI[idx];
				quest.CNT = 0;
				quest.READY = 0;
				quest.OPEN = 0;
				quest.STEP = 1;
				GameDataManager.m_UserQuestList.Add(quest);
			}

			var qListS = GameDataManager.GetQuestByType("S");

			for (ObscuredInt idx = 0; idx < qListS.Count; ++idx)
			{
				var quest = qListS[idx];
				quest.CNT = 0;
				quest.READY = 0;
				quest.OPEN = 0;
				quest.STEP = 1;
				GameDataManager.m_UserQuestList.Add(quest);
			}

			var qListM = GameDataManager.GetQuestByType("M");

			for (ObscuredInt idx = 0; idx < qListM.Count; ++idx)
			{
				var quest = qListM[idx];
				quest.CNT = 0;
				quest.READY = 0;
				quest.OPEN = 0;
				quest.STEP = 1;
				GameDataManager.m_UserQuestList.Add(quest);
			}

			// Uses the same type_no_cnt_ready_open_step layout as the loaded branch, joined with
			// no trailing comma. SetUserQuest is not called here; the mileage values are zeroed
			// directly instead.
			var missionStr = string.Empty;

			for (ObscuredInt idx = 0; idx < GameDataManager.m_UserQuestList.Count; ++idx)
			{
				missionStr += GameDataManager.m_UserQuestList[idx].TYPE + "_" + GameDataManager.m_UserQuestList[idx].NO + "_" + GameDataManager.m_UserQuestList[idx].CNT +
					"_" + GameDataManager.m_UserQuestList[idx].READY + "_" + GameDataManager.m_UserQuestList[idx].OPEN + "_" + GameDataManager.m_UserQuestList[idx].STEP;
				if (idx < GameDataManager.m_UserQuestList.Count - 1)
				{
					missionStr += ",";
				}
			}

			ObscuredPrefs.SetString("MissionData", missionStr);

			CSingleton<DataManager>.Instance.CompleteSpecialMission = 0;
			CSingleton<DataManager>.Instance.Mileage = 0;
			CSingleton<DataManager>.Instance.BestStageForMissions = CSingleton<PlayerData>.Instance.BestStage;
		}

		// Copies MonsetNum1 through MonsetNum155 to prefs as booleans, and RedBtnNum87 through
		// RedBtnNum155 as well. Whatever AsBool yields is stored, with no separate default.
		for (var idx = 1; idx <= 155; ++idx)
		{
			ObscuredString key = CSingleton<StringManager>.Instance.Concat("MonsetNum", idx.ToString());
			ObscuredPrefs.SetBool(key, N[key].AsBool);

			if (idx >= 87 && idx <= 155)
			{
				key = CSingleton<StringManager>.Instance.Concat("RedBtnNum", idx.ToString());
				ObscuredPrefs.SetBool(key, N[key].AsBool);
			}
		}

		CSingleton<PlayerData>.Instance.Tuto = N["Tuto"].AsInt > 0 ? N["Tuto"].AsInt : 0;
		CSingleton<PlayerData>.Instance.VipState = N["VipState"].AsInt > 0 ? N["VipState"].AsInt : 0;
		CSingleton<PlayerData>.Instance.VipTime1 = N["VipTime1"].AsInt > 0 ? N["VipTime1"].AsInt : 0;

		CSingleton<PlayerData>.Instance.NewTuto = N["NewTuto"].AsInt > 0 ? N["NewTuto"].AsInt : 0;

		CSingleton<PlayerData>.Instance.GrowUpPack = N["GrowUpPack"].AsInt > 0 ? N["GrowUpPack"].AsInt : 0;
		CSingleton<PlayerData>.Instance.SpecialState = N["SpecialState"].AsInt > 0 ? N["SpecialState"].AsInt : 0;

		CSingleton<PlayerData>.Instance.Relic1 = N["Relic1"].AsInt > 0 ? N["Relic1"].AsInt : 0;
		CSingleton<PlayerData>.Instance.Relic2 = N["Relic2"].AsInt > 0 ? N["Relic2"].AsInt : 0;
		CSingleton<PlayerData>.Instance.Relic3 = N["Relic3"].AsInt > 0 ? N["Relic3"].AsInt : 0;
		CSingleton<PlayerData>.Instance.Relic4 = N["Relic4"].AsInt > 0 ? N["Relic4"].AsInt : 0;
		CSingleton<PlayerData>.Instance.Relic5 = N["Relic5"].AsInt > 0 ? N["Relic5"].AsInt : 0;
		CSingleton<PlayerData>.Instance.Relic6 = N["Relic6"].AsInt > 0 ? N["Relic6"].AsInt : 0;
		CSingleton<PlayerData>.Instance.Relic7 = N["Relic7"].AsInt > 0 ? N["Relic7"].AsInt : 0;
		CSingleton<PlayerData>.Instance.Relic8 = N["Relic8"].AsInt > 0 ? N["Relic8"].AsInt : 0;
		CSingleton<PlayerData>.Instance.Relic9 = N["Relic9"].AsInt > 0 ? N["Relic9"].AsInt : 0;
		CSingleton<PlayerData>.Instance.Relic10 = N["Relic10"].AsInt > 0 ? N["Relic10"].AsInt : 0;
		CSingleton<PlayerData>.Instance.Relic11 = N["Relic11"].AsInt > 0 ? N["Relic11"].AsInt : 0;
		CSingleton<PlayerData>.Instance.Relic12 = N["Relic12"].AsInt > 0 ? N["Relic12"].AsInt : 0;
		CSingleton<PlayerData>.Instance.Relic13 = N["Relic13"].AsInt > 0 ? N["Relic13"].AsInt : 0;
		CSingleton<PlayerData>.Instance.Relic14 = N["Relic14"].AsInt > 0 ? N["Relic14"].AsInt : 0;
		CSingleton<PlayerData>.Instance.Relic15 = N["Relic15"].AsInt > 0 ? N["Relic15"].AsInt : 0;
		CSingleton<PlayerData>.Instance.Relic16 = N["Relic16"].AsInt > 0 ? N["Relic16"].AsInt : 0;
		CSingleton<PlayerData>.Instance.Relic17 = N["Relic17"].AsInt > 0 ? N["Relic17"].AsInt : 0;
		CSingleton<PlayerData>.Instance.Relic18 = N["Relic18"].AsInt > 0 ? N["Relic18"].AsInt : 0;
		CSingleton<PlayerData>.Instance.Relic19 = N["Relic19"].AsInt > 0 ? N["Relic19"].AsInt : 0;
		CSingleton<PlayerData>.Instance.Relic20 = N["Relic20"].AsInt > 0 ? N["Relic20"].AsInt : 0;
		CSingleton<PlayerData>.Instance.Relic21 = N["Relic21"].AsInt > 0 ? N["Relic21"].AsInt : 0;
		CSingleton<PlayerData>.Instance.Relic22 = N["Relic22"].AsInt > 0 ? N["Relic22"].AsInt : 0;
		CSingleton<PlayerData>.Instance.Relic23 = N["Relic23"].AsInt > 0 ? N["Relic23"].AsInt : 0;
		CSingleton<PlayerData>.Instance.Relic24 = N["Relic24"].AsInt > 0 ? N["Relic24"].AsInt : 0;
		CSingleton<PlayerData>.Instance.Relic25 = N["Relic25"].AsInt > 0 ? N["Relic25"].AsInt : 0;
		CSingleton<PlayerData>.Instance.Relic26 = N["Relic26"].AsInt > 0 ? N["Relic26"].AsInt : 0;

		CSingleton<PlayerData>.Instance.RelicSequence_3 = N["RelicSequence_3"].AsInt > 0 ? N["RelicSequence_3"].AsInt : 0;
		CSingleton<PlayerData>.Instance.RelicSequence_7 = N["RelicSequence_7"].AsInt > 0 ? N["RelicSequence_7"].AsInt : 0;
		CSingleton<PlayerData>.Instance.RelicSequence_9 = N["RelicSequence_9"].AsInt > 0 ? N["RelicSequence_9"].AsInt : 0;
		CSingleton<PlayerData>.Instance.RelicSequence_10 = N["RelicSequence_10"].AsInt > 0 ? N["RelicSequence_10"].AsInt : 0;
		CSingleton<PlayerData>.Instance.RelicSequence_11 = N["RelicSequence_11"].AsInt > 0 ? N["RelicSequence_11"].AsInt : 0;
		CSingleton<PlayerData>.Instance.RelicSequence_12 = N["RelicSequence_12"].AsInt > 0 ? N["RelicSequence_12"].AsInt : 0;
		CSingleton<PlayerData>.Instance.RelicSequence_13 = N["RelicSequence_13"].AsInt > 0 ? N["RelicSequence_13"].AsInt : 0;
		CSingleton<PlayerData>.Instance.RelicSequence_14 = N["RelicSequence_14"].AsInt > 0 ? N["RelicSequence_14"].AsInt : 0;
		CSingleton<PlayerData>.Instance.RelicSequence_15 = N["RelicSequence_15"].AsInt > 0 ? N["RelicSequence_15"].AsInt : 0;
		CSingleton<PlayerData>.Instance.RelicSequence_16 = N["RelicSequence_16"].AsInt > 0 ? N["RelicSequence_16"].AsInt : 0;
		CSingleton<PlayerData>.Instance.RelicSequence_17 = N["RelicSequence_17"].AsInt > 0 ? N["RelicSequence_17"].AsInt : 0;
		CSingleton<PlayerData>.Instance.RelicSequence_18 = N["RelicSequence_18"].AsInt > 0 ? N["RelicSequence_18"].AsInt : 0;
		CSingleton<PlayerData>.Instance.RelicSequence_19 = N["RelicSequence_19"].AsInt > 0 ? N["RelicSequence_19"].AsInt : 0;
		CSingleton<PlayerData>.Instance.RelicSequence_20 = N["RelicSequence_20"].AsInt > 0 ? N["RelicSequence_20"].AsInt : 0;
		CSingleton<PlayerData>.Instance.RelicSequence_21 = N["RelicSequence_21"].AsInt > 0 ? N["RelicSequence_21"].AsInt : 0;
		CSingleton<PlayerData>.Instance.RelicSequence_22 = N["RelicSequence_22"].AsInt > 0 ? N["RelicSequence_22"].AsInt : 0;
		CSingleton<PlayerData>.Instance.RelicSequence_23 = N["RelicSequence_23"].AsInt > 0 ? N["RelicSequence_23"].AsInt : 0;
		CSingleton<PlayerData>.Instance.RelicSequence_24 = N["RelicSequence_24"].AsInt > 0 ? N["RelicSequence_24"].AsInt : 0;
		CSingleton<PlayerData>.Instance.RelicSequence_25 = N["RelicSequence_25"].AsInt > 0 ? N["RelicSequence_25"].AsInt : 0;
		CSingleton<PlayerData>.Instance.RelicSequence_26 = N["RelicSequence_26"].AsInt > 0 ? N["RelicSequence_26"].AsInt : 0;

		CSingleton<PlayerData>.Instance.RelicSetFlag = N["RelicSetFlag"].AsBool ? N["RelicSetFlag"].AsBool : false;
		// An empty RelicArry stays empty. String.Split on an empty string returns a one-element
		// array holding "", not an empty array, so LoadRelicArry always has at least one element.
		CSingleton<PlayerData>.Instance.RelicArry = CSingleton<StringManager>.Instance.Compare(N["RelicArry"].Value, string.Empty) ? string.Empty : N["RelicArry"].Value;
		CSingleton<PlayerData>.Instance.LoadRelicArry = CSingleton<PlayerData>.Instance.RelicArry.ToString().Split(',');

		// The lifetime statistic counters and item counts below follow the same rule: zero or
		// negative values become 0.
		CSingleton<PlayerData>.Instance.TotalWaitTime = N["total_wait_time"].AsFloat > 0 ? N["total_wait_time"].AsFloat : 0;
		CSingleton<PlayerData>.Instance.KillNormalMonster = N["kill_normal_monster"].AsInt > 0 ? N["kill_normal_monster"].AsInt : 0;
		CSingleton<PlayerData>.Instance.KillBossMonster = N["kill_boss_monster"].AsInt > 0 ? N["kill_boss_monster"].AsInt : 0;
		CSingleton<PlayerData>.Instance.TotalAllDie = N["total_alldie"].AsInt > 0 ? N["total_alldie"].AsInt : 0;
		CSingleton<PlayerData>.Instance.TotalBangchi = N["clear_solo"].AsInt > 0 ? N["clear_solo"].AsInt : 0;
		CSingleton<PlayerData>.Instance.RouletteFree = N["roulette_free"].AsInt > 0 ? N["roulette_free"].AsInt : 0;
		CSingleton<PlayerData>.Instance.Item3 = N["Item3"].AsInt > 0 ? N["Item3"].AsInt : 0;
		CSingleton<PlayerData>.Instance.Item4 = N["Item4"].AsInt > 0 ? N["Item4"].AsInt : 0;
		CSingleton<PlayerData>.Instance.Item5 = N["Item5"].AsInt > 0 ? N["Item5"].AsInt : 0;
		CSingleton<PlayerData>.Instance.Item7 = N["Item7"].AsInt > 0 ? N["Item7"].AsInt : 0;
		CSingleton<PlayerData>.Instance.Item10 = N["Item10"].AsInt > 0 ? N["Item10"].AsInt : 0;
		CSingleton<PlayerData>.Instance.Item11 = N["Item11"].AsInt > 0 ? N["Item11"].AsInt : 0;

		// The buff timers are floats and use the same clamp, so a negative remaining time is
		// stored as 0.
		CSingleton<PlayerData>.Instance.Bufftime2 = N["Bufftime2"].AsFloat > 0 ? N["Bufftime2"].AsFloat : 0;
		CSingleton<PlayerData>.Instance.Bufftime3 = N["Bufftime3"].AsFloat > 0 ? N["Bufftime3"].AsFloat : 0;
		CSingleton<PlayerData>.Instance.Bufftime4 = N["Bufftime4"].AsFloat > 0 ? N["Bufftime4"].AsFloat : 0;

		CSingleton<PlayerData>.Instance.ItemCnt1 = N["ItemCnt1"].AsInt > 0 ? N["ItemCnt1"].AsInt : 0;
		CSingleton<PlayerData>.Instance.ItemCnt2 = N["ItemCnt2"].AsInt > 0 ? N["ItemCnt2"].AsInt : 0;
		CSingleton<PlayerData>.Instance.ItemCnt3 = N["ItemCnt3"].AsInt > 0 ? N["ItemCnt3"].AsInt : 0;
		CSingleton<PlayerData>.Instance.ItemCnt4 = N["ItemCnt4"].AsInt > 0 ? N["ItemCnt4"].AsInt : 0;
		CSingleton<PlayerData>.Instance.ItemCnt5 = N["ItemCnt5"].AsInt > 0 ? N["ItemCnt5"].AsInt : 0;
		CSingleton<PlayerData>.Instance.ItemCnt6 = N["ItemCnt6"].AsInt > 0 ? N["ItemCnt6"].AsInt : 0;
		CSingleton<PlayerData>.Instance.ItemCnt7 = N["ItemCnt7"].AsInt > 0 ? N["ItemCnt7"].AsInt : 0;

		// AttendValue compares with > 1 like Stage, so it is always at least 1. Get is reset to 0
		// on every load.
		CSingleton<PlayerData>.Instance.AttendValue = N["attend"].AsInt > 1 ? N["attend"].AsInt : 1;
		CSingleton<PlayerData>.Instance.AcquireValue = N["acquire"].AsInt > 0 ? N["acquire"].AsInt : 0;
		CSingleton<PlayerData>.Instance.Get = 0;

		// StoryPrologue is true only when the value compares equal to "Y"; any other string gives
		// false.
		CSingleton<PlayerData>.Instance.StoryPrologue = CSingleton<StringManager>.Instance.Compare(N["prologue"].Value, "Y");

		CSingleton<DataManager>.Instance.m_PackageRebirthCtn = N["rebirth_cnt"].AsInt > 0 ? N["rebirth_cnt"].AsInt : 0;

		// package1 is read by position: entries 0 to 2 go to package1_1 through package1_3, with
		// negatives clamped to 0.
		ObscuredPrefs.SetInt("package1_1", N["package1"][0].AsInt > 0 ? N["package1"][0].AsInt : 0);
		ObscuredPrefs.SetInt("package1_2", N["package1"][1].AsInt > 0 ? N["package1"][1].AsInt : 0);
		ObscuredPrefs.SetInt("package1_3", N["package1"][2].AsInt > 0 ? N["package1"][2].AsInt : 0);

		if (CSingleton<DataManager>.Instance.m_OncePackagePurchaseFlag.Count > 0)
		{
			CSingleton<DataManager>.Instance.m_OncePackagePurchaseFlag.Clear();
		}

		CSingleton<DataManager>.Instance.m_OncePackagePurchaseFlag.Add(ObscuredPrefs.GetInt("package1_1", 0));

		if (CSingleton<DataManager>.Instance.m_OncePackagePurchaseFlag.Count > 0)
		{
			CSingleton<DataManager>.Instance.m_OncePackagePurchaseFlag.Clear();
		}

		CSingleton<DataManager>.Instance.m_OncePackagePurchaseFlag.Add(ObscuredPrefs.GetInt("package1_2", 0));
		CSingleton<DataManager>.Instance.m_OncePackagePurchaseFlag2 = ObscuredPrefs.GetInt("package1_3", 0);

		if (CSingleton<DataManager>.Instance.m_OncePackagePurchaseFlag3.Count > 0)
		{
			CSingleton<DataManager>.Instance.m_OncePackagePurchaseFlag3.Clear();
		}

		// package2 and package4 share one pattern. The list is cleared, entries 0 to 2 are stored
		// under one-based prefs keys, and each prefs value is appended. Each list ends with
		// exactly three items in key order.
		for (ObscuredInt idx = 0; idx < 3; ++idx)
		{
			var key = CSingleton<StringManager>.Instance.Concat("package2_", (idx + 1).ToString());
			ObscuredPrefs.SetInt(key, N["package2"][idx].AsInt > 0 ? N["package2"][idx].AsInt : 0);
			CSingleton<DataManager>.Instance.m_OncePackagePurchaseFlag3.Add(ObscuredPrefs.GetInt(key));
		}

		if (CSingleton<DataManager>.Instance.m_OncePackageTournamentFlag.Count > 0)
		{
			CSingleton<DataManager>.Instance.m_OncePackageTournamentFlag.Clear();
		}

		for (ObscuredInt idx = 0; idx < 3; ++idx)
		{
			var key = CSingleton<StringManager>.Instance.Concat("package4_", (idx + 1).ToString());
			ObscuredPrefs.SetInt(key, N["package4"][idx].AsInt > 0 ? N["package4"][idx].AsInt : 0);
			CSingleton<DataManager>.Instance.m_OncePackageTournamentFlag.Add(ObscuredPrefs.GetInt(key));
		}

		// m_RebirthBuy and m_BuffBuy are appended to without being cleared first, so each call
		// adds three zeros after whatever they already hold.
		for (ObscuredInt idx = 0; idx < 3; ++idx)
		{
			CSingleton<DataManager>.Instance.m_RebirthBuy.Add(0);
			CSingleton<DataManager>.Instance.m_BuffBuy.Add(0);
		}

		// BangchiMaxStage falls back to 1 rather than 0, and BangchiEnded is reset on every load.
		CSingleton<DataManager>.Instance.BangchiMaxStage = N["single_best_stage"].AsInt > 0 ? N["single_best_stage"].AsInt : 1;
		CSingleton<DataManager>.Instance.BangchiEnded = 0;

		CSingleton<PlayerData>.Instance.PTsvae = N["PTsave"].AsFloat > 0 ? N["PTsave"].AsFloat : 0;
		CSingleton<PlayerData>.Instance.BTsave = N["BTsave"].AsFloat > 0 ? N["BTsave"].AsFloat : 0;

		// The free-pet flags for all five slots are set to false in prefs on every load,
		// regardless of the JSON.
		ObscuredPrefs.SetBool("FreeKpetGet", false);
		ObscuredPrefs.SetBool("FreeSpetGet", false);
		ObscuredPrefs.SetBool("FreeApetGet", false);
		ObscuredPrefs.SetBool("FreeWpetGet", false);
		ObscuredPrefs.SetBool("FreeDpetGet", false);

		// Read from local prefs rather than from N, so this value survives a server reload
		// unchanged.
		CSingleton<PlayerData>.Instance.m_StoyOneView = ObscuredPrefs.GetInt("StoyOneView", 0);

		CSingleton<PlayerData>.Instance.WeekMissionTime = N["weekly_timer"].AsInt > 0 ? N["weekly_timer"].AsInt : 0;

		// The three GameDataManager setters run after every prefs write above, and each is passed
		// true.
		GameDataManager.SetPetShopData(true);
		GameDataManager.SetAncientRelicDataList(true);
		GameDataManager.SetLegendRelicDataList(true);

		// RemainADRebirth is reset to 5 and RebirthFlag set true on every load, independent of the
		// JSON.
		CSingleton<DataManager>.Instance.RemainADRebirth = 5;
		ObscuredPrefs.SetBool("RebirthFlag", true);

		// NowArmorIdx.Length bounds the loop, so NowArmorFlag, NowSwordIdx and NowSwordFlag must
		// be at least that long. All four arrays are cleared to 0 or false.
		for (ObscuredInt idx = 0; idx < CSingleton<PlayerData>.Instance.NowArmorIdx.Length; ++idx)
		{
			CSingleton<PlayerData>.Instance.NowArmorIdx[idx] = 0;
			CSingleton<PlayerData>.Instance.NowArmorFlag[idx] = false;
			CSingleton<PlayerData>.Instance.NowSwordIdx[idx] = 0;
			CSingleton<PlayerData>.Instance.NowSwordFlag[idx] = false;
		}

		// The DataManager timers and elapsed-time counters restart at zero. Only the country code
		// path is read back, from the selected_nation prefs key, defaulting to an empty string.
		CSingleton<DataManager>.Instance.m_LoadTime = 0;
		CSingleton<DataManager>.Instance.OffLineTime = 0;

		CSingleton<DataManager>.Instance.m_CountryCodePath = ObscuredPrefs.GetString("selected_nation", string.Empty);
		CSingleton<DataManager>.Instance.m_RouletteTimer = 0;
		CSingleton<DataManager>.Instance.m_SpecialRewardValue = string.Empty;
		CSingleton<DataManager>.Instance.m_PlayTimeDay = 0;
		CSingleton<DataManager>.Instance.m_PlayTimeHour = 0;
		CSingleton<DataManager>.Instance.m_PlayTimeMinute = 0;
		CSingleton<DataManager>.Instance.m_NeglectTimeDay = 0;
		CSingleton<DataManager>.Instance.m_NeglectTimeHour = 0;
		CSingleton<DataManager>.Instance.m_NeglectTimeMinute = 0;
		ObscuredPrefs.GetBool("ingretuto", false);
		// LoginAutoActive and SYSTEM_FLAG are set last, just before the callback, so the action
		// sees them along with everything loaded above.
		CSingleton<PlayerData>.Instance.LoginAutoActive = true;
		CSingleton<PlayerData>.Instance.SYSTEM_FLAG = 1;
		if (action != null)
		{
			action();
		}
	}
}
