/*
 * Fills one collection cell from a row of string data. The row's type code picks the sprite atlas,
 * the scale and the base frame. Player or data-manager levels for that type then decide the level
 * text, the lock overlay, the star badge, the accessory set marker and the legend bonus label.
 * SetData reads entry idx and rewrites the widgets on each call, but an unknown pet worker code
 * leaves the level label as it was, and an unknown type code leaves both the label and the star as
 * they were. GetRelicLv maps a relic number to the matching PlayerData field for the relic branch.
 */
using UnityEngine;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;

public class CharacterCollectCellManager : MonoBehaviour 
{
	/// <summary>
	/// Item icon whose atlas, sprite name and scale all follow the row's type code.
	/// </summary>
	public UISprite m_ItemObj;
	public GameObject m_SetObj;
	public GameObject m_LockObj;
	public UILabel m_LabelObj;
	/// <summary>
	/// Frame shown for pets and pet skins, while m_AccBase is shown only for accessories.
	/// </summary>
	public GameObject m_PetBase;
	public GameObject m_AccBase;
	/// <summary>
	/// Badge shown only for relics whose number is not 1, 4 or 5.
	/// </summary>
	public UISprite m_Star;
	/// <summary>
	/// Shown only for legend relics that have a positive bonus level.
	/// </summary>
	public UILabel m_DiaLvLabel;

