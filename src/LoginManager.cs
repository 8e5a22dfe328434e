/*
 * Computes and grants an offline reward when the player returns. Init, run from OnEnable only
 * while DataManager.m_LoginManagerActive is set, measures the seconds since
 * DataManager.OffLineTime, simulates stage progress through ten speed brackets, and totals gold,
 * keys and dias into the m_DiaCnt, m_KeyCnt and m_GoldCnt fields and the labels. Those fields are
 * shared with the buttons: OnClickShowAdButton doubles them after a watched ad, and both reward
 * buttons end in ProvideItem, which credits them to PlayerData and clears the active flag.
 * PlayerData.LoginAutoActive decides whether stages advance or only gold is paid.
 */
using System;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class LoginManager : MonoBehaviour
{
	[SerializeField] private UILabel m_StageLabel;
	[SerializeField] private UILabel m_GoldLabel;
	[SerializeField] private UILabel m_KeyLabel;
	[SerializeField] private UILabel m_DiaLabel;

	[SerializeField] private GameObject m_ActiveOnObj;
	[SerializeField] private GameObject m_ActiveOffObj;

	/// <summary>
	/// Length in seconds of one offline gold round, and also the absence that must be exceeded
	/// before any reward is shown.
	/// </summary>
	private ObscuredInt m_TargetTime          = 300;

	/// <summary>
	/// Upper limit of each progress bracket as a percentage of BestStage, paired by index with
	/// m_StageTimer.
	/// </summary>
	private readonly ObscuredInt[] m_StagePercent = new ObscuredInt[]
	{
		10, 20, 30, 40, 50, 60, 70, 80, 90, 100
	};

	/// <summary>
	/// Seconds of offline time each stage costs inside the matching bracket, so stages get slower
	/// nearer BestStage; e.g. stages between 90% and 100% of BestStage cost 600 seconds each.
	/// </summary>
	private readonly ObscuredInt[] m_StageTimer = new ObscuredInt[]
	{
		10, 20, 30, 40, 50, 60, 90, 150, 300, 600
	};

	private ObscuredInt              m_DiaCnt          = 0;
	private ObscuredDouble              m_KeyCnt          = 0;
	private ObscuredDouble              m_GoldCnt         = 0;

	private BossGoldValue       m_AcquireGoldValue = new BossGoldValue();
	private RelicKeyCalculate   m_AcquireKeyValue  = new RelicKeyCalculate();

	private void OnEnable()
	{
		if (CSingleton<DataManager>.Instance.m_LoginManagerActive)
		{
			Init();
		}
	}

	private void Init()
	{
		SetAutoActiveObj();
		ObscuredInt current   = CSingleton<ServerSource>.Instance.GetCurrentTime();
		ObscuredInt offlineTime = CSingleton<DataManager>.Instance.OffLineTime;
		ObscuredInt offlineSeconds = current - offlineTime;
		// Whole 300-second rounds, taken before the stage loop spends offlineSeconds; e.g. 1,000
		// seconds gives 3 rounds.
		ObscuredInt offlineRounds = offlineSeconds / m_TargetTime;

		// The panel closes without reward when the absence is 300 seconds or less, when no offline
		// time was recorded, or while m_BangchiKingOpen or m_PlayingTournament is set.
		if (m_TargetTime >= offlineSeconds || offlineTime <= 0 || CSingleton<DataManager>.Instance.m_BangchiKingOpen || CSingleton<DataManager>.Instance.m_PlayingTournament)
		{
			this.gameObject.SetActive(false);
			CSingleton<DataManager>.Instance.m_LoginManagerActive = false;
			return;
		}

		ObscuredInt bestStage = CSingleton<PlayerData>.Instance.BestStage;
		ObscuredInt nowStage = CSingleton<PlayerData>.Instance.Stage;
		ObscuredInt calstage  = 0;
		ObscuredInt diaCnt    = 0;
		ObscuredInt stageCnt  = 0;

		ObscuredDouble keyCnt   = 0;
		ObscuredDouble goldCnt  = 0;
		ObscuredInt keyStage = 0;

		if (offlineSeconds > 0 && offlineTime > 0)
		{
			// Each bracket advances from the current stage toward its ceiling of BestStage times
			// its percentage, charging that bracket's timer for each stage; brackets whose ceiling
			// is not above the current stage add nothing. E.g. with 100 seconds left and a
			// 30-second timer, 70, 40 and 10 remain after three stages, then the fourth cannot be
			// paid, so offlineSeconds becomes 0 and the inner loop stops.
			for (ObscuredInt i = 0; i < m_StagePercent.Length; i++)
			{
				ObscuredInt max = Mathf.CeilToInt(bestStage * (m_StagePercent[i] * 0.01f));

				while (nowStage + stageCnt < max)
				{
					stageCnt++;
					if((offlineSeconds - m_StageTimer[i]) > 0)
						offlineSeconds -= m_StageTimer[i];
					else
					{
						offlineSeconds = 0;
						break;
					} 
						
					
						

					
					// A stage counts toward calstage and its rewards only while time remains after
					// paying for it.
					if (offlineSeconds > 0)
					{
						calstage = nowStage + stageCnt;
						keyStage = calstage;

						// Stages with remainder 1 modulo 50, such as 51 and 101, each add 3 dias.
						if (calstage % 50 == 1)
						{
							diaCnt += 3;
						}

						// Stages such as 11, 21 and 31 add the key count BossKillKey returns for
						// that stage, with a minimum of 1 when it returns 0.
						if (calstage % 10 == 1)
						{
							ObscuredDouble havekey = m_AcquireKeyValue.BossKillKey(keyStage);
							
							if (havekey == 0)
								havekey = 1;
							keyCnt += havekey;
						}
					}
				}
			}

			string StageText = CSingleton<StringManager>.Instance.GetString("str_bangchi_dungeon_stage");

			// calstage stays 0 when no stage was gained, and then the panel closes with no reward
			// in either mode.
			if (calstage > 0)
			{
				// Auto mode applies the reached stage to PlayerData right away and refreshes the
				// stage label and enemy data before showing rewards.
				if (CSingleton<PlayerData>.Instance.LoginAutoActive == true)
				{
					CSingleton<PlayerData>.Instance.Stage = calstage;
					IdleGameManager.Instance.Label_StagePrint();
					Enemy.Instance.EDataSetting();

					// Gold pays LoginGold() times at most 144 rounds, which is 12 hours of
					// 300-second rounds.
					if (offlineRounds > 144)
						offlineRounds = 144;
					
					goldCnt = m_AcquireGoldValue.LoginGold() * offlineRounds;

					m_DiaCnt = diaCnt;
					m_KeyCnt = keyCnt;
					m_GoldCnt = goldCnt;

					// Shows the starting stage with the gained count appended in NGUI colour
					// markup; Substring(2) drops the first two characters of the localized stage
					// text.
					m_StageLabel.text = StageText.ToString().Substring(2) + " : " + CSingleton<StringManager>.Instance.AddComma(nowStage) + "[00BFFF]" + " + " + "(" + CSingleton<StringManager>.Instance.AddComma(calstage - nowStage) + ")" + "[-]";
					m_GoldLabel.text = IdleGameManager.Instance.abcprint.Calcul(goldCnt);
					m_KeyLabel.text = IdleGameManager.Instance.abcprint.Calcul(keyCnt);
					m_DiaLabel.text = CSingleton<StringManager>.Instance.AddComma(diaCnt);
				}
				else
				{
				
					// Without auto mode the stage is not advanced and only gold is granted; keys
					// and dias are shown and stored as 0.
					m_StageLabel.text = StageText.ToString().Substring(2) + " : " + CSingleton<StringManager>.Instance.AddComma(nowStage);
					
					if (offlineRounds > 144)
						offlineRounds = 144;

					goldCnt = m_AcquireGoldValue.LoginGold() * offlineRounds;
					m_DiaCnt = 0;
					m_KeyCnt = 0;
					m_GoldCnt = goldCnt;
					m_GoldLabel.text = IdleGameManager.Instance.abcprint.Calcul(goldCnt);
					m_KeyLabel.text = "0";
					m_DiaLabel.text = "0";
				}
			}
			else
			{
				this.gameObject.SetActive(false);
				CSingleton<DataManager>.Instance.m_LoginManagerActive = false;
				return;
			}
		}
	}
	
    /// <summary>
    /// Shows a confirmation popup and credits the stored counts when it is answered. Both callbacks
    /// passed to Init do the same work: deactivate this panel, hide the popup if still active,
    /// clear m_LoginManagerActive so a later OnEnable skips Init, pass the counts to PlayerData and
    /// refresh the currency labels.
    /// </summary>
    private void ProvideItem(ObscuredBool item)
    {
	    IdleGameManager.Instance.cpopup.SetBtnLabel(string.Empty, string.Empty, CSingleton<StringManager>.Instance.GetString("Popup_CONFIRM"));
        IdleGameManager.Instance.cpopup.Init(CPopup.TYPE.CONFIRM,
                                             CSingleton<StringManager>.Instance.GetString("popup_title_alert"),
                                             CSingleton<StringManager>.Instance.GetString("str_get_reward"),
                                             null,
                                             null, () =>
                                             {
	                                             gameObject.SetActive(false);
	                                             if (IdleGameManager.Instance.cpopup._isActive)
	                                             {
		                                             IdleGameManager.Instance.cpopup.Hide();
	                                             }
	                                             System.Action action = () =>
	                                             {
		                                             CSingleton<DataManager>.Instance.m_LoginManagerActive = false;
		                                             CSingleton<PlayerData>.Instance.SetDia(m_DiaCnt);
		                                             CSingleton<PlayerData>.Instance.SetKey(m_KeyCnt);
		                                             CSingleton<PlayerData>.Instance.SetGold(m_GoldCnt);
		                                             IdleGameManager.Instance.Label_Gold_Print();
		                                             IdleGameManager.Instance.Label_Key_Print();
		                                             IdleGameManager.Instance.Label_Dia_Print();
	                                             };
	                                             action.Invoke();
                                             }, () =>
                                             {
	                                             gameObject.SetActive(false);
	                                             if (IdleGameManager.Instance.cpopup._isActive)
	                                             {
		                                             IdleGameManager.Instance.cpopup.Hide();
	                                             }
	                                             System.Action action = () =>
	                                             {
		                                             CSingleton<DataManager>.Instance.m_LoginManagerActive = false;
		                                             CSingleton<PlayerData>.Instance.SetDia(m_DiaCnt);
		                                             CSingleton<PlayerData>.Instance.SetKey(m_KeyCnt);
		                                             CSingleton<PlayerData>.Instance.SetGold(m_GoldCnt);
		                                             IdleGameManager.Instance.Label_Gold_Print();
		                                             IdleGameManager.Instance.Label_Key_Print();
		                                             IdleGameManager.Instance.Label_Dia_Print();
	                                             };
	                                             action.Invoke();
                                             });
    }

	/// <summary>
	/// Shows exactly one of the two toggle objects, following PlayerData.LoginAutoActive.
	/// </summary>
	private void SetAutoActiveObj()
	{
		m_ActiveOnObj.SetActive(CSingleton<PlayerData>.Instance.LoginAutoActive == true ? true : false);
		m_ActiveOffObj.SetActive(CSingleton<PlayerData>.Instance.LoginAutoActive == true ? false : true);
	}

	public void OnClickOkButton()
	{
		ProvideItem(false);
	}

	/// <summary>
	/// Counts are doubled only when the ad callback reports it was watched; otherwise nothing is
	/// credited and the panel stays open.
	/// </summary>
	public void OnClickShowAdButton()
	{
		CSingleton<AdvertisementManager>.Instance.ExecuteAdvertisement((watched) =>
		{
			if (!watched) return;
			m_DiaCnt = m_DiaCnt*2;
			m_KeyCnt = m_KeyCnt * 2;
			m_GoldCnt = m_GoldCnt * 2;
			ProvideItem(true);
		});

	}

	public void OnClickActiveButton()
	{
		// The flipped mode is read by the next Init; counts already computed here are not
		// recomputed.
		CSingleton<PlayerData>.Instance.LoginAutoActive = !CSingleton<PlayerData>.Instance.LoginAutoActive;
		SetAutoActiveObj();
	}
}
