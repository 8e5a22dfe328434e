/*
 * Drives the sword crafting screen for five classes keyed "K", "S", "A", "W" and "D". It reads
 * each class's sword level from PlayerData, refreshes the five SwordItem panels and opens a
 * crafting window for one class. Opening a window stores the class in ClassStr, clears any chosen
 * catalyst and computes the success rate into SuccessRate2 and two labels. A craft request goes
 * through the popup to MakeSword, which has TryMake spend gems and materials and roll against
 * SuccessRate2, then raises the level, uses up the catalyst and redraws everything. Follow-up
 * actions found during a craft are stored as callbacks and run once by Btn_SwordMakeWindowOff.
 */
using System;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.UI;

public class Sword : MonoBehaviour
{
	/// <summary>
	/// Lock overlays indexed 0–4 in the order K, S, A, W, D. setting and MakeSword turn one on when
	/// that class's sword equals m_SwordMaxLv, and nothing here turns them off.
	/// </summary>
	public GameObject[] m_SwordLock;

	[SerializeField]
	public GameObject SwordWindow;

	[SerializeField]
	private GameObject KSwordItem;

	[SerializeField]
	private GameObject SSwordItem;

	[SerializeField]
	private GameObject ASwordItem;

	[SerializeField]
	private GameObject WSwordItem;

	[SerializeField]
	private GameObject DSwordItem;

	[SerializeField]
	private GameObject KnightCharChange;

	[SerializeField]
	private GameObject ArcherCharChange;

	[SerializeField]
	private GameObject AssassinCharChange;

	[SerializeField]
	private GameObject WizardCharChange;

	[SerializeField]
	private GameObject DoctorCharChange;

	[SerializeField]
	private GameObject GetEffect;

	/// <summary>
	/// Shown by SwordMakeReady when any sword still below max level reports a positive m_Ready.
	/// </summary>
	public GameObject m_ReadyImg;

	/// <summary>
	/// m_Label_Rate shows the final success rate; m_Label_Rate2 shows only the catalyst bonus,
	/// without the class ability part that PrintRAte adds to the total.
	/// </summary>
	public UILabel m_Label_Rate;

	public UILabel m_Label_Rate2;

	/// <summary>
	/// Deferred actions set during a successful craft. Btn_SwordMakeWindowOff runs and then clears
	/// them, so each fires at most once per assignment.
	/// </summary>
	private Action m_TakeSword;

	private Action m_SetEffectCallabck;

	/// <summary>
	/// Catalyst choices. The Catal_* handlers keep at most one of the four true, and PrintRAte and
	/// MakeSword test them in the order Low, Middle, High, Super.
	/// </summary>
	private CodeStage.AntiCheat.ObscuredTypes.ObscuredBool FlagLow = false;

	private CodeStage.AntiCheat.ObscuredTypes.ObscuredBool FlagMiddle = false;

	private CodeStage.AntiCheat.ObscuredTypes.ObscuredBool FlagHigh = false;

	private CodeStage.AntiCheat.ObscuredTypes.ObscuredBool FlagSuper = false;

	/// <summary>
	/// Class key of the open crafting window. PrintRAte, the popup and MakeSword all read it, so it
	/// must be set before PrintRAte runs; before any window opens it matches none of the five keys.
	/// </summary>
	private CodeStage.AntiCheat.ObscuredTypes.ObscuredString ClassStr = string.Empty;

	/// <summary>
	/// Set in Awake, so if more than one Sword exists, Instance returns the last one to wake.
	/// </summary>
	private static Sword instance = null;

	private SwordItem m_KSwordItem;

	private SwordItem m_SSwordItem;

	private SwordItem m_ASwordItem;

	private SwordItem m_WSwordItem;

	private SwordItem m_DSwordItem;

	private SwordWindow m_SwordWindow;

	private GetEffect m_Effect;

	private CharChange m_KCharChange;

	private CharChange m_SCharChange;

	private CharChange m_ACharChange;

	private CharChange m_WCharChange;

	private CharChange m_DCharChange;

	[SerializeField]
	private GameObject m_AdPopup;

	[SerializeField]
	private UILabel m_AdLabel;

	/// <summary>
	/// Last clamped rate from PrintRAte, in percent (0–100). TryMake rolls against it and Btn_ASk
	/// shows it, so it must be recomputed after any change to class, level or catalyst.
	/// </summary>
	private CodeStage.AntiCheat.ObscuredTypes.ObscuredFloat SuccessRate2;

	[SerializeField]
	private GameObject[] Ring;

	public static Sword Instance => instance;

