using UnityEngine;

// One row of the random relics bought with keys (Relic.CallPurchaseRelic): the relic at m_Index of the bought order (PlayerData.RelicArry,
// entries 0..19 = relics 3, 7, 9..26), its level and next cost (keys, or gems at an evolution); the button upgrades it. Hidden until bought.
public class RelicRow : MonoBehaviour
{
	public int m_Index;
	public GameObject m_Body;
	public UILabel m_LvLabel;
	public UILabel m_CostLabel;
	public GameObject m_KeyIcon;
	public GameObject m_GemIcon;
	public UIButton m_Btn;

	int Entry { get { return System.Convert.ToInt32(PlayerData.Instance.RelicArry.ToString().Split(',')[m_Index]); } }
	int No { get { return Entry == 0 ? 3 : Entry == 1 ? 7 : Entry + 7; } }

	void Update() { Refresh(); }

	void Refresh()
	{
		RelicInfo info = RelicAbility.Instance.Get_RelicInfo(No);
		int gems = RelicAbility.Instance.CostEvolution(No);
		m_Body.SetActive(info.PrintLv > 0);
		m_LvLabel.text = "LV." + info.PrintLv;
		m_CostLabel.text = info.MaxFlag ? "MAX" : StringManager.Instance.AddComma(gems > 0 ? gems : (int)RelicAbility.Instance.CostRelic(No));
		m_KeyIcon.SetActive(!info.MaxFlag && gems == 0);
		m_GemIcon.SetActive(gems > 0);
		m_Btn.enabled = !info.MaxFlag;
	}

	public void OnClickUpgrade()
	{
		Relic r = Relic.Instance;
		System.Action<System.Action>[] upgrade = { r.Relic3, r.Relic7, r.Relic9, r.Relic10, r.Relic11, r.Relic12, r.Relic13, r.Relic14, r.Relic15, r.Relic16,
			r.Relic17, r.Relic18, r.Relic19, r.Relic20, r.Relic21, r.Relic22, r.Relic23, r.Relic24, r.Relic25, r.Relic26 };
		upgrade[Entry](Refresh);
	}
}
