using System;
using System.Collections;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

// The fight: the monster of PlayerData.Stage is worn down by the five heroes; when it falls its gold is won
// (bosses every 10th stage also give keys), the stage goes on and the next monster comes. The monster strikes
// back; when the whole team has fallen the stage steps back one.
public class Enemy : CSingleton<Enemy>
{
	public Hero knight;
	public Hero assassin;
	public Hero archer;
	public Hero wizard;
	public Hero doctor;
	public GameObject Weapon;
	public GameObject m_MonsterParent;
	public UISlider m_HealthBar;
	public bool m_MoveFlag = false;
	public ObscuredBool EnemyLive = false;
	public float RunTimeScale = 1f;

	ObscuredDouble m_Hp = 0;
	ObscuredDouble m_MaxHp = 1;
	bool m_Attack = false;
	float m_Round = 0f;
	double m_Dealt = 0;
	ABCPrint abcprint = new ABCPrint();

	public Hero[] Team { get { return new Hero[] { knight, assassin, archer, wizard, doctor }; } }

	void Awake()
	{
		string[] jobs = { "K", "S", "A", "W", "D" };
		for (int i = 0; i < 5; i++) Team[i].m_Job = jobs[i];
	}

	int Stage { get { return Math.Max(1, (int)PlayerData.Instance.Stage); } }
	double Boss { get { return Stage % 10 == 0 ? 5 : 1; } }

	public void CustomStart()
	{
		Monsterselect(0);
		AllAttackStart();
	}

	// The monster of the current stage at full health.
	public void EDataSetting()
	{
		m_MaxHp = Math.Round(10 * Math.Pow(1.15, Stage - 1) * Boss);
		m_Hp = m_MaxHp;
		m_HealthBar.value = 1f;
	}

	// Gold the current stage's monster gives.
	public double InitGold()
	{
		return Math.Round(3 * Math.Pow(1.13, Stage - 1) * Boss);
	}

	// The team walks for delay seconds, then the next monster stands.
	public void Monsterselect(float delay)
	{
		StartCoroutine(C_Select(delay));
	}

	IEnumerator C_Select(float delay)
	{
		m_MonsterParent.SetActive(false);
		if (delay > 0)
		{
			TeamWalk(true);
			yield return new WaitForSeconds(delay);
			TeamWalk(false);
		}
		EDataSetting();
		foreach (Hero h in Team) h.Revival(m_Attack);
		m_MonsterParent.SetActive(true);
		EnemyLive = true;
		IdleGameManager.Instance.Label_StagePrint();
	}

	void Update()
	{
		if (!m_Attack || !EnemyLive) return;
		double dmg = 0;
		foreach (Hero h in Team) dmg += h.Hit(Time.deltaTime);
		m_Hp -= dmg;
		m_Dealt += dmg;
		m_HealthBar.value = (float)Math.Max(0, m_Hp / m_MaxHp);
		if (m_Hp <= 0) Kill();
		else if ((m_Round += Time.deltaTime) >= 1f) Strike();
	}

	// Each second of the fight the team's damage floats up and the monster strikes the front hero still standing.
	void Strike()
	{
		if (UIPoolManager.Instance != null) UIPoolManager.Instance.ReuseObject(2, Vector3.zero, abcprint.Calcul(m_Dealt));
		m_Round = 0;
		m_Dealt = 0;
		Hero front = Array.Find(Team, h => h.m_Attack);
		if (front != null) front.Struck(Math.Pow(1.15, Stage - 1));
		if (!Array.Exists(Team, h => h.m_Attack)) AllDie();
	}

	// The whole team has fallen: counted, a stage back; the team stands again with the next monster.
	void AllDie()
	{
		EnemyLive = false;
		PlayerData.Instance.TotalAllDie += 1;
		PlayerData.Instance.Stage = Math.Max(1, Stage - 1);
		Monsterselect(1f);
	}

	void Kill()
	{
		EnemyLive = false;
		PlayerData pd = PlayerData.Instance;
		IdleGameManager igm = IdleGameManager.Instance;
		int stage = Stage;
		double gold = InitGold() * Item.Instance.GoldRate();
		pd.Gold += gold;
		BangChi bangchi = (BangChi)FindObjectOfType(typeof(BangChi));
		if (stage % 10 == 0)
		{
			double key = new RelicKeyCalculate().BossKillKey(stage);
			pd.Key += key;
			pd.KillBossMonster += 1;
			igm.Label_Key_Print();
			if (bangchi != null) bangchi.PlusKey(key);
			if (CameraShake.Instance != null) CameraShake.Instance.StartC_Shake();
		}
		else pd.KillNormalMonster += 1;
		pd.Stage = stage + 1;
		if (pd.Stage > pd.BestStage && !DataManager.Instance.m_BangchiKingOpen) pd.BestStage = pd.Stage;   // the idle-king run climbs its own best
		// The first time the best stage reaches 60 / 200, its 24-hour daily pack starts.
		if (pd.BestStage == 60 && pd.Stage == 60 && pd.GetStage60 == 0) ServerBrigde.Instance.GetStage60_DailyPack();
		if (pd.BestStage == 200 && pd.Stage == 200 && pd.GetStage200 == 0) ServerBrigde.Instance.GetStage200_DailyPack();
		if (pd.BestStage >= 1000) pd.SpecialState |= 16;

		if (UIPoolManager.Instance != null) UIPoolManager.Instance.ReuseObject(1, Vector3.zero, abcprint.Calcul(gold));
		if (bangchi != null) { bangchi.PlusKillCnt(1); bangchi.PlusGold(gold); }
		Drop();
		foreach (Hero h in Team) h.DataSetting();
		igm.Label_Gold_Print();
		igm.TeamSkillManager();
		Monsterselect(1f);
	}

	// Coins fly; one monster in ten drops a material (1..9), two with the ingredient buff.
	void Drop()
	{
		if (PoolManager.Instance == null) return;
		Vector3 pos = new Vector3(1.7f, 1.8f, 0);
		PoolManager.Instance.ReuseObject(2, pos);
		if (UnityEngine.Random.Range(0, 10) != 0) return;
		int idx = UnityEngine.Random.Range(1, 10);
		PlayerData.Instance.m_Material[idx] += Item.Instance.IngredientRate();
		GameObject drop = PoolManager.Instance.ReuseObject(1, pos);
		if (drop != null && drop.GetComponent<DropedItem>() != null) drop.GetComponent<DropedItem>().SetItem(idx);
	}

	public void HealthBarOn(bool on)
	{
		m_HealthBar.gameObject.SetActive(on);
		if (on) m_MonsterParent.SetActive(true);
	}

	public void AllAttackStart()
	{
		m_Attack = true;
		foreach (Hero h in Team) h.m_Attack = h.Lv > 0;
	}

	public void AllAttackStop()
	{
		m_Attack = false;
		TeamAttackStop();
	}

	public void TeamAttackStop()
	{
		foreach (Hero h in Team) h.m_Attack = false;
	}

	public void Stop_Coroutine()
	{
		StopAllCoroutines();
	}

	public void TeamWalk(bool walk)
	{
		m_MoveFlag = walk;
		IdleGameManager.Instance.SetPetAnimations(walk);
	}

	public void EnemyDelete()
	{
		EnemyLive = false;
		m_MonsterParent.SetActive(false);
	}
}