	private void Awake()
	{
		// The "S" change handler comes from AssassinCharChange and the "A" one from
		// ArcherCharChange, the same mapping ExecRelicInit uses for assassin and archer.
		instance = this;
		m_KSwordItem = KSwordItem.GetComponent<SwordItem>();
		m_SSwordItem = SSwordItem.GetComponent<SwordItem>();
		m_ASwordItem = ASwordItem.GetComponent<SwordItem>();
		m_WSwordItem = WSwordItem.GetComponent<SwordItem>();
		m_DSwordItem = DSwordItem.GetComponent<SwordItem>();
		m_SwordWindow = SwordWindow.GetComponent<SwordWindow>();
		m_Effect = GetEffect.GetComponent<GetEffect>();
		m_KCharChange = KnightCharChange.GetComponent<CharChange>();
		m_SCharChange = AssassinCharChange.GetComponent<CharChange>();
		m_ACharChange = ArcherCharChange.GetComponent<CharChange>();
		m_WCharChange = WizardCharChange.GetComponent<CharChange>();
		m_DCharChange = DoctorCharChange.GetComponent<CharChange>();
	}

	private void Start()
	{
		// The popup starts hidden; setting then draws the panels and locks from the saved levels.
		m_AdPopup.SetActive(false);
		setting();
	}

	public void setting()
	{
		KSwordItemInit();
		SSwordItemInit();
		ASwordItemInit();
		WSwordItemInit();
		DSwordItemInit();
		// The lock index order here must match the classes array in MakeSword.
		if (CSingleton<PlayerData>.Instance.KSwordLV == CSingleton<DataManager>.Instance.m_SwordMaxLv)
		{
			m_SwordLock[0].SetActive(true);
		}
		if (CSingleton<PlayerData>.Instance.SSwordLV == CSingleton<DataManager>.Instance.m_SwordMaxLv)
		{
			m_SwordLock[1].SetActive(true);
		}
		if (CSingleton<PlayerData>.Instance.ASwordLV == CSingleton<DataManager>.Instance.m_SwordMaxLv)
		{
			m_SwordLock[2].SetActive(true);
		}
		if (CSingleton<PlayerData>.Instance.WSwordLV == CSingleton<DataManager>.Instance.m_SwordMaxLv)
		{
			m_SwordLock[3].SetActive(true);
		}
		if (CSingleton<PlayerData>.Instance.DSwordLV == CSingleton<DataManager>.Instance.m_SwordMaxLv)
		{
			m_SwordLock[4].SetActive(true);
		}
	}

	/// <summary>
	/// Same panel refresh as setting, without touching the locks; MakeSword calls it after every
	/// attempt.
	/// </summary>
	private void AllInit()
	{
		KSwordItemInit();
		SSwordItemInit();
		ASwordItemInit();
		WSwordItemInit();
		DSwordItemInit();
	}

	public void KSwordItemInit()
	{
		// SetIngre runs before Setting with the same key and current level; the other four Init
		// methods follow this pattern.
		m_KSwordItem.SetIngre("K", CSingleton<PlayerData>.Instance.KSwordLV);
		m_KSwordItem.Setting("K", CSingleton<PlayerData>.Instance.KSwordLV);
	}

	public void SSwordItemInit()
	{
		m_SSwordItem.SetIngre("S", CSingleton<PlayerData>.Instance.SSwordLV);
		m_SSwordItem.Setting("S", CSingleton<PlayerData>.Instance.SSwordLV);
	}

	public void ASwordItemInit()
	{
		m_ASwordItem.SetIngre("A", CSingleton<PlayerData>.Instance.ASwordLV);
		m_ASwordItem.Setting("A", CSingleton<PlayerData>.Instance.ASwordLV);
	}

	public void WSwordItemInit()
	{
		m_WSwordItem.SetIngre("W", CSingleton<PlayerData>.Instance.WSwordLV);
		m_WSwordItem.Setting("W", CSingleton<PlayerData>.Instance.WSwordLV);
	}

	public void DSwordItemInit()
	{
		m_DSwordItem.SetIngre("D", CSingleton<PlayerData>.Instance.DSwordLV);
		m_DSwordItem.Setting("D", CSingleton<PlayerData>.Instance.DSwordLV);
	}

