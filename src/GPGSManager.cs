using System;
using CodeStage.AntiCheat.ObscuredTypes;

// Google Play Games: keeps the player's save in the cloud.
public class GPGSManager : CSingleton<GPGSManager>
{
	// Saves DBManager's cloud string and reports whether it was stored.
	public void SaveToCloud(Action<ObscuredBool> callback)
	{
		GooglePlayGames.CloudSave.Save(CSingleton<DBManager>.Instance.SetCloudString(), (ok) =>
		{
			if (callback != null)
				callback(ok);
		});
	}
}
