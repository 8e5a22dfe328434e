using System;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

// One of the five heroes (Enemy.knight/assassin/archer/wizard/doctor). Its level is PlayerData.KPower..DPower;
// it hurts the monster every frame, falls once the monster's blows pass its health and buys its next level with gold.
public class Hero : MonoBehaviour
{
	public ObscuredString m_Job = "K";
	public ObscuredBool UpLockFlag = false;
	public bool m_Attack = false;
	public UILabel m_LvLabel;
	public UILabel m_CostLabel;
	public GameObject m_CostLock;

	static readonly string[] JOBS = { "K", "S", "A", "W", "D" };
	static readonly float[] BASE_DMG = { 10f, 12f, 9f, 8f, 6f };
	static readonly double[] BASE_COST = { 10, 40, 120, 300, 800 };
	static readonly int[] OPEN_STAGE = { 0, 5, 15, 30, 50 };
	static readonly int[] PASSIVE_LV = { 10, 30, 60, 100, 150 };

	ObscuredFloat m_RelicRate = 0f;
	float m_SkillTimer = 0f;
	double m_Hurt = 0;
	ABCPrint abcprint = new ABCPrint();

	int Idx { get { return Array.IndexOf(JOBS, m_Job.ToString()); } }

	// k: 0 level, 1 weapon level, 2 armor level
	public int Stat(int k)
	{
		PlayerData p = PlayerData.Instance;
		switch (Idx * 3 + k)
		{
			case 0: return p.KPower; case 1: return p.KSwordLV; case 2: return p.KWeaponLV;
			case 3: return p.SPower; case 4: return p.SSwordLV; case 5: return p.SWeaponLV;
			case 6: return p.APower; case 7: return p.ASwordLV; case 8: return p.AWeaponLV;
			case 9: return p.WPower; case 10: return p.WSwordLV; case 11: return p.WWeaponLV;
			default: return k == 0 ? p.DPower : k == 1 ? p.DSwordLV : p.DWeaponLV;
		}
	}

	public int Lv
	{
		get { return Stat(0); }
		set
		{
			PlayerData p = PlayerData.Instance;
			switch (Idx) { case 0: p.KPower = value; break; case 1: p.SPower = value; break; case 2: p.APower = value; break; case 3: p.WPower = value; break; default: p.DPower = value; break; }
		}
	}

	public void CustomStart()
	{
		DataSetting();
		RelicInit();
	}

	// Reads the level; a hero opens (level 1) once the best stage reaches its stage.
	public void DataSetting()
	{
		if (Lv <= 0 && (int)PlayerData.Instance.BestStage >= OPEN_STAGE[Idx])
		{
			Lv = 1;
			m_Attack = true;
			if (IdleGameManager.Instance != null) IdleGameManager.Instance.CallCharLock(m_Job);
		}
		UpLockFlag = Lv > 0;
		PrintCost(true);
	}

	public void RelicInit()
	{
		m_RelicRate = ReturnValue4();
		PrintCost(true);
	}

	// Relic 24 lowers every hero's price by 1 % a level (at most half).
	public double GoldCost()
	{
		double cost = Math.Floor(BASE_COST[Idx] * Math.Pow(1.08, Math.Max(0, Lv - 1)));
		return Math.Floor(cost * (1 - Math.Min(0.5, 0.01 * (int)PlayerData.Instance.Relic24)));
	}

	public double CostReturn() { return GoldCost(); }

	public void UpgradPowerAuto()
	{
		double cost = GoldCost();
		if (!UpLockFlag || PlayerData.Instance.Gold < cost) return;
		PlayerData.Instance.Gold -= cost;
		Lv = Lv + 1;
		PrintCost(true);
		IdleGameManager.Instance.Label_Gold_Print();
	}

	// Cost label and its gold lock; with lv also the level label.
	public void PrintCost(bool lv)
	{
		if (lv) m_LvLabel.text = "LV." + Lv;
		double cost = GoldCost();
		m_CostLabel.text = abcprint.Calcul(cost);
		m_CostLock.SetActive(PlayerData.Instance.Gold < cost);
	}

	public double Damage()
	{
		if (Lv <= 0) return 0;
		return BASE_DMG[Idx] * Lv * (1 + 0.5 * Stat(1)) * (1 + 0.2 * Stat(2)) * (1 + m_RelicRate) * Item.Instance.PowerRate();
	}

	// Damage dealt in dt seconds; with the auto-skill buff the skill hits every 10 s.
	public double Hit(float dt)
	{
		if (!m_Attack || Lv <= 0) return 0;
		double d = Damage() * dt;
		if ((bool)Item.Instance.m_AutoSkillFlag && (m_SkillTimer += dt) >= 10f)
		{
			m_SkillTimer = 0;
			d += SkillDmg();
			if (UIPoolManager.Instance != null) UIPoolManager.Instance.ReuseObject(3, Vector3.zero, abcprint.Calcul(SkillDmg()));
		}
		return d;
	}

	// Health: 3000 a level, raised by the armor as the damage is.
	public double Health() { return 3000 * Lv * (1 + 0.2 * Stat(2)); }

	// The monster's blow: the hurt face and the number taken (pool 4); the blow that passes its health fells
	// the hero (fallen face, pool 5) and it stops attacking.
	public void Struck(double dmg)
	{
		m_Hurt += dmg;
		if (m_Hurt >= Health()) m_Attack = false;
		IdleGameManager igm = IdleGameManager.Instance;
		new[] { igm.KnightCharChange, igm.AssassinCharChange, igm.ArcherCharChange, igm.WizardCharChange, igm.DoctorCharChange }[Idx].GetComponent<CharChange>().P_Hitface(!m_Attack);
		if (UIPoolManager.Instance != null) UIPoolManager.Instance.ReuseObject(m_Attack ? 4 : 5, Vector3.zero, abcprint.Calcul(dmg));
	}

	public double SkillDmg() { return Damage() * 10; }
	public double SkillAB2() { return Damage() * 3; }
	public float StunRate() { return Mathf.Min(50f, 5f + Lv / 20f); }

	// The team's relic power: 10 % a level of relic 1, raised by the accessories.
	public float ReturnValue4() { return (int)PlayerData.Instance.Relic1 * 0.1f * (1 + HomeTeam.Instance.AccPower()); }

	public void Set_m_AccPower()
	{
		HomeTeam.Instance.Set_m_AccPower();
		RelicInit();
	}

	int PassiveLV(int i) { return Lv >= PASSIVE_LV[i] ? 1 + (Lv - PASSIVE_LV[i]) / 50 : 0; }
	public int KPassiveLV(int i) { return PassiveLV(i); }
	public int SPassiveLV(int i) { return PassiveLV(i); }
	public int APassiveLV(int i) { return PassiveLV(i); }
	public int WPassiveLV(int i) { return PassiveLV(i); }
	public int DPassiveLV(int i) { return PassiveLV(i); }

	public void Revival(bool attack)
	{
		PlayerData p = PlayerData.Instance;
		switch (Idx) { case 0: p.KDieflag = false; break; case 1: p.SDieflag = false; break; case 2: p.ADieflag = false; break; case 3: p.WDieflag = false; break; default: p.DDieflag = false; break; }
		m_Attack = attack && Lv > 0;
		m_Hurt = 0;
	}

	// Ends every attack and skill in progress (kind: the attack's shots, 0 melee, 1 heal, 2 magic).
	public void ALLOFF(int kind)
	{
		m_Attack = false;
		m_SkillTimer = 0;
	}
}