	public void SwordMakeReady()
	{
		// Sums m_Ready only from panels whose sword is below max, so a maxed sword never lights
		// the image. Example: K maxed with m_Ready 1 and W below max with m_Ready 0 give a total
		// of 0, so the image is hidden.
		CodeStage.AntiCheat.ObscuredTypes.ObscuredInt readyCount = 0;
		if (CSingleton<PlayerData>.Instance.KSwordLV < CSingleton<DataManager>.Instance.m_SwordMaxLv)
		{
			readyCount += m_KSwordItem.m_Ready;
		}
		if (CSingleton<PlayerData>.Instance.SSwordLV < CSingleton<DataManager>.Instance.m_SwordMaxLv)
		{
			readyCount += m_SSwordItem.m_Ready;
		}
		if (CSingleton<PlayerData>.Instance.ASwordLV < CSingleton<DataManager>.Instance.m_SwordMaxLv)
		{
			readyCount += m_ASwordItem.m_Ready;
		}
		if (CSingleton<PlayerData>.Instance.WSwordLV < CSingleton<DataManager>.Instance.m_SwordMaxLv)
		{
			readyCount += m_WSwordItem.m_Ready;
		}
		if (CSingleton<PlayerData>.Instance.DSwordLV < CSingleton<DataManager>.Instance.m_SwordMaxLv)
		{
			readyCount += m_DSwordItem.m_Ready;
		}
		m_ReadyImg.SetActive(((int)readyCount > 0) ? true : false);
	}

	private void PrintRAte()
	{
		// The base rate is read from the row for the class's level + 1. At max level the method
		// returns before touching any label or SuccessRate2, so they keep their earlier values. If
		// ClassStr matches no key, the base stays 0.
		CodeStage.AntiCheat.ObscuredTypes.ObscuredFloat rate = 0f;
		CodeStage.AntiCheat.ObscuredTypes.ObscuredInt bonus = 0;
		if (CSingleton<StringManager>.Instance.Compare(ClassStr, "K"))
		{
			if (CSingleton<PlayerData>.Instance.KSwordLV == CSingleton<DataManager>.Instance.m_SwordMaxLv)
			{
				return;
			}
			rate = CSingleton<SwordDataManager>.Instance.SwordIndex(CSingleton<PlayerData>.Instance.KSwordLV + 1, "rate");
			bonus = 0;
		}
		else if (CSingleton<StringManager>.Instance.Compare(ClassStr, "S"))
		{
			if (CSingleton<PlayerData>.Instance.SSwordLV == CSingleton<DataManager>.Instance.m_SwordMaxLv)
			{
				return;
			}
			rate = CSingleton<SwordDataManager>.Instance.SwordIndex(CSingleton<PlayerData>.Instance.SSwordLV + 1, "rate");
			bonus = 0;
		}
		else if (CSingleton<StringManager>.Instance.Compare(ClassStr, "A"))
		{
			if (CSingleton<PlayerData>.Instance.ASwordLV == CSingleton<DataManager>.Instance.m_SwordMaxLv)
			{
				return;
			}
			rate = CSingleton<SwordDataManager>.Instance.SwordIndex(CSingleton<PlayerData>.Instance.ASwordLV + 1, "rate");
			bonus = 0;
		}
		else if (CSingleton<StringManager>.Instance.Compare(ClassStr, "W"))
		{
			if (CSingleton<PlayerData>.Instance.WSwordLV == CSingleton<DataManager>.Instance.m_SwordMaxLv)
			{
				return;
			}
			rate = CSingleton<SwordDataManager>.Instance.SwordIndex(CSingleton<PlayerData>.Instance.WSwordLV + 1, "rate");
			bonus = 0;
		}
		else if (CSingleton<StringManager>.Instance.Compare(ClassStr, "D"))
		{
			if (CSingleton<PlayerData>.Instance.DSwordLV == CSingleton<DataManager>.Instance.m_SwordMaxLv)
			{
				return;
			}
			rate = CSingleton<SwordDataManager>.Instance.SwordIndex(CSingleton<PlayerData>.Instance.DSwordLV + 1, "rate");
			bonus = 0;
		}
		// Catalyst bonus: Low is 10, Middle 30 and High 50 points, each plus the rounded-up
		// ability 47 of class A, W or D in turn; Super is a flat 100. Example: Low with an A
		// ability of 0.25 gives 10 + 25 = 35.
		if ((bool)FlagLow)
		{
			bonus = 10;
			bonus += Mathf.CeilToInt(CSingleton<AccAbility>.Instance.Get_Ability("A", 47) * 100f);
		}
		else if ((bool)FlagMiddle)
		{
			bonus = 30;
			bonus += Mathf.CeilToInt(CSingleton<AccAbility>.Instance.Get_Ability("W", 47) * 100f);
		}
		else if ((bool)FlagHigh)
		{
			bonus = 50;
			bonus += Mathf.CeilToInt(CSingleton<AccAbility>.Instance.Get_Ability("D", 47) * 100f);
		}
		else if ((bool)FlagSuper)
		{
			bonus = 100;
		}
		rate += (int)bonus;
		// Adds the open class's ability 25 as a percent, then clamps at 100. Example: base 40,
		// Middle with no ability (30) and class ability 0.25 (25) give 95. With Super instead, 40
		// + 100 + 25 = 165, clamped to 100.
		rate += CSingleton<AccAbility>.Instance.Get_Ability(ClassStr, 25) * 100f;
		if ((float)rate > 100f)
		{
			rate = 100f;
		}
		// Stored before formatting, so Btn_ASk and TryMake use exactly the value on the label.
		SuccessRate2 = rate;
		m_Label_Rate.text = string.Format(CSingleton<StringManager>.Instance.GetString("str_accessary_enchant_success_ratef"), rate);
		m_Label_Rate2.text = string.Format(CSingleton<StringManager>.Instance.GetString("str_accessary_enchant_increase"), bonus);
	}

