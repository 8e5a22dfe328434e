/*
 * Turns main-screen effects on and off. The weapon glows follow each hero's Stat(1), while the set
 * effect and the white flash stay on for a fixed real-time span in C_Flash.
 */
using System.Collections;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

// Main-screen effects and new-marks: weapon glow per hero, set effect, white flash, "new" icons.
public class MemoryPool : CSingleton<MemoryPool>
{
	public GameObject[] m_WeaponEffect = new GameObject[5];
	public GameObject m_SetEffect;
	public GameObject m_White;
	public GameObject m_NewIconWeapon;
	public GameObject m_NewIconGrowUP;

	void Awake()
	{
		m_SetEffect.SetActive(false);
		m_White.SetActive(false);
	}

	public void CallWeaponEffect()
	{
		foreach (string job in new string[] { "K", "S", "A", "W", "D" }) CallWeaponEffect(job);
	}

	// The hero's weapon glows once it has a weapon.
	public void CallWeaponEffect(ObscuredString job)
	{
		int i = IdleGameManager.Instance.Get_JobIdx(job);
		// Glows only when Stat(1), which Hero reads from that job's SwordLV, is above 0.
		m_WeaponEffect[i].SetActive(Enemy.Instance.Team[i].Stat(1) > 0);
	}

	public void CallSetEffect() { StartCoroutine(C_Flash(m_SetEffect, 1.5f)); }
	public void WhiteOn() { StartCoroutine(C_Flash(m_White, 0.5f)); }
	public void NewIconWeapon(bool on) { m_NewIconWeapon.SetActive(on); }
	public void NewIconGrowUP(bool on) { m_NewIconGrowUP.SetActive(on); }

	IEnumerator C_Flash(GameObject obj, float seconds)
	{
		obj.SetActive(true);
		// Real time, so the game speed does not shorten the 1.5 or 0.5 seconds.
		yield return new WaitForSecondsRealtime(seconds);
		obj.SetActive(false);
	}
}
