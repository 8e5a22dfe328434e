using System;
using System.Collections;
using UnityEngine;

// The idle-king dungeon's switch: Save_data keeps the main field's stage, ChangeState(1) enters the dungeon, ChangeState(0) leaves it.
public class BangchiGM : CSingleton<BangchiGM>
{
	public void Save_data(Action done)
	{
		DataManager.Instance.BangchiStage = PlayerData.Instance.Stage;
		Menu.Instance.DataSave();
		if (done != null) done();
	}

	public IEnumerator ChangeState(int idx)
	{
		DataManager.Instance.m_BangchiKingOpen = idx == 1;
		yield return new WaitForSeconds(1f);
		IdleGameManager.Instance.AllBtnLock(false);
	}
}