	/// <summary>
	/// The row must hold "type" and "path", plus "step" for every known type, "worker" for pets and
	/// "maxLv" for relics; a missing key makes the dictionary indexer throw KeyNotFoundException.
	/// </summary>
	public void SetData(List<Dictionary<string,string>> list , ObscuredInt idx)
	{
		#region 아틀라스 세팅
		Dictionary<string,string> dic = list[idx];
		string tyep = dic["type"];
		string atlasPath = dic["path"];

		// The type code is tested in three separate chains (atlas, scale, level), so a new type
		// must be added to each of them.
		if(CSingleton<StringManager>.Instance.Compare(tyep,"P"))//펫
		{
			m_ItemObj.atlas = Resources.Load("Atlas/Char1", typeof(UIAtlas)) as UIAtlas;
		}
		else if(CSingleton<StringManager>.Instance.Compare(tyep,"R"))//유물
		{
			m_ItemObj.atlas = Resources.Load("Atlas/Relic", typeof(UIAtlas)) as UIAtlas;
		}
		else if(CSingleton<StringManager>.Instance.Compare(tyep,"A"))//악세서리
		{
			m_ItemObj.atlas = Resources.Load("Atlas/Accessary", typeof(UIAtlas)) as UIAtlas;
		}
		else if(CSingleton<StringManager>.Instance.Compare(tyep,"AR"))//고대유물
		{
			m_ItemObj.atlas = Resources.Load("Atlas/AncientRelic", typeof(UIAtlas)) as UIAtlas;
		}
		else if(CSingleton<StringManager>.Instance.Compare(tyep,"LR"))//전설유물
		{
			m_ItemObj.atlas = Resources.Load("Atlas/LegendRelic", typeof(UIAtlas)) as UIAtlas;
		}
		else if(CSingleton<StringManager>.Instance.Compare(tyep,"PS"))//펫스킨
		{
			m_ItemObj.atlas = Resources.Load("Atlas/PetSkin", typeof(UIAtlas)) as UIAtlas;
		}
		m_ItemObj.spriteName = atlasPath;
		// This runs before localScale is assigned below, so the per-type scale is the value that
		// remains.
		m_ItemObj.MakePixelPerfect();
		#endregion
		#region 각 컬렉션 별 비율 조정
		// Starting from zero means an unrecognised type ends with a zero scale, which hides the
		// sprite.
		Vector3 scaleVal = Vector3.zero;
		if(CSingleton<StringManager>.Instance.Compare(tyep,"P"))//펫
		{
			scaleVal = new Vector3(0.6f,0.6f,0f);
			m_PetBase.SetActive(true);
			m_AccBase.SetActive(false);
		}
		else if(CSingleton<StringManager>.Instance.Compare(tyep,"R"))//유물
		{
			scaleVal = new Vector3(1f,1f,0f);
			
			m_PetBase.SetActive(false);
			m_AccBase.SetActive(false);
		}
		else if(CSingleton<StringManager>.Instance.Compare(tyep,"A"))//악세서리
		{
			scaleVal = new Vector3(1f,1f,0f);
			
			m_PetBase.SetActive(false);
			m_AccBase.SetActive(true);
		}
		else if(CSingleton<StringManager>.Instance.Compare(tyep,"AR"))//고대유물
		{
			scaleVal = new Vector3(0.8f,0.8f,0f);
			
			m_PetBase.SetActive(false);
			m_AccBase.SetActive(false);
		}
		else if(CSingleton<StringManager>.Instance.Compare(tyep,"LR"))//전설유물
		{
			scaleVal = new Vector3(0.8f,0.8f,0f);
			
			m_PetBase.SetActive(false);
			m_AccBase.SetActive(false);
		}
		else if(CSingleton<StringManager>.Instance.Compare(tyep,"PS"))//펫스킨
		{
			scaleVal = new Vector3(1f,1f,0f);
			
			m_PetBase.SetActive(true);
			m_AccBase.SetActive(false);
		}

		m_ItemObj.transform.localScale = scaleVal;
		#endregion
		#region Lv 및 잠금 세팅

		// Stays false unless a branch finds the item unowned, and decides the lock overlay once
		// all branches are done.
		bool lockFlag = false;
		if(CSingleton<StringManager>.Instance.Compare(tyep,"P"))//펫
		{

			// The worker code picks which PlayerData counter is compared with step; an unknown
			// code leaves lv at 0, the label unchanged and the cell unlocked.
			string worker = dic["worker"];
			int step = CSingleton<StringManager>.Instance.StringToInteger(dic["step"]);
			int lv = 0;

			if(CSingleton<StringManager>.Instance.Compare(worker,"K"))//keep
			{
				if(CSingleton<PlayerData>.Instance.KPet >= step)
				{
					lv = step;
				}
				else
				{
					lv = 0;
					lockFlag = true;
				}

				// Step 13 shows the player's actual counter instead of the step: with KPet at 15,
				// step 13 reads Lv.15, step 5 reads Lv.5, and step 16 is locked with a blank
				// label.
				if(step == 13 && CSingleton<PlayerData>.Instance.KPet >= step)
				{
					lv = CSingleton<PlayerData>.Instance.KPet;
				}

				// A level of 0 is blanked instead of being printed as Lv.0.
				m_LabelObj.text = "Lv." + lv.ToString();
				if(lv == 0)
					m_LabelObj.text = string.Empty;
			}
			else if(CSingleton<StringManager>.Instance.Compare(worker,"S"))//swim
			{
				if(CSingleton<PlayerData>.Instance.SPet >= step)
				{
					lv = step;
				}
				else
				{
					lv = 0;
					lockFlag = true;
				}

				if(step == 13 && CSingleton<PlayerData>.Instance.SPet >= step)
				{
					lv = CSingleton<PlayerData>.Instance.SPet;
				}

				m_LabelObj.text = "Lv." + lv.ToString();
				if(lv == 0)
					m_LabelObj.text = string.Empty;
			}
			else if(CSingleton<StringManager>.Instance.Compare(worker,"A"))//att
			{
				if(CSingleton<PlayerData>.Instance.APet >= step)
				{
					lv = step;
				}
				else
				{
					lv = 0;
					lockFlag = true;
				}

				if(step == 13 && CSingleton<PlayerData>.Instance.APet >= step)
				{
					lv = CSingleton<PlayerData>.Instance.APet;
				}

				m_LabelObj.text = "Lv." + lv.ToString();
				if(lv == 0)
					m_LabelObj.text = string.Empty;
			} 
			else if(CSingleton<StringManager>.Instance.Compare(worker,"W"))
			{
				if(CSingleton<PlayerData>.Instance.WPet >= step)
				{
					lv = step;
				}
				else
				{
					lv = 0;
					lockFlag = true;
				}

				if(step == 13 && CSingleton<PlayerData>.Instance.WPet >= step)
				{
					lv = CSingleton<PlayerData>.Instance.WPet;
				}

				m_LabelObj.text = "Lv." + lv.ToString();
				if(lv == 0)
					m_LabelObj.text = string.Empty;
			}
			else if(CSingleton<StringManager>.Instance.Compare(worker,"D"))
			{
				if(CSingleton<PlayerData>.Instance.DPet >= step)
				{
					lv = step;
				}
				else
				{
					lv = 0;
					lockFlag = true;
				}
				
				if(step == 13 && CSingleton<PlayerData>.Instance.DPet >= step)
				{
					lv = CSingleton<PlayerData>.Instance.DPet;
				}
				
				m_LabelObj.text = "Lv." + lv.ToString();
				if(lv == 0)
					m_LabelObj.text = string.Empty;
			}

			m_Star.gameObject.SetActive(false);
		}
		else if(CSingleton<StringManager>.Instance.Compare(tyep,"PS"))//펫 스킨
		{
			int step = CSingleton<StringManager>.Instance.StringToInteger(dic["step"]); //펫스킨의 경우 Step값이 nc_pet_shop.m_ID값이므로 별도 처리

			// The step indexes m_PetShopList directly, so it must lie inside that list; a count of
			// zero or less locks the skin.
			if(CSingleton<DataManager>.Instance.m_PetShopList[step] <= 0)
			{
				lockFlag = true;
			}
			else
			{
				lockFlag = false;
			}

			m_LabelObj.text = string.Empty;
			m_Star.gameObject.SetActive(false);
		}
		else if(CSingleton<StringManager>.Instance.Compare(tyep,"R"))//유물
		{
			int step = CSingleton<StringManager>.Instance.StringToInteger(dic["step"]);
			int maxLv = CSingleton<StringManager>.Instance.StringToInteger(dic["maxLv"]);
			// Relic numbers that GetRelicLv does not map give 0, which locks the cell below.
			int stepLv = GetRelicLv (step);

			// For example, stepLv 5 with maxLv 5 shows MAX and stepLv 3 shows LV.3; the check
			// below then blanks the text when stepLv is under 1.
			m_LabelObj.text = (stepLv >= maxLv) ? "MAX" : "LV." + stepLv;

			if(stepLv < 1)
			{
				lockFlag = true;
				m_LabelObj.text = string.Empty;
			}

			// Relics 1, 4 and 5 get no star; every other relic takes its badge sprite name from
			// its RelicInfo.
			if (step != 1 && step != 4 && step != 5) {
				RelicInfo info = CSingleton<RelicAbility>.Instance.Get_RelicInfo (step);	
				m_Star.gameObject.SetActive (true);
				m_Star.spriteName = info.ImgName;
				m_Star.MakePixelPerfect ();
			} else {
				m_Star.gameObject.SetActive (false);
			}
		}
		else if(CSingleton<StringManager>.Instance.Compare(tyep,"A"))//악세서리
		{
			string lv = dic["step"];
			int iLv = CSingleton<StringManager>.Instance.StringToInteger(lv);
			// For accessories the step is itself the level: 5 or more shows MAX, 3 shows LV.3, and
			// 0 or less locks the cell with a blank label.
			m_LabelObj.text = (iLv > 4) ? "MAX" : "LV." + iLv;

			if(iLv < 1)
			{
				lockFlag = true;
				m_LabelObj.text = string.Empty;
			}

			m_Star.gameObject.SetActive(false);
		}
		else if(CSingleton<StringManager>.Instance.Compare(tyep,"AR"))//고대유물
		{
			int step = CSingleton<StringManager>.Instance.StringToInteger(dic["step"]);
			// The step is 1-based here, so it must be between 1 and the list length; levels of 20
			// or more display as MAX.
			int lv = CSingleton<DataManager>.Instance.m_AncientLvList[step-1];

			m_LabelObj.text = (lv >= 20) ? "MAX" : "LV." + lv;
		
			if(CSingleton<DataManager>.Instance.m_AncientLvList[step-1] <= 0)
			{
				lockFlag = true;
				m_LabelObj.text = string.Empty;
			}

			m_Star.gameObject.SetActive(false);
		}
		else if(CSingleton<StringManager>.Instance.Compare(tyep,"LR"))//전설유물
		{
			int step = CSingleton<StringManager>.Instance.StringToInteger(dic["step"]);
			int lv = CSingleton<DataManager>.Instance.m_LegendLvList[step-1];
			
			// Legend relic levels display as MAX from 9999 up; a level of 0 or less locks the
			// cell.
			m_LabelObj.text = (lv >= 9999) ? "MAX" : "LV." + lv;
			
			if(CSingleton<DataManager>.Instance.m_LegendLvList[step-1] <= 0)
			{
				lockFlag = true;
				m_LabelObj.text = string.Empty;
			}
			
			m_Star.gameObject.SetActive(false);
		}

		if(lockFlag)
		{
			m_LockObj.SetActive(true);
		}
		else
		{
			m_LockObj.SetActive(false);
		}
		#endregion
		#region 악세서리 세트 완성 체크
		if(CSingleton<StringManager>.Instance.Compare(tyep,"A"))//악세서리만
		{
			// The set number is the part of the sprite name before the first underscore, so "3_2"
			// gives 3; the set marker shows once GetAccessorySet returns five or more entries.
			string[] pathParts = atlasPath.ToString().Split('_');
			int accStep = CSingleton<StringManager>.Instance.StringToInteger(pathParts[0]);
			
			List<int> accSet = GameDataManager.GetAccessorySet(accStep);
			m_SetObj.SetActive(accSet.Count >= 5);
		}
		else
		{
			m_SetObj.SetActive(false);
		}
		#endregion

		#region 전설유물 정수표시
		if(CSingleton<StringManager>.Instance.Compare(tyep,"LR"))//전설유물의 경우
		{
			int step = CSingleton<StringManager>.Instance.StringToInteger(dic["step"]);

			// Uses the same 1-based step as the legend level branch above; a positive value
			// appears as "+N".
			if(CSingleton<DataManager>.Instance.m_LegendDiaLvList[step-1] > 0)//초월정수 레벨이 있으면 표시
			{
				m_DiaLvLabel.gameObject.SetActive(true);
				m_DiaLvLabel.text = "+" + CSingleton<DataManager>.Instance.m_LegendDiaLvList[step-1];
			}
			else//초월정수가 없으면 라벨 비 활성화
			{
				m_DiaLvLabel.gameObject.SetActive(false);
			}
		}
		else//전설유물 아니면 라벨 비 활성화
		{
			m_DiaLvLabel.gameObject.SetActive(false);
		}
		#endregion
	}
	
