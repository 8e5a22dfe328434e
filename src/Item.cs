using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

// Timed buffs (items, roulette, ads, packs): each runs for its seconds of real time; the same buff again adds time.
public class Item : CSingleton<Item>
{
	// 0 auto skill, 1 auto level-up, 2 power x2, 3 gold x2, 4 ingredient x2, 5 game speed, 6..8 pack 2..4 (power x2..x4)
	public float[] m_Time = new float[9];
	public ObscuredBool m_AutoSkillFlag = false;
	public ObscuredBool m_AutoLvUpFlag = false;

	void Add(int idx, float seconds)
	{
		m_Time[idx] += seconds;
		Refresh();
	}

	public void Item_AutoSkill(ObscuredFloat s) { Add(0, s); }
	public void Item_AutoLvUp(ObscuredFloat s) { Add(1, s); }
	public void Itemx2_power(ObscuredFloat s) { Add(2, s); }
	public void Itemx2_gold(ObscuredFloat s) { Add(3, s); }
	public void Itemx2_ingredient(ObscuredFloat s) { Add(4, s); }
	public void Pack2(ObscuredFloat s) { Add(6, s); }
	public void Pack3(ObscuredFloat s) { Add(7, s); }
	public void Pack4(ObscuredFloat s) { Add(8, s); }

	// Doubles the game speed while it lasts (reset: start the time anew).
	public void PlusGameSpeed(ObscuredFloat s, bool reset)
	{
		if (reset) m_Time[5] = 0;
		Add(5, s);
	}

	public float PowerRate()
	{
		return m_Time[8] > 0 ? 4 : m_Time[7] > 0 ? 3 : m_Time[6] > 0 || m_Time[2] > 0 ? 2 : 1;
	}

	public float GoldRate() { return m_Time[3] > 0 ? 2 : 1; }
	public int IngredientRate() { return m_Time[4] > 0 ? 2 : 1; }

	void Refresh()
	{
		m_AutoSkillFlag = m_Time[0] > 0;
		m_AutoLvUpFlag = m_Time[1] > 0;
		float speed = m_Time[5] > 0 ? 2f : 1f;
		if (Enemy.Instance.RunTimeScale != speed)
		{
			Enemy.Instance.RunTimeScale = speed;
			if (Time.timeScale > 0) Time.timeScale = speed;
		}
	}

	void Update()
	{
		for (int i = 0; i < m_Time.Length; i++)
			if (m_Time[i] > 0) m_Time[i] = Mathf.Max(0, m_Time[i] - Time.unscaledDeltaTime);
		Refresh();
	}
}