	public void OpenMakeWindowK()
	{
		// ClassStr is assigned first because Set_class computes the rate from it; Set_K then fills
		// the window for the same class.
		ClassStr = "K";
		Set_class();
		m_SwordWindow.Set_K();
	}

	public void OpenMakeWindowS()
	{
		ClassStr = "S";
		Set_class();
		m_SwordWindow.Set_S();
	}

	public void OpenMakeWindowA()
	{
		ClassStr = "A";
		Set_class();
		m_SwordWindow.Set_A();
	}

	public void OpenMakeWindowW()
	{
		ClassStr = "W";
		Set_class();
		m_SwordWindow.Set_W();
	}

	public void OpenMakeWindowD()
	{
		ClassStr = "D";
		Set_class();
		m_SwordWindow.Set_D();
	}

	private void Set_class()
	{
		SoundGM.Instance.CallSound_2();
		SwordWindow.SetActive(true);
		// PrintRAte runs here and again inside Catal_init. The second call, made after all flags
		// are cleared, is the value SuccessRate2 ends with.
		PrintRAte();
		Catal_init();
	}

	public void OpenMakeWindowOff()
	{
		SoundGM.Instance.CallSound_2();
		SwordWindow.SetActive(false);
	}

	public void Btn_ASk()
	{
		// The popup text uses SuccessRate2 as last computed, not a fresh calculation.
		m_AdPopup.SetActive(true);
		m_AdLabel.text = string.Format(CSingleton<StringManager>.Instance.GetString("str_accessary_enchant_popup_questionf"), SuccessRate2);
	}

	public void OnClickAdYesBtn()
	{
		// The plain confirm crafts without the +5 ad bonus.
		m_AdPopup.SetActive(false);
		MakeSword(ClassStr);
	}

	public void OnClickShowAdBtn()
	{
		// With watchedAd true, TryMake adds 5 points to the roll threshold. That bonus does not appear
		// in the labels.
		CSingleton<AdvertisementManager>.Instance.ExecuteAdvertisement(delegate(ObscuredBool args)
		{
			// A false result leaves the popup open and crafts nothing.
			if (!args) return;
			m_AdPopup.SetActive(false);
			MakeSword(ClassStr, true);
		});
	}

	public void OnClickAdNoBtn()
	{
		m_AdPopup.SetActive(false);
	}

	public void Btn_SwordMakeWindowOff()
	{
		// Runs the first-sword tip and the effect scheduled by SetCheck, each once, then clears
		// it, so a second close does nothing.
		if (m_TakeSword != null)
		{
			m_TakeSword();
			m_TakeSword = null;
		}
		if (m_SetEffectCallabck != null)
		{
			m_SetEffectCallabck();
			m_SetEffectCallabck = null;
		}
	}

