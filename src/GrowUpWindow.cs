/*
 * Shows a growth-package reward window whose tier comes from GrowUpPack23.Instance.m_2or3. Awake
 * builds the reward rows once from a prefab. Each OnEnable then picks one tier, fills the title,
 * header totals, buff icon and comment, and writes that tier's table entries into every row. The
 * tables hold preformatted display strings, so changing a reward means editing text; nothing is
 * computed from it.
 */
using UnityEngine;
using System.Collections.Generic;

public class GrowUpWindow : MonoBehaviour 
{
	public GameObject m_grid;
	public UILabel Label_title_name;
	public UILabel m_TotalHonor;
	public UILabel m_TotalDia;
	public UILabel m_TotalPowder;
	public UILabel m_TotalTime;
	public UILabel m_Label_stage;
	public UISprite m_BuffItemImage;
	public UILabel m_LabelComment;
	/// <summary>
	/// Two markers that are shown for the basic tier and hidden for tiers 2 to 5.
	/// </summary>
	public GameObject [] m_Free;
	/// <summary>
	/// Reloaded on each OnEnable and shared by the header icon and every row icon.
	/// </summary>
	UIAtlas m_Atlas;

	/// <summary>
	/// Each tier's stage, honor, dia and powder tables have ten entries aligned by row index; the
	/// unsuffixed set is the basic tier, and suffixes 2, 3 and 4 match m_2or3 values 2, 3, and 4 or
	/// 5.
	/// </summary>
	string [] m_Stage = {"100","200","300","400","500","600","700","800","900","1,000"};
	string [] m_Honor = {"80","100","200","250","300","350","400","450","500","550"};
	string [] m_Dia = {"100","200","500","1,000","2,000","3,000","4,000","5,000","6,000","7,000"};
	string [] m_Powder = {"100","500","1,000","2,000","3,000","4,000","5,000","6,000","7,000","8,000"};

	string [] m_Stage2 = {"1,100","1,200","1,300","1,400","1,500","1,600","1,700","1,800","1,900","2,000"};
	string [] m_Honor2 = {"500","550","600","650","700","750","800","850","900","950"};
	string [] m_Dia2 = {"2,000","3,000","4,000","5,000","6,000","7,000","8,000","9,000","10,000","11,000"};
	string [] m_Powder2 = {"5,000","6,000","7,000","8,000","9,000","10,000","11,000","12,000","13,000","14,000"};

	string [] m_Stage3 = {"2,100","2,200","2,300","2,400","2,500","2,600","2,700","2,800","2,900","3,000"};
	string [] m_Honor3 = {"900","950","1,000","1,050","1,100","1,150","1,200","1,250","1,300","1,350"};
	string [] m_Dia3 = {"6,000","7,000","8,000","9,000","10,000","11,000","12,000","13,000","14,000","15,000"};
	string [] m_Powder3 = {"9,000","10,000","11,000","12,000","13,000","14,000","15,000","16,000","17,000","18,000"};

	string [] m_Stage4 = {"3,100","3,200","3,300","3,400","3,500","3,600","3,700","3,800","3,900","4,000"};
	string [] m_Honor4 = {"1,100","1,200","1,400","1,500","1,600","1,700","1,800","1,900","2,000","2,100"};
	string [] m_Dia4 = {"10,000","11,000","12,000","13,000","14,000","15,000","16,000","17,000","18,000","19,000"};
	string [] m_Powder4 = {"15,000","16,000","17,000","18,000","19,000","20,000","21,000","22,000","23,000","24,000"};

	/// <summary>
	/// Header totals and title keys, indexed 0 to 3 in the same tier order.
	/// </summary>
	string [] m_Total_honor = {"3,000","7,250","11,250","16,300"};
	string [] m_Total_dia = {"28,500","65,000","105,000","145,000"};
	string [] m_Total_powder = {"36,000","95,000","135,000","195,000"};
	string [] m_Title_name = {"str_growup_row","str_growup_middle","str_growup_high","str_growup_best"};

