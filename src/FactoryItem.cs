/*
 * On start, sets a label to the localized name of one sword. The sword is chosen by the
 * inspector's Class letter and Num; a letter outside the five cases leaves the label unchanged.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class FactoryItem : MonoBehaviour {

	// EDITOR============
	[SerializeField]
	private UILabel Label_Name;
	[SerializeField]
	private ObscuredString Class = string.Empty;
	[SerializeField]
	private ObscuredInt Num = 0;
	//===================

	void Start()
	{
		switch (Class)
		{
		case "K":
		{
			// Num counts from one while the lookup counts from zero, so Num 3 asks for index 2.
			Label_Name.text = StringManager.Instance.GetString(SwordDataManager.Instance.GetSwordName("K", Num - 1));
		}
		break;
		case "S":
		{
			Label_Name.text = StringManager.Instance.GetString(SwordDataManager.Instance.GetSwordName("S", Num - 1));
		}
		break;
		case "A":
		{
			Label_Name.text = StringManager.Instance.GetString(SwordDataManager.Instance.GetSwordName("A", Num - 1));
		}
		break;
		case "W":
		{
			Label_Name.text = StringManager.Instance.GetString(SwordDataManager.Instance.GetSwordName("W", Num - 1));
		}
		break;
		case "D":
		{
			Label_Name.text = StringManager.Instance.GetString(SwordDataManager.Instance.GetSwordName("D", Num - 1));
		}
		break;
		}
	}
}