	private void MakeSword(CodeStage.AntiCheat.ObscuredTypes.ObscuredString type, bool watchedAd = false)
	{
		// The order matches the m_SwordLock indices.
		CodeStage.AntiCheat.ObscuredTypes.ObscuredString[] classes = new CodeStage.AntiCheat.ObscuredTypes.ObscuredString[5] { "K", "S", "A", "W", "D" };
		// The level is read before TryMake. Each material slot index is
		// ExecReturnIdx(GetIngreNumber(lv, k) - 1) for k from 0 to 3, and each slot is passed by
		// ref so TryMake deducts straight from PlayerData.m_Material.
		CodeStage.AntiCheat.ObscuredTypes.ObscuredInt lv = SwordLv(type);
		CodeStage.AntiCheat.ObscuredTypes.ObscuredInt next = lv + 1;
		CodeStage.AntiCheat.ObscuredTypes.ObscuredInt result = TryMake(type, lv, ref CSingleton<PlayerData>.Instance.m_Material[CSingleton<DataManager>.Instance.ExecReturnIdx(CSingleton<SwordDataManager>.Instance.GetIngreNumber(lv, 0) - 1)], ref CSingleton<PlayerData>.Instance.m_Material[CSingleton<DataManager>.Instance.ExecReturnIdx(CSingleton<SwordDataManager>.Instance.GetIngreNumber(lv, 1) - 1)], ref CSingleton<PlayerData>.Instance.m_Material[CSingleton<DataManager>.Instance.ExecReturnIdx(CSingleton<SwordDataManager>.Instance.GetIngreNumber(lv, 2) - 1)], ref CSingleton<PlayerData>.Instance.m_Material[CSingleton<DataManager>.Instance.ExecReturnIdx(CSingleton<SwordDataManager>.Instance.GetIngreNumber(lv, 3) - 1)], watchedAd);
		// TryMake returns 0 when gems or materials are short and nothing was spent, 1 on success,
		// and 2 on a failed roll.
		if ((int)result == 1)
		{
			SoundGM.Instance.CallSound_3();
			// The level is written only after TryMake returns. Because of this, the SwordLv calls
			// TryMake makes for its saved keys still see the old level and match the slots it
			// deducted.
			SetSwordLv(type, next);
			// A first sword (level 0 to 1) schedules the take-sword tip for when the window
			// closes.
			if ((int)next == 1)
			{
				m_TakeSword = TipGm.Instance.CallTakeSword;
			}
			ExecRelicInit(type);
			m_Effect.Effect_Sword(type, next, true);
			// Reaching max closes the window and lights the lock whose index in classes matches
			// type.
			if (next == CSingleton<DataManager>.Instance.m_SwordMaxLv)
			{
				SwordWindow.SetActive(false);
				for (CodeStage.AntiCheat.ObscuredTypes.ObscuredInt i = 0; i < classes.Length; i++)
				{
					if (CSingleton<StringManager>.Instance.Compare(classes[i], type))
					{
						m_SwordLock[i].SetActive(true);
					}
				}
			}
			CheckFreeArmor(type);
			// SetCheck may schedule an effect once all five swords reach the new level.
			SetCheck(next);
		}
		else if ((int)result == 2)
		{
			m_Effect.Effect_Sword(type, next, false);
		}
		// A success and a failed roll both use up one of the selected catalyst; result 0 keeps it.
		if ((int)result > 0)
		{
			if ((bool)FlagLow)
			{
				CSingleton<PlayerData>.Instance.m_Catal[0]--;
			}
			if ((bool)FlagMiddle)
			{
				CSingleton<PlayerData>.Instance.m_Catal[1]--;
			}
			if ((bool)FlagHigh)
			{
				CSingleton<PlayerData>.Instance.m_Catal[2]--;
			}
			if ((bool)FlagSuper)
			{
				CSingleton<PlayerData>.Instance.m_Catal[3]--;
			}
		}
		// CallSound_3 plays on every attempt, including result 0, so a success plays it twice.
		SoundGM.Instance.CallSound_3();
		// Catal_init clears the catalyst selection after each attempt and recomputes the rate.
		// PrintRAte then refreshes the rate for the possibly new level, and AllInit and
		// ChangeCloset redraw the panels, the character's sword and the window.
		Catal_init();
		PrintRAte();
		AllInit();
		ChangeCloset(type);
	}

	private CodeStage.AntiCheat.ObscuredTypes.ObscuredInt SwordLv(CodeStage.AntiCheat.ObscuredTypes.ObscuredString type)
	{
		// An unknown key returns 0.
		CodeStage.AntiCheat.ObscuredTypes.ObscuredInt result = 0;
		switch ((string)type)
		{
		case "K":
			result = CSingleton<PlayerData>.Instance.KSwordLV;
			break;
		case "S":
			result = CSingleton<PlayerData>.Instance.SSwordLV;
			break;
		case "A":
			result = CSingleton<PlayerData>.Instance.ASwordLV;
			break;
		case "W":
			result = CSingleton<PlayerData>.Instance.WSwordLV;
			break;
		case "D":
			result = CSingleton<PlayerData>.Instance.DSwordLV;
			break;
		}
		return result;
	}

