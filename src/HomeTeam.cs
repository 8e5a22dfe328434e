using System.Collections.Generic;
using UnityEngine;

// The home team's shared bonus from accessories: each owned accessory adds its kind's ability 38 (K..D for kinds 1..5).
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
		m_AccPower = 0;
		for (int i = 0; i < 5; i++)
			m_AccPower += GameDataManager.GetUserAccessoryDataByType(i + 1).Count * CSingleton<AccAbility>.Instance.Get_Ability(kinds[i], 38);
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