	/// <summary>
	/// Maps relic numbers 1, 3, 4, 5, 7 and 9 through 26 to their PlayerData fields; any other
	/// number, such as 2, 6, 8 or 27, returns 0.
	/// </summary>
	int GetRelicLv(int no)
	{
		int lv = 0;

		if (no == 1) 
		{
			lv = CSingleton<PlayerData>.Instance.Relic1;
		}
		else if (no == 3) 
		{
			lv = CSingleton<PlayerData>.Instance.Relic3;
		}
		else if (no == 4) 
		{
			lv = CSingleton<PlayerData>.Instance.Relic4;
		}
		else if (no == 5) 
		{
			lv = CSingleton<PlayerData>.Instance.Relic5;
		}
		else if (no == 7) 
		{
			lv = CSingleton<PlayerData>.Instance.Relic7;
		}
		else if (no == 9) 
		{
			lv = CSingleton<PlayerData>.Instance.Relic9;
		}
		else if (no == 10) 
		{
			lv = CSingleton<PlayerData>.Instance.Relic10;
		}
		else if (no == 11) 
		{
			lv = CSingleton<PlayerData>.Instance.Relic11;
		}
		else if (no == 12) 
		{
			lv = CSingleton<PlayerData>.Instance.Relic12;
		}
		else if (no == 13) 
		{
			lv = CSingleton<PlayerData>.Instance.Relic13;
		}
		else if (no == 14) 
		{
			lv = CSingleton<PlayerData>.Instance.Relic14;
		}
		else if (no == 15) 
		{
			lv = CSingleton<PlayerData>.Instance.Relic15;
		}
		else if (no == 16) 
		{
			lv = CSingleton<PlayerData>.Instance.Relic16;
		}
		else if (no == 17) 
		{
			lv = CSingleton<PlayerData>.Instance.Relic17;
		}
		else if (no == 18) 
		{
			lv = CSingleton<PlayerData>.Instance.Relic18;
		}
		else if (no == 19) 
		{
			lv = CSingleton<PlayerData>.Instance.Relic19;
		}
		else if (no == 20) 
		{
			lv = CSingleton<PlayerData>.Instance.Relic20;
		}
		else if (no == 21) 
		{
			lv = CSingleton<PlayerData>.Instance.Relic21;
		}
		else if (no == 22) 
		{
			lv = CSingleton<PlayerData>.Instance.Relic22;
		}
		else if (no == 23) 
		{
			lv = CSingleton<PlayerData>.Instance.Relic23;
		}
		else if (no == 24) 
		{
			lv = CSingleton<PlayerData>.Instance.Relic24;
		}
		else if (no == 25) 
		{
			lv = CSingleton<PlayerData>.Instance.Relic25;
		}
		else if (no == 26) 
		{
			lv = CSingleton<PlayerData>.Instance.Relic26;
		}
		
		return lv;
	}
}