	private void SetSwordLv(CodeStage.AntiCheat.ObscuredTypes.ObscuredString type, CodeStage.AntiCheat.ObscuredTypes.ObscuredInt lv)
	{
		// An unknown key leaves every level unchanged.
		switch ((string)type)
		{
		case "K":
			CSingleton<PlayerData>.Instance.KSwordLV = lv;
			break;
		case "S":
			CSingleton<PlayerData>.Instance.SSwordLV = lv;
			break;
		case "A":
			CSingleton<PlayerData>.Instance.ASwordLV = lv;
			break;
		case "W":
			CSingleton<PlayerData>.Instance.WSwordLV = lv;
			break;
		case "D":
			CSingleton<PlayerData>.Instance.DSwordLV = lv;
			break;
		}
	}

	/// <summary>
	/// Runs only on success, after the new level is stored.
	/// </summary>
	private void ExecRelicInit(CodeStage.AntiCheat.ObscuredTypes.ObscuredString type)
	{
		switch ((string)type)
		{
		case "K":
			Enemy.Instance.knight.RelicInit();
			break;
		case "S":
			Enemy.Instance.assassin.RelicInit();
			break;
		case "A":
			Enemy.Instance.archer.RelicInit();
			break;
		case "W":
			Enemy.Instance.wizard.RelicInit();
			break;
		case "D":
			Enemy.Instance.doctor.RelicInit();
			break;
		}
	}

	/// <summary>
	/// Called on success after the lock update; an unknown key does nothing.
	/// </summary>
	private void CheckFreeArmor(CodeStage.AntiCheat.ObscuredTypes.ObscuredString type)
	{
		switch ((string)type)
		{
		case "K":
			FreeCheck.Instance.FreeKArmor();
			break;
		case "S":
			FreeCheck.Instance.FreeSArmor();
			break;
		case "A":
			FreeCheck.Instance.FreeAArmor();
			break;
		case "W":
			FreeCheck.Instance.FreeWArmor();
			break;
		case "D":
			FreeCheck.Instance.FreeDArmor();
			break;
		}
	}

	/// <summary>
	/// Called after every attempt, so the shown sword and window match the current level even when
	/// nothing changed.
	/// </summary>
	private void ChangeCloset(CodeStage.AntiCheat.ObscuredTypes.ObscuredString type)
	{
		switch ((string)type)
		{
		case "K":
			m_KCharChange.ReplaceSword(type, CSingleton<PlayerData>.Instance.KSwordLV, false);
			m_SwordWindow.Set_K();
			break;
		case "S":
			m_SCharChange.ReplaceSword(type, CSingleton<PlayerData>.Instance.SSwordLV, false);
			m_SwordWindow.Set_S();
			break;
		case "A":
			m_ACharChange.ReplaceSword(type, CSingleton<PlayerData>.Instance.ASwordLV, false);
			m_SwordWindow.Set_A();
			break;
		case "W":
			m_WCharChange.ReplaceSword(type, CSingleton<PlayerData>.Instance.WSwordLV, false);
			m_SwordWindow.Set_W();
			break;
		case "D":
			m_DCharChange.ReplaceSword(type, CSingleton<PlayerData>.Instance.DSwordLV, false);
			m_SwordWindow.Set_D();
			break;
		}
	}

