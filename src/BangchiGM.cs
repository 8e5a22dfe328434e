using System;
using System.Collections;
using UnityEngine;

// The idle-king dungeon: Save_data keeps the main field's stage (BangchiStage) and marks the day's run used, ChangeState(1) switches the field to the
// dungeon's own best stage (BangchiMaxStage) for a run of RunSeconds, after which ChangeState(0) brings the main stage back.
public class BangchiGM : CSingleton<BangchiGM>
{
	const float RunSeconds = 60f;

	public void Save_data(Action done)
	{
		DataManager.Instance.BangchiStage = PlayerData.Instance.Stage;
		DataManager.Instance.BangchiEnded = 1;
		Menu.Instance.DataSave();
		if (done != null) done();
	}

	// Runs on this object, so that closing the dungeon menu doesn't stop the run.
	public IEnumerator ChangeState(int idx)
	{
		yield return StartCoroutine(Switch(idx));
	}

	IEnumerator Switch(int idx)
	{
		Enemy e = Enemy.Instance;
		DataManager dm = DataManager.Instance;
		PlayerData pd = PlayerData.Instance;
		while (!e.EnemyLive) yield return null;
		if (idx == 1) pd.Stage = dm.BangchiMaxStage;
		else
		{
			if (pd.Stage > dm.BangchiMaxStage) dm.BangchiMaxStage = pd.Stage;
			pd.Stage = dm.BangchiStage;
		}
		dm.m_BangchiKingOpen = idx == 1;
		if (DungeonManager.Instance != null && DungeonManager.Instance.m_ActiveObj) DungeonManager.Instance.ResetListView();

		// The field's switch, as TournamentManager.ChangeState does it.
		e.EnemyLive = false;
		e.AllAttackStop();
		e.Stop_Coroutine();
		e.TeamWalk(false);
		Menu.Instance.DataSave();
		BGMove.Instance.MoveStop();
		MemoryPool.Instance.WhiteOn();
		yield return new WaitForSeconds(2.5f);
		IdleGameManager.Instance.AllBtnLock(false);
		BGMove.Instance.BGChange();
		IdleGameManager.Instance.Label_StagePrint();
		e.EnemyDelete();
		Hero[] team = e.Team;
		for (int i = 0; i < team.Length; i++)
		{
			team[i].Revival(false);
			team[i].ALLOFF(i == 3 ? 2 : i == 4 ? 1 : 0);    // the wizard's shots are magic, the doctor's heal
			team[i].DataSetting();
		}
		e.EDataSetting();
		e.Monsterselect(1.7f);
		yield return new WaitForSeconds(1.5f);
		e.AllAttackStart();

		if (idx == 1)
		{
			yield return new WaitForSeconds(RunSeconds);
			StartCoroutine(Switch(0));
		}
	}
}
