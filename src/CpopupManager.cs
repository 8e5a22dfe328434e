using UnityEngine;

// Hands out message popups: each Call makes a new "Prefab/Common/Popup" under this object.
public class CpopupManager : CSingleton<CpopupManager>
{
	public CPopup Call()
	{
		return NGUITools.AddChild(gameObject, Resources.Load("Prefab/Common/Popup") as GameObject).GetComponent<CPopup>();
	}
}
