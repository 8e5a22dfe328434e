using System.Collections;
using UnityEngine;

// First-time tips: a bubble with one line of help that hides itself after a few seconds.
public class TipGm : CSingleton<TipGm>
{
	public GameObject m_Tip;
	public UILabel m_TipLabel;

	void Awake()
	{
		m_Tip.SetActive(false);
	}

	void Show(string key)
	{
		m_TipLabel.text = StringManager.Instance.GetString(key);
		m_Tip.SetActive(true);
		StopAllCoroutines();
		StartCoroutine(C_Hide());
	}

	IEnumerator C_Hide()
	{
		yield return new WaitForSecondsRealtime(4f);
		m_Tip.SetActive(false);
	}

	public void CallTakeArmor() { Show("str_tip_armor"); }
	public void CallTakeSword() { Show("str_tip_sword"); }
	public void CallTakeAcc() { Show("str_tip_acc"); }
	public void CallTakeIngredient() { Show("str_tip_ingredient"); }

	public IEnumerator C_firstAppear()
	{
		yield return new WaitForSecondsRealtime(1f);
		Show("str_tip_first");
	}

	// Weapons made so far (the heroes' weapon levels together).
	public int SwordCount()
	{
		int cnt = 0;
		foreach (Hero h in Enemy.Instance.Team) cnt += h.Stat(1);
		return cnt;
	}
}
