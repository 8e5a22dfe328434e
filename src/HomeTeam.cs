using System.Collections.Generic;
using UnityEngine;

// The home team's shared bonus from accessories: the sum of the relic rates the accessory screen shows for the owned pieces (AccessoryItemManager), as a fraction.
public class HomeTeam : CSingleton<HomeTeam>
{
	float m_AccPower = -1f;

	public float AccPower()
	{
		if (m_AccPower < 0) Set_m_AccPower();
		return m_AccPower;
	}

	public void Set_m_AccPower()
	{
		string[] kinds = { "K", "S", "A", "W", "D" };
		int[] rates = { 2, 5, 10, 20, 40 };
		int sum = 0;
		for (int i = 0; i < 5; i++)
		{
			List<Dictionary<string, int>> owned = GameDataManager.GetUserAccessoryDataByType(i + 1);
			foreach (Dictionary<string, int> d in owned)
				sum += rates[System.Math.Min(d["lv"], 5) - 1] * (GameDataManager.GetAccessorySet(d["set_no"]).Count >= 5 ? 2 : 1) + (int)(owned.Count * CSingleton<AccAbility>.Instance.Get_Ability(kinds[i], 38) * 100);
		}
		m_AccPower = sum / 100f;
	}

	// The level-up-all button: when the gold covers every open hero's price, each goes up one level.
	public void Btn_AllLvUp()
	{
		Hero[] team = Enemy.Instance.Team;
		double total = 0;
		foreach (Hero h in team) if (h.UpLockFlag) total += h.GoldCost();
		if (total <= 0 || total > PlayerData.Instance.Gold) return;
		SoundGM.Instance.CallSound_2();
		foreach (Hero h in team) if (h.UpLockFlag) h.UpgradPowerAuto();
	}
}