	private CodeStage.AntiCheat.ObscuredTypes.ObscuredInt TryMake(CodeStage.AntiCheat.ObscuredTypes.ObscuredString type, CodeStage.AntiCheat.ObscuredTypes.ObscuredInt lv, ref CodeStage.AntiCheat.ObscuredTypes.ObscuredInt mat1, ref CodeStage.AntiCheat.ObscuredTypes.ObscuredInt mat2, ref CodeStage.AntiCheat.ObscuredTypes.ObscuredInt mat3, ref CodeStage.AntiCheat.ObscuredTypes.ObscuredInt mat4, bool watchedAd = false)
	{
		// The gem cost is cut by the class's ability 45 as a fraction, truncated: a cost of 100
		// with ability 0.2 becomes 100 − 20 = 80.
		CodeStage.AntiCheat.ObscuredTypes.ObscuredInt dia = CSingleton<SwordDataManager>.Instance.IngredientIndex(lv, "dia");
		dia -= (int)((float)(int)dia * CSingleton<AccAbility>.Instance.Get_Ability(type, 45));
		// Gems are checked before materials. A shortage opens the no-gems popup and returns 0 with
		// nothing spent.
		if ((int)CSingleton<PlayerData>.Instance.Dia < (int)dia)
		{
			Menu.Instance.Btn_Nodia_On();
			return 0;
		}
		CodeStage.AntiCheat.ObscuredTypes.ObscuredInt need1 = CSingleton<SwordDataManager>.Instance.GetIngreCount(type, lv, 0);
		CodeStage.AntiCheat.ObscuredTypes.ObscuredInt need2 = CSingleton<SwordDataManager>.Instance.GetIngreCount(type, lv, 1);
		CodeStage.AntiCheat.ObscuredTypes.ObscuredInt need3 = CSingleton<SwordDataManager>.Instance.GetIngreCount(type, lv, 2);
		CodeStage.AntiCheat.ObscuredTypes.ObscuredInt need4 = CSingleton<SwordDataManager>.Instance.GetIngreCount(type, lv, 3);
		// All four counts must be enough before any is deducted; if not, the method returns 0
		// without a popup.
		if ((int)mat1 >= (int)need1 && (int)mat2 >= (int)need2 && (int)mat3 >= (int)need3 && (int)mat4 >= (int)need4)
		{
			mat1 -= CSingleton<SwordDataManager>.Instance.GetIngreCount(type, lv, 0);
			mat2 -= CSingleton<SwordDataManager>.Instance.GetIngreCount(type, lv, 1);
			mat3 -= CSingleton<SwordDataManager>.Instance.GetIngreCount(type, lv, 2);
			mat4 -= CSingleton<SwordDataManager>.Instance.GetIngreCount(type, lv, 3);
			// Saves the four deducted counts under "Ingredient_" plus the slot index, rebuilding
			// the same indices MakeSword used.
			CodeStage.AntiCheat.ObscuredTypes.ObscuredString key = "Ingredient_" + CSingleton<DataManager>.Instance.ExecReturnIdx(CSingleton<SwordDataManager>.Instance.GetIngreNumber(SwordLv(type), 0) - 1);
			ObscuredPrefs.SetInt(key, CSingleton<PlayerData>.Instance.m_Material[CSingleton<DataManager>.Instance.ExecReturnIdx(CSingleton<SwordDataManager>.Instance.GetIngreNumber(SwordLv(type), 0) - 1)]);
			key = "Ingredient_" + CSingleton<DataManager>.Instance.ExecReturnIdx(CSingleton<SwordDataManager>.Instance.GetIngreNumber(SwordLv(type), 1) - 1);
			ObscuredPrefs.SetInt(key, CSingleton<PlayerData>.Instance.m_Material[CSingleton<DataManager>.Instance.ExecReturnIdx(CSingleton<SwordDataManager>.Instance.GetIngreNumber(SwordLv(type), 1) - 1)]);
			key = "Ingredient_" + CSingleton<DataManager>.Instance.ExecReturnIdx(CSingleton<SwordDataManager>.Instance.GetIngreNumber(SwordLv(type), 2) - 1);
			ObscuredPrefs.SetInt(key, CSingleton<PlayerData>.Instance.m_Material[CSingleton<DataManager>.Instance.ExecReturnIdx(CSingleton<SwordDataManager>.Instance.GetIngreNumber(SwordLv(type), 2) - 1)]);
			key = "Ingredient_" + CSingleton<DataManager>.Instance.ExecReturnIdx(CSingleton<SwordDataManager>.Instance.GetIngreNumber(SwordLv(type), 3) - 1);
			ObscuredPrefs.SetInt(key, CSingleton<PlayerData>.Instance.m_Material[CSingleton<DataManager>.Instance.ExecReturnIdx(CSingleton<SwordDataManager>.Instance.GetIngreNumber(SwordLv(type), 3) - 1)]);
			// Gems are deducted only after the materials. The mission update counts every paid
			// attempt, whatever the roll.
			CSingleton<PlayerData>.Instance.SetDia(-(int)dia);
			GameDataManager.UpdateMission(4, "S", null);
			CodeStage.AntiCheat.ObscuredTypes.ObscuredInt result = 0;
			// Range(0, 100) gives 0–99, and a roll below rate succeeds, so rate is the percent
			// chance. Rate 95 succeeds on 95 of the 100 rolls; with the ad's +5 it reaches 100 and
			// every roll succeeds. A rate of 0 always fails.
			CodeStage.AntiCheat.ObscuredTypes.ObscuredInt roll = UnityEngine.Random.Range(0, 100);
			CodeStage.AntiCheat.ObscuredTypes.ObscuredFloat rate = SuccessRate2;
			if (watchedAd)
			{
				rate += 5f;
			}
			result = (((float)roll >= (float)rate) ? 2 : 1);
			return result;
		}
		return 0;
	}

