// A weapon-crafting cell of one class: the weapon made next, the four materials it takes and how many the player holds.
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

public class SwordItem : MonoBehaviour
{
	public UISprite m_SwordImg;
	public UILabel m_Name;
	public UILabel m_Lv;
	public UISprite[] m_IngreImg = new UISprite[4];
	public UILabel[] m_IngreCnt = new UILabel[4];

	// 1 when every material for the next weapon is held, else 0 (Sword.SwordMakeReady adds them up).
	public ObscuredInt m_Ready = 0;

	// The next weapon (the last one at the top level); weapon index = weapon level, shown from 1 as the armors are.
	public void Setting(string job, ObscuredInt lv)
	{
		int next = lv < CSingleton<DataManager>.Instance.m_SwordMaxLv ? lv + 1 : (int)lv;
		m_SwordImg.spriteName = CSingleton<SwordDataManager>.Instance.Get_SpriteName(job, next);
		m_Name.text = CSingleton<StringManager>.Instance.GetString(CSingleton<SwordDataManager>.Instance.GetSwordName(job, next));
		m_Lv.text = CSingleton<StringManager>.Instance.Concat("LV.", (next + 1).ToString());
	}

	// "held/needed" per material, as Sword.TryMake counts them for level lv; slots needing none are hidden.
	public void SetIngre(string job, ObscuredInt lv)
	{
		m_Ready = 1;
		for (int i = 0; i < 4; i++)
		{
			int no = CSingleton<SwordDataManager>.Instance.GetIngreNumber(lv, i) - 1;
			int have = CSingleton<PlayerData>.Instance.m_Material[CSingleton<DataManager>.Instance.ExecReturnIdx(no)];
			int need = CSingleton<SwordDataManager>.Instance.GetIngreCount(job, lv, i);
			m_IngreImg[i].gameObject.SetActive(need > 0);
			m_IngreImg[i].spriteName = GameDataManager.GetMaterialsBySysNo()[no].IMAGE;
			m_IngreCnt[i].text = CSingleton<StringManager>.Instance.Concat(have.ToString(), "/", need.ToString());
			if (have < need)
				m_Ready = 0;
		}
		Sword.Instance.SwordMakeReady();
	}
}
