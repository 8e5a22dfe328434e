/*
 * Drives a panel that, while shown, builds up elapsed time, kill count, gold, diamonds and keys in
 * PlayerData and shows them on its labels. OnEnable sets BangChiState, refreshes each label by
 * adding zero, and starts C_loop, which runs once per frame until OnDisable stops it. Other code
 * adds gains through the Plus methods, and Btn_x zeroes the totals and hides the panel.
 */
using System.Collections;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class BangChi : MonoBehaviour
{
	[SerializeField] private UILabel	Label_time;
	[SerializeField] private UILabel	Label_KillCnt;
	[SerializeField] private UILabel	Label_GetGold;
	[SerializeField] private UILabel	Label_Dia;
	[SerializeField] private UILabel	Label_Key;

	private CodeStage.AntiCheat.ObscuredTypes.ObscuredInt[] m_TimeSplit;
	private ItemTimer	m_Timer = new ItemTimer();
	/// <summary>
	/// Counts unscaled seconds toward the next 10-second tick; as a field it survives the coroutine
	/// being stopped and restarted, unlike temp_second in C_loop.
	/// </summary>
	private ObscuredFloat		m_TempTime = 0f;
	/// <summary>
	/// Only y is changed later: C_loop puts the panel at local (0, 155, 0) on every frame.
	/// </summary>
	private Vector3		m_Vec3_pos = new Vector3(0, -3000, 0);

	private ABCPrint abcprint;

	void Awake()
	{
		abcprint = new ABCPrint();
	}

	void OnEnable()
	{
		CSingleton<PlayerData>.Instance.BangChiState = true;
		PlusKillCnt(0);
		Label_GetGold.text = abcprint.Calcul(CSingleton<PlayerData>.Instance.BangChiGold);
		PlusDia(0);
		PlusKey(0);
		StartCoroutine("C_loop");
	}

	void OnDisable()
	{
		// The coroutine was started by name, and Unity stops a coroutine started this way only by
		// name, so the string has to match C_loop.
		StopCoroutine("C_loop");
	}

	// Coroutine
	IEnumerator C_loop()
	{
		ObscuredInt		temp_second = 0;
		while (true)
		{
			// Unscaled time keeps this clock running even when Time.timeScale is 0.
			CSingleton<PlayerData>.Instance.BangChiTime2 += Time.unscaledDeltaTime;
			m_TimeSplit = m_Timer.itemtimer(CSingleton<PlayerData>.Instance.BangChiTime2);
			// Element 2 of the array is shown first, then 0, then 1, each padded to two digits.
			Label_time.text = string.Format("{0:D2}:{1:D2}:{2:D2}", m_TimeSplit[2], m_TimeSplit[0], m_TimeSplit[1]);

			m_TempTime += Time.unscaledDeltaTime;
			if (m_TempTime >= 10)
			{
				// Set to 0 rather than reduced by 10, so any time above 10 seconds is dropped at
				// each tick.
				m_TempTime = 0;

				CSingleton<PlayerData>.Instance.BTsave += 10;

				CSingleton<PlayerData>.Instance.TotalWaitTime += 10;

				Label_time.text = string.Format("{0:D2}:{1:D2}:{2:D2}", m_TimeSplit[2], m_TimeSplit[0], m_TimeSplit[1]);

				// Carries 10-second ticks into m_NeglectTimeMinute: six ticks add one minute, 60
				// minutes roll over into an hour, and 24 hours into a day.
				temp_second += 10;
				if (temp_second >= 60)
				{
					temp_second = 0;
					CSingleton<DataManager>.Instance.m_NeglectTimeMinute++;
					if (CSingleton<DataManager>.Instance.m_NeglectTimeMinute >= 60)
					{
						CSingleton<DataManager>.Instance.m_NeglectTimeMinute = 0;
						CSingleton<DataManager>.Instance.m_NeglectTimeHour++;
						if (CSingleton<DataManager>.Instance.m_NeglectTimeHour >= 24)
						{
							CSingleton<DataManager>.Instance.m_NeglectTimeHour = 0;
							CSingleton<DataManager>.Instance.m_NeglectTimeDay++;
						}
					}
				}
			}

			// Once BTsave reaches 1800, this call is made on every frame. Its callback zeroes
			// BTsave and reports mission 9 only when BTsave is at least 3600.
			if (CSingleton<PlayerData>.Instance.BTsave >= 1800){
				GameDataManager.UpdateMission(7, "D", ()=>{
					if(CSingleton<PlayerData>.Instance.BTsave >= 3600){
						CSingleton<PlayerData>.Instance.BTsave = 0;
						GameDataManager.UpdateMission(9, "W", null);
					}
				});
			}

			m_Vec3_pos.y = 155f;
			this.gameObject.transform.localPosition = m_Vec3_pos;

			yield return null;
		}
	}

	public void PlusKillCnt(ObscuredInt _value)
	{
		// A gain that arrives while the panel is inactive is not added to PlayerData.
		if (this.gameObject.activeSelf)
		{
			CSingleton<PlayerData>.Instance.BangChiKillCnt += _value;
			if (CSingleton<PlayerData>.Instance.BangChiKillCnt == 0)
			{
				Label_KillCnt.text = string.Format(CSingleton<StringManager>.Instance.GetString("str_bangchi_monster"), "0");
			}
			else
			{
				Label_KillCnt.text = string.Format(CSingleton<StringManager>.Instance.GetString("str_bangchi_monster"), CSingleton<StringManager>.Instance.AddComma((int)CSingleton<PlayerData>.Instance.BangChiKillCnt));
			}
		}
	}

	public void PlusGold(ObscuredDouble _gold)
	{
		if (this.gameObject.activeSelf)
		{
			CSingleton<PlayerData>.Instance.BangChiGold += _gold;
			Label_GetGold.text = abcprint.Calcul(CSingleton<PlayerData>.Instance.BangChiGold);
		}
	}

	public void PlusDia(ObscuredInt _value)
	{
		if (this.gameObject.activeSelf)
		{
			CSingleton<PlayerData>.Instance.BangChiDia += _value;
			if (CSingleton<PlayerData>.Instance.BangChiDia == 0)
			{
				Label_Dia.text = "0";
			}
			else
			{
				Label_Dia.text = CSingleton<StringManager>.Instance.AddComma((int)CSingleton<PlayerData>.Instance.BangChiDia);
			}
		}
	}

	public void PlusKey(ObscuredDouble _value)
	{
		if (this.gameObject.activeSelf)
		{
			CSingleton<PlayerData>.Instance.BangChiKey += _value;
			Label_Key.text = abcprint.Calcul(CSingleton<PlayerData>.Instance.BangChiKey);
		}
	}
	public void Btn_x()
	{
		CSingleton<PlayerData>.Instance.BangChiTime = 0;
		CSingleton<PlayerData>.Instance.BangChiTime2 = 0;
		CSingleton<PlayerData>.Instance.BangChiKillCnt = 0;
		CSingleton<PlayerData>.Instance.BangChiGold = 0;
		CSingleton<PlayerData>.Instance.BangChiDia = 0;
		CSingleton<PlayerData>.Instance.BangChiHonor = 0;
		CSingleton<PlayerData>.Instance.BangChiKey = 0;

		CSingleton<PlayerData>.Instance.BangChiState = false;

		// Deactivating fires OnDisable, which stops C_loop.
		this.gameObject.SetActive(false);
	}
}
