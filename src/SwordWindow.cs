// The crafting window of one class (opened by Sword.OpenMakeWindow*): the weapon worn now, the next one with its materials, the gem price and the catalysts held.
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

public class SwordWindow : MonoBehaviour
{
	public UISprite m_NowImg;
	public UILabel m_NowName;
	public SwordItem m_Next;
	public UILabel m_Dia;
	public UILabel[] m_CatalCnt = new UILabel[4];

	public void Set_K() { Set("K", CSingleton<PlayerData>.Instance.KSwordLV); }
	public void Set_S() { Set("S", CSingleton<PlayerData>.Instance.SSwordLV); }
	public void Set_A() { Set("A", CSingleton<PlayerData>.Instance.ASwordLV); }
	public void Set_W() { Set("W", CSingleton<PlayerData>.Instance.WSwordLV); }
	public void Set_D() { Set("D", CSingleton<PlayerData>.Instance.DSwordLV); }

	void Set(string job, ObscuredInt lv)
	{
		m_NowImg.spriteName = CSingleton<SwordDataManager>.Instance.Get_SpriteName(job, lv);
		m_NowName.text = CSingleton<StringManager>.Instance.GetString(CSingleton<SwordDataManager>.Instance.GetSwordName(job, lv));
		m_Next.Setting(job, lv);
		m_Next.SetIngre(job, lv);
		// The price Sword.TryMake charges: the table's gems less the class's ability 45 share.
		int dia = CSingleton<SwordDataManager>.Instance.IngredientIndex(lv, "dia");
		m_Dia.text = CSingleton<StringManager>.Instance.AddComma(dia - (int)(dia * CSingleton<AccAbility>.Instance.Get_Ability(job, 45)));
		for (int i = 0; i < m_CatalCnt.Length; i++)
			m_CatalCnt[i].text = CSingleton<PlayerData>.Instance.m_Catal[i].ToString();
	}
}
