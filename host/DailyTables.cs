// The daily part of MainScene: the "while you were away" popup (LoginManager), the idle overlay's close button and the block popup.
using System;
using UnityEngine;

public static class DailyTables
{
	// Call after MainTables.Register: adds to its MainScene builder.
	public static void Register()
	{
		Action main = Engine.Scenes["MainScene"];
		// The wrapper runs the earlier builder first, so IdleGameManager and its BangChi object
		// already exist when Scene runs.
		Engine.Scenes["MainScene"] = () => { main(); Scene(); };
		Engine.Prefabs["Prefab/Login/LoginReward"] = go =>
		{
			var m = go.AddComponent<LoginManager>();
			UILabel l;
			Tables.Button(go, "LoginOkBtn", m.OnClickOkButton, out l);
			Tables.Button(go, "LoginAdBtn", m.OnClickShowAdButton, out l);
			GameObject auto = Tables.Button(go, "LoginAutoBtn", m.OnClickActiveButton, out l);
			// The AutoOn and AutoOff sprites under the auto button become the objects LoginManager
			// switches for the on and off states.
			Tables.Set(m, "m_ActiveOnObj", Tables.Kid<UISprite>(auto, "AutoOn").gameObject);
			Tables.Set(m, "m_ActiveOffObj", Tables.Kid<UISprite>(auto, "AutoOff").gameObject);
		};
	}

	static void Scene()
	{
		var igm = UnityEngine.Object.FindObjectOfType<IdleGameManager>();
		UILabel l;
		// BangChi is a non-public instance field of IdleGameManager, so it is read by reflection;
		// MainTables' builder stores the hidden BangChi object there before this runs.
		GameObject bangchi = (GameObject)typeof(IdleGameManager).GetField("BangChi", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(igm);
		Tables.Button(bangchi, "NoBangChiBtn", igm.Btn_NoBangChi, out l);
		// The block popup is a new object under the UI root; it starts hidden and IdleGameManager
		// reaches it through m_BlockPopup.
		var block = new GameObject("BlockPopup").AddComponent<BlockPopup>();
		block.transform.SetParent(igm.uiroot.transform, false);
		Tables.Button(block.gameObject, "CenterBtn", block.OnClickCenterBtn, out l);
		Tables.Button(block.gameObject, "ExitBtn", block.OnClickExitBtn, out l);
		block.gameObject.SetActive(false);
		Tables.Set(igm, "m_BlockPopup", block.gameObject);
	}
}
