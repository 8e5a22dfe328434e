/*
 * Runs the loading screen that leads to the main scene. Start sets the title art and logo, then
 * fetches game data. It either loads the stored user or creates one from the server time reply,
 * and every successful path reaches StartLoad. From there each step starts the next from its
 * callback: tournament data, the operation event list, then EnterGame, which passes the inspector
 * atlases to DataManager and loads MainScene while showing progress.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class TempSceneManager : MonoBehaviour {

	// EDITOR
	[SerializeField] private UI2DSprite m_MainTitleImage;
	[SerializeField] private UI2DSprite m_LogoImage;
	[SerializeField] private UISlider m_LoadingSlider;
	[SerializeField] private UILabel m_LoadingLabel;

	[SerializeField] private UIAtlas ATLAS_COSTUME_ARMOR;
	[SerializeField] private UIAtlas ATLAS_COSTUME_SWORD;
	
	[SerializeField] private UIAtlas ATLAS_NORMAL_ARMOR;
	[SerializeField] private UIAtlas ATLAS_NORMAL_SWORD;

	private CPopup m_PopupManager;

	ObscuredBool IsLoadGame = false;
	
	private void Awake() 
	{
		// Added in Awake, so the spinner is already up before Start begins any loading.
		NGUITools.AddChild(Camera.main.gameObject, Resources.Load("Prefab/Common/loading_spin") as GameObject);
	}

	void Start()
	{
		//	Size
		m_MainTitleImage.sprite2D = Resources.Load(StringManager.Instance.Concat("Image/Title/bg", DataManager.Instance.m_RandomlyMainImageIdx.ToString()), typeof(Sprite)) as Sprite;
		m_MainTitleImage.width = 720;
		m_MainTitleImage.height = 1440;

		// 로고 변경
		ObscuredString lang = Localization.language;

		// These languages have no logo of their own and use the English one, so Thai loads
		// Image/title_English; other languages load Image/title_ plus their own name.
		if (StringManager.Instance.Compare(lang, "French") || 
			StringManager.Instance.Compare(lang, "German") || 
			StringManager.Instance.Compare(lang, "Indonesian") || 
			StringManager.Instance.Compare(lang, "Italian") || 
			StringManager.Instance.Compare(lang, "Portuguese") || 
			StringManager.Instance.Compare(lang, "Russian") || 
			StringManager.Instance.Compare(lang, "Spanish") || 
			StringManager.Instance.Compare(lang, "Thai") || 
			StringManager.Instance.Compare(lang, "Turkish") || 
			StringManager.Instance.Compare(lang, "Vietnamese"))
		{
			lang = "English";
		}

		Sprite titleImgSprite = Resources.Load(StringManager.Instance.Concat("Image/", StringManager.Instance.Concat("title_", lang)), typeof(Sprite)) as Sprite;

		m_LogoImage.sprite2D = titleImgSprite;
		m_LogoImage.MakePixelPerfect();
		m_LogoImage.transform.localScale = new Vector3(1.2f, 1.2f, 0);

		GameObject popup = NGUITools.AddChild(Camera.main.gameObject, Resources.Load("Prefab/Common/Popup") as GameObject);
		m_PopupManager = popup.GetComponent<CPopup>();
		m_PopupManager.SetWidget(572, 379);

		GameDataManager.GetData(() =>
		{
			ObscuredInt systemFlag = PlayerData.Instance.SYSTEM_FLAG;
			// A positive flag means a user record already exists; m_AfterLoad set means it is
			// already in memory, so loading continues without reading it again.
			if (systemFlag > 0)
			{
				// 최초가 아닌 경우랑 처음 실행하는 경우랑 구분
				if (DataManager.Instance.m_AfterLoad)
				{
					StartCoroutine(StartLoad());
				}
				else
				{
					DBManager.Instance.LoadUserData(() =>
					{
						StartCoroutine(StartLoad());
					});
				}
			}
			else
			{
				// 서버 시간
				CNetworkManager.Instance.POST("http://game-server.example/time/get_server_time.php", null, (WWW www) =>
				{
					if (www != null && www.error == null)
					{
						SimpleJSON.JSONNode reply = SimpleJSON.JSON.Parse(www.text);
	
						// The new record is built from the server reply and then read back before
						// loading continues.
						DBManager.Instance.InsertUserData(reply, () =>
						{
							DBManager.Instance.LoadUserData(() =>
							{
								StartCoroutine(StartLoad());
							});
						});
					}
				}, m_PopupManager);
			}
		});
	}

	IEnumerator StartLoad()
	{
		// Waits one fixed-update step before starting the chain of requests.
		yield return new WaitForFixedUpdate();
		GetTournamentData();
	}

	void GetTournamentData()
	{
		// 토너먼트
		if (PlayerData.Instance.NewTuto >= 13)		// 튜토리얼 끝났으면.
		{
			DataManager.Instance.SetTournamentData(() =>
			{
				GetOperationEventList();
			});
		}
		else
		{
			GetOperationEventList();
		}
	}

	void GetOperationEventList()
	{
		// 이벤트
		CNetworkManager.Instance.POST("http://game-server.example/OperationEvent/get_event_list.php", null, (WWW www) => 
		{
			if (www != null && www.error == null)
			{
				SimpleJSON.JSONNode OpEventListJSON = SimpleJSON.JSON.Parse (www.text);
				// The list is emptied before it is refilled, so calling this again does not
				// duplicate events.
				if (DataManager.Instance.m_OperationEventLists.Count > 0)
					DataManager.Instance.m_OperationEventLists.Clear();

				for (ObscuredInt i=0; i<OpEventListJSON["list"].Count; i++)
				{
					Dictionary<string, int> tDict = new Dictionary<string, int>();
					// Each entry becomes a dictionary of three integers: event_idx, start_time and
					// end_time.
					tDict.Add("event_idx", OpEventListJSON["list"][(int)i]["event_idx"].AsInt);
					tDict.Add("start_time", OpEventListJSON["list"][(int)i]["start_time"].AsInt);
					tDict.Add("end_time", OpEventListJSON["list"][(int)i]["end_time"].AsInt);
					DataManager.Instance.m_OperationEventLists.Add(tDict);
				}
			}

			// Sits outside the error check, so the game is entered even when the event request
			// fails, with the event list left as it was.
			StartCoroutine(EnterGame());
		});
	}

	IEnumerator EnterGame()
	{
		// The flag makes the atlas handoff and scene load run only once, even if EnterGame is
		// started again.
		if (!IsLoadGame)
		{
			IsLoadGame = true;

			GameDataManager.SetCurrentCharacters();

			DataManager.Instance.m_NormalArmorAtlas = ATLAS_NORMAL_ARMOR;
			DataManager.Instance.m_NormalSwordAtlas = ATLAS_NORMAL_SWORD;

			DataManager.Instance.m_ShopArmorAtlas = ATLAS_COSTUME_ARMOR;
			DataManager.Instance.m_ShopSwordAtlas = ATLAS_COSTUME_SWORD;

			yield return new WaitForSeconds(.5f);

			AsyncOperation async = UnityEngine.SceneManagement.SceneManager.LoadSceneAsync("MainScene");

			while (!async.isDone)
			{
				// Progress from 0 to 1 becomes a percentage: 0.456 gives 45.6, rounded to 46 and
				// shown as "46%".
				ObscuredFloat pProg = async.progress * 100;
				ObscuredInt pRounded = Mathf.RoundToInt(pProg);

				m_LoadingLabel.text = StringManager.Instance.Concat(pRounded.ToString(), "%");
				m_LoadingSlider.value = async.progress;
				yield return true;
			}
		}
	}
}
