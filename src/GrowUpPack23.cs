using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

// Which grow-up pack is on offer: m_2or3 1..4 for packs 1..4 (the next once the one before is all claimed, 1024), 5 when all are.
public class GrowUpPack23 : CSingleton<GrowUpPack23>
{
	public ObscuredInt m_2or3 = 1;
	public GameObject m_Window;

	void Start()
	{
		Check_State();
	}

	public void Check_State()
	{
		PlayerData p = PlayerData.Instance;
		int[] packs = { p.GrowUpPack, p.GrowUpPack2, p.GrowUpPack3, p.GrowUpPack4 };
		int tier = 1;
		while (tier <= 4 && packs[tier - 1] == 1024) tier++;
		m_2or3 = tier;
	}

	public void Btn_GrowUpWindow()
	{
		Check_State();
		m_Window.SetActive(true);
	}
}