	public void Catal_Low()
	{
		// With none of this catalyst owned, the flag and ring are cleared and the method returns
		// without recomputing the rate. The other three Catal_ handlers follow the same pattern
		// for their own index.
		if (CSingleton<PlayerData>.Instance.m_Catal[0] <= 0)
		{
			FlagLow = false;
			Ring[0].SetActive(false);
			m_Label_Rate2.text = string.Empty;
			return;
		}
		// Pressing the selected catalyst again deselects it. PrintRAte then rewrites the blanked
		// label, unless it returns early at max level.
		if ((bool)FlagLow)
		{
			FlagLow = false;
			Ring[0].SetActive(false);
			m_Label_Rate2.text = string.Empty;
		}
		else
		{
			// Selecting one catalyst clears the other three, so only one bonus applies.
			FlagLow = true;
			FlagMiddle = false;
			FlagHigh = false;
			FlagSuper = false;
			Ring[0].SetActive(true);
			Ring[1].SetActive(false);
			Ring[2].SetActive(false);
			Ring[3].SetActive(false);
		}
		PrintRAte();
	}

	public void Catal_Middle()
	{
		if (CSingleton<PlayerData>.Instance.m_Catal[1] <= 0)
		{
			FlagMiddle = false;
			Ring[1].SetActive(false);
			m_Label_Rate2.text = string.Empty;
			return;
		}
		if ((bool)FlagMiddle)
		{
			FlagMiddle = false;
			Ring[1].SetActive(false);
			m_Label_Rate2.text = string.Empty;
		}
		else
		{
			FlagLow = false;
			FlagMiddle = true;
			FlagHigh = false;
			FlagSuper = false;
			Ring[0].SetActive(false);
			Ring[1].SetActive(true);
			Ring[2].SetActive(false);
			Ring[3].SetActive(false);
		}
		PrintRAte();
	}

	public void Catal_High()
	{
		if (CSingleton<PlayerData>.Instance.m_Catal[2] <= 0)
		{
			FlagHigh = false;
			Ring[2].SetActive(false);
			m_Label_Rate2.text = string.Empty;
			return;
		}
		if ((bool)FlagHigh)
		{
			FlagHigh = false;
			Ring[2].SetActive(false);
			m_Label_Rate2.text = string.Empty;
		}
		else
		{
			FlagLow = false;
			FlagMiddle = false;
			FlagHigh = true;
			FlagSuper = false;
			Ring[0].SetActive(false);
			Ring[1].SetActive(false);
			Ring[2].SetActive(true);
			Ring[3].SetActive(false);
		}
		PrintRAte();
	}

	public void Catal_Super()
	{
		if (CSingleton<PlayerData>.Instance.m_Catal[3] <= 0)
		{
			FlagSuper = false;
			Ring[3].SetActive(false);
			m_Label_Rate2.text = string.Empty;
			return;
		}
		if ((bool)FlagSuper)
		{
			FlagSuper = false;
			Ring[3].SetActive(false);
			m_Label_Rate2.text = string.Empty;
		}
		else
		{
			FlagLow = false;
			FlagMiddle = false;
			FlagHigh = false;
			FlagSuper = true;
			Ring[0].SetActive(false);
			Ring[1].SetActive(false);
			Ring[2].SetActive(false);
			Ring[3].SetActive(true);
		}
		PrintRAte();
	}

	private void Catal_init()
	{
		// Resets all catalyst state. Called when a window opens and after every craft attempt.
		FlagLow = false;
		FlagMiddle = false;
		FlagHigh = false;
		FlagSuper = false;
		Ring[0].SetActive(false);
		Ring[1].SetActive(false);
		Ring[2].SetActive(false);
		Ring[3].SetActive(false);
		PrintRAte();
	}

	public void OnChild_ingredient()
	{
		SoundGM.Instance.CallSound_1();
		// The ingredient tip shows only the first time; the pref stays true afterwards.
		if (!ObscuredPrefs.GetBool("ingretuto"))
		{
			TipGm.Instance.CallTakeIngredient();
			ObscuredPrefs.SetBool("ingretuto", true);
		}
	}

	public void OnChild_Sword()
	{
		SoundGM.Instance.CallSound_2();
	}

	private void SetCheck(CodeStage.AntiCheat.ObscuredTypes.ObscuredInt lv)
	{
		// Example: lv 3 with levels 3, 4, 3, 5, 3 schedules the effect, while any level below 3
		// does not. Btn_SwordMakeWindowOff runs the scheduled effect.
		if (CSingleton<PlayerData>.Instance.KSwordLV >= lv && CSingleton<PlayerData>.Instance.SSwordLV >= lv && CSingleton<PlayerData>.Instance.ASwordLV >= lv && CSingleton<PlayerData>.Instance.WSwordLV >= lv && CSingleton<PlayerData>.Instance.DSwordLV >= lv)
		{
			m_SetEffectCallabck = MemoryPool.Instance.CallSetEffect;
		}
	}
}