	List<GrowupPan> m_GrowList = new List<GrowupPan>();
	// Use this for initialization
	void Awake () 
	{
		// The loaded prefab is switched off and then on before each copy, so every clone starts
		// active; the row count follows m_Stage.Length, which the ten-pass loop in OnEnable relies
		// on.
		GameObject panPrefab = Resources.Load("Prefab/GrowUp/growuppan") as GameObject;
		panPrefab.SetActive(false);
		for(int i=0; i<m_Stage.Length; i++)
		{
			panPrefab.SetActive(true);
			GameObject panObj = NGUITools.AddChild(m_grid,panPrefab);
			GrowupPan pan = panObj.GetComponent<GrowupPan>();
			m_GrowList.Add(pan);
		}
	}

	void OnEnable () 
	{
		// Values above 1 switch to the other atlas, so only values of 1 or less use UIAtlas.
		m_Atlas = Resources.Load("Atlas/UIAtlas", typeof(UIAtlas)) as UIAtlas;

		if( (int)GrowUpPack23.Instance.m_2or3 > 1)
		{
			m_Atlas = Resources.Load("Atlas/P", typeof(UIAtlas)) as UIAtlas;
		}
		// For example, m_2or3 of 3 uses index 2 and shows totals 11,250, 105,000 and 135,000 with
		// 5 hours; 0, 1 or any value outside 2 to 5 falls to the basic tier with 4 hours.
		if((int)GrowUpPack23.Instance.m_2or3 == 2)
		{
			m_Free[0].SetActive(false);
			m_Free[1].SetActive(false);
			Label_title_name.text = CSingleton<StringManager>.Instance.GetString(m_Title_name[1]);
			m_TotalHonor.text = m_Total_honor[1];
			m_TotalDia.text = m_Total_dia[1];
			m_TotalPowder.text =m_Total_powder[1];
			m_TotalTime.text = "5"+CSingleton<StringManager>.Instance.GetString("str_hour");
			m_BuffItemImage.atlas = m_Atlas;
			m_BuffItemImage.spriteName = "buff_elementary"; 
		}
		else if((int)GrowUpPack23.Instance.m_2or3 == 3)
		{
			m_Free[0].SetActive(false);
			m_Free[1].SetActive(false);
			Label_title_name.text = CSingleton<StringManager>.Instance.GetString(m_Title_name[2]);
			m_TotalHonor.text = m_Total_honor[2];
			m_TotalDia.text = m_Total_dia[2];
			m_TotalPowder.text =m_Total_powder[2];
			m_TotalTime.text = "5"+CSingleton<StringManager>.Instance.GetString("str_hour");
			m_BuffItemImage.atlas = m_Atlas;
			m_BuffItemImage.spriteName = "buff_intermediate"; 
		}

		else if((int)GrowUpPack23.Instance.m_2or3 == 4 || (int)GrowUpPack23.Instance.m_2or3 == 5)
		{
			m_Free[0].SetActive(false);
			m_Free[1].SetActive(false);
			Label_title_name.text = CSingleton<StringManager>.Instance.GetString(m_Title_name[3]);
			m_TotalHonor.text = m_Total_honor[3];
			m_TotalDia.text = m_Total_dia[3];
			m_TotalPowder.text =m_Total_powder[3];
			m_TotalTime.text = "5"+CSingleton<StringManager>.Instance.GetString("str_hour");
			m_BuffItemImage.atlas = m_Atlas;
			m_BuffItemImage.spriteName = "buff_advanced"; 
		}
		else
		{
			m_Free[0].SetActive(true);
			m_Free[1].SetActive(true);
			Label_title_name.text = CSingleton<StringManager>.Instance.GetString(m_Title_name[0]);
			m_TotalHonor.text = m_Total_honor[0];
			m_TotalDia.text = m_Total_dia[0];
			m_TotalPowder.text =m_Total_powder[0];
			m_TotalTime.text = "4"+CSingleton<StringManager>.Instance.GetString("str_hour");

			m_BuffItemImage.atlas = m_Atlas;
			m_BuffItemImage.spriteName = "icon25"; 
		}

		m_LabelComment.text =CSingleton<StringManager>.Instance.GetString("str_growup_package_comment"); 


		// Tiers 4 and 5 replace the standard comment with the second one.
		if((int)GrowUpPack23.Instance.m_2or3 > 3)
			m_LabelComment.text =CSingleton<StringManager>.Instance.GetString("str_growup_package_comment2"); 

		// The tier test is repeated for each row; the count of 10 must match the rows made in
		// Awake and each table's length, or the indexing throws.
		for(int i=0; i<10; i++)
		{
			if((int)GrowUpPack23.Instance.m_2or3 == 2)
			{
				m_GrowList[i].m_Label_honor.text =m_Honor2[i]; 
				m_GrowList[i].m_Label_dia.text = m_Dia2[i];
				m_GrowList[i].m_Label_powder.text = m_Powder2[i];
				// The bracketed hex prefix is NGUI colour markup that tints the stage number.
				m_GrowList[i].m_Label_stage.text = "[FBD9AC]"+m_Stage2[i];
				m_GrowList[i].m_Label_buff.text = "30"+CSingleton<StringManager>.Instance.GetString("str_minute");
				m_GrowList[i].m_BuffImage.atlas = m_Atlas;
				m_GrowList[i].m_BuffImage.spriteName = "buff_elementary"; 
			}
			else if((int)GrowUpPack23.Instance.m_2or3 == 3)
			{
				m_GrowList[i].m_Label_honor.text =m_Honor3[i]; 
				m_GrowList[i].m_Label_dia.text = m_Dia3[i];
				m_GrowList[i].m_Label_powder.text = m_Powder3[i];
				m_GrowList[i].m_Label_stage.text = "[FBD9AC]"+m_Stage3[i];
				m_GrowList[i].m_Label_buff.text = "30"+CSingleton<StringManager>.Instance.GetString("str_minute");
				m_GrowList[i].m_BuffImage.atlas = m_Atlas;
				m_GrowList[i].m_BuffImage.spriteName = "buff_intermediate"; 
			}
			else if((int)GrowUpPack23.Instance.m_2or3 == 4 || (int)GrowUpPack23.Instance.m_2or3 == 5)
			{
				m_GrowList[i].m_Label_honor.text =m_Honor4[i]; 
				m_GrowList[i].m_Label_dia.text = m_Dia4[i];
				m_GrowList[i].m_Label_powder.text = m_Powder4[i];
				m_GrowList[i].m_Label_stage.text = "[FBD9AC]"+m_Stage4[i];
				m_GrowList[i].m_Label_buff.text = "30"+CSingleton<StringManager>.Instance.GetString("str_minute");
				m_GrowList[i].m_BuffImage.atlas = m_Atlas;
				m_GrowList[i].m_BuffImage.spriteName = "buff_advanced"; 
			}
			else
			{
				m_GrowList[i].m_Label_honor.text =m_Honor[i]; 
				m_GrowList[i].m_Label_dia.text = m_Dia[i];
				m_GrowList[i].m_Label_powder.text = m_Powder[i];
				m_GrowList[i].m_Label_stage.text = "[FBD9AC]"+m_Stage[i];
				// Only the basic tier gives its first two rows a 5-minute buff; every other row in
				// every tier gets 30 minutes.
				if(i == 0 || i == 1)
					m_GrowList[i].m_Label_buff.text ="5"+CSingleton<StringManager>.Instance.GetString("str_minute");	
				else
					m_GrowList[i].m_Label_buff.text ="30"+CSingleton<StringManager>.Instance.GetString("str_minute");
				m_GrowList[i].m_BuffImage.atlas = m_Atlas;
				m_GrowList[i].m_BuffImage.spriteName = "icon25"; 
			}
		}
	}
}
