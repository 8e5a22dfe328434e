/*
 * Runs the main idle-game screen as a scene singleton. Awake instantiates the shared popups and
 * sets the screen resolution. Start refreshes labels, hero gear, pets and locks, then starts the
 * per-frame C_PlayTime loop and a chain of server requests: CheckBug, then SendUserState, then
 * CheckPostCount, then DailyReward. Most Open and Show methods instantiate their prefab under
 * uiroot on first use, keep it in a field and only reactivate it afterwards, often raising a
 * DataManager flag so other screens know it is open. Currency, stage, pet and reward state is read
 * from and written to the PlayerData and DataManager singletons, and the SendPost_ methods add
 * granted rewards to them. cpopup is only assigned in Start, so any method that shows a popup
 * depends on Start having run.
 */
using UnityEngine;
using System;
using CodeStage.AntiCheat.ObscuredTypes;
using System.Collections;
using System.Collections.Generic;
using SimpleJSON;

public class IdleGameManager : MonoBehaviour
{
	/// <summary>
	/// Set in Awake to the newest instance and read through Instance by other scripts and by
	/// several lambdas in this class.
	/// </summary>
	private static IdleGameManager instance = null;

	public static IdleGameManager Instance { get { return instance; } } 

	public Transform DiePosition;
	public Transform KPosition;
	public Transform SPosition;
	public Transform APosition;
	public Transform WPosition;
	public Transform DPosition;

	//라벨
	public UILabel Label_Stage;
	[SerializeField] private UILabel Label_Gold;
	[SerializeField] private UILabel Label_Dia;
	/// <summary>
	/// Both key labels always receive the same text in Label_Key_Print.
	/// </summary>
	[SerializeField] private UILabel[] Label_Key;
	/// <summary>
	/// Every honor label in this array is given the same value by Print_Honor.
	/// </summary>
	[SerializeField] private UILabel[] Label_Honor;
	[SerializeField] private UILabel Label_Rebirth;
	
	//캐릭터 교체
	[SerializeField] public GameObject KnightCharChange;
	[SerializeField] public GameObject AssassinCharChange;
	[SerializeField] public GameObject ArcherCharChange;
	[SerializeField] public GameObject WizardCharChange;
	[SerializeField] public GameObject DoctorCharChange;

    [SerializeField] public UIRoot uiroot;

	/// <summary>
	/// LockTeamSkill, m_LabelTeamSkillStage and TeamSkillLight are indexed 0 to 2 by team skill, so
	/// each needs at least three entries.
	/// </summary>
	[SerializeField] private GameObject[] LockTeamSkill;
	[SerializeField] private UILabel[] m_LabelTeamSkillStage;
    
	public Menu menu;
	public ABCPrint abcprint;

	//유물
	[SerializeField] public GameObject RELIC;
	
	//함께 싸우는 친구들 Lock 여부
	[SerializeField] private GameObject[] CharLock;
	
	public GameObject GetEffect;

	//모든 영웅 레벨업 가격
	[SerializeField] private GameObject AllLvUpLock;

	//방치시간 업적
    [SerializeField] private GameObject BangChi;

	public CPopup cpopup;

	public GameObject m_MissionClear;

	//책,옵션,던전상세,스토리북 팝업
	private GameObject m_Book;
	/// <summary>
	/// Popup fields like this one start null and are filled by the matching Open method on its
	/// first call; after that the same object is reactivated instead of being instantiated again.
	/// </summary>
	private GameObject m_Option;
	private GameObject m_Mission;
	private GameObject m_Roulette;
	private GameObject m_StoryBook;

    private GameObject m_Material;

    public GameObject m_SpecialAttendBtn;

    public UI2DSprite m_SynopStory;

	private GameObject m_Rebirth;

	private GameObject m_Accessory;

	private GameObject m_PetShop;

	public Pet m_Pet;

    /// <summary>
    /// Converts between timestamps and day, hour and minute arrays for C_PlayTime and
    /// SendUserState, and splits the remaining time for the event countdown.
    /// </summary>
    public ItemTimer m_Timer = new ItemTimer();

	/// <summary>
	/// Set true on every pass of C_PlayTime; Start checks it so the loop is not started a second
	/// time.
	/// </summary>
	private ObscuredBool IsPlay = false;

	private GameObject m_AncientRelic;

	private GameObject m_LegendRelic;
	private GameObject m_Closet;

	public GameObject m_MissionNew;
    
	public UISprite m_DoorImg;

    public UILabel m_MagicPower;
    public GameObject m_ALlBtnLock;

    //펫스킨
    public GameObject m_PetObj;
    public GameObject[] m_PetParents; 
    public GameObject[] m_PetSkins;
    
    /// <summary>
    /// Filled in Start from the first five m_PetSkins entries; indexes 0 to 4 follow the K, S, A,
    /// W, D hero order, matching m_PetParents.
    /// </summary>
    UISprite[] m_PetImages = new UISprite[5];
    UISpriteAnimation[] m_PetAnimations = new UISpriteAnimation[5];
    Animator[] m_PetAnimators = new Animator[5];
	
	private GameObject m_EndingContents;

	private GameObject m_Post;
	[SerializeField] private GameObject m_PostNewIcon;

    [SerializeField] private GameObject m_BlockPopup;

	private GameObject m_LoginObj;

	//광고 보기
	[SerializeField] private UISprite m_AdsSprite;
	[SerializeField] private GameObject m_AdsNewIcon;

	[SerializeField] private UIGrid m_TopTableView;
	[SerializeField] private UIGrid m_BottomTableView;

	[SerializeField] private GameObject m_RouletteNewIcon;

	/// <summary>
	/// Copied from DataManager in Start and consumed from its end by SetOperationEventState, one
	/// event popup at a time.
	/// </summary>
	List<Dictionary<string, int>> m_OperationEventList = new List<Dictionary<string, int>>();

	//출석체크
	private Attendance m_AttendInstance;

	/// <summary>
	/// One availability slot each for the dia, honor and item ads. Awake adds the three entries
	/// that CheckAdsBtnState indexes, so that method must not run before Awake.
	/// </summary>
	private List<ObscuredInt> m_AdListArray = new List<ObscuredInt>();

	private ObscuredInt m_AdListIndex = 0;

	private GameObject m_TournamentPersonalRank;

	private GameObject m_TournamentPersonalResult;

	private GameObject m_TournamentPersonalReward;

	private GameObject m_TournamentTeamRank;
	
	private GameObject m_TournamentTeamResult;

	private GameObject m_TournamentTeamReward;

	private GameObject m_TournamentTeamRankByGroup;

	//팀 스킬 라이트
	[SerializeField] private GameObject[] TeamSkillLight;

	void Awake(){
		// Assigned first so that code run later in this Awake, including the prefabs instantiated
		// below, can already reach the manager through Instance.
		instance=this;
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		// The sound prefab is created before the next line uses SoundGM.Instance.
		NGUITools.AddChild (uiroot.gameObject, Resources.Load ("Prefab/Sound/SoundGM") as GameObject);
		SoundGM.Instance.CallItemOff();
		// The new height is the width times a ratio: a height above 2800 picks 37/18, otherwise
		// 16/9. Multiplication comes before integer division, so a width of 1080 gives 2220 or
		// 1920.
		var width = (ObscuredInt)Screen.width;
		
		if(Screen.height > 2800){
			Screen.SetResolution((int)width, ((int)width * 37/18), true);
		}else{
			Screen.SetResolution((int)width, ((int)width * 16/9), true);
		}
		
		//임무 알림 
		if(CSingleton<DataManager>.Instance.CheckMissionData()){
            SetMissionNew(true);
		}
		abcprint = new ABCPrint();
        BangChiState();
        NGUITools.AddChild (uiroot.gameObject, Resources.Load ("Prefab/Dungeon/pop_dungeon_detail") as GameObject);
		NGUITools.AddChild (uiroot.gameObject, Resources.Load ("Prefab/Main/Accessary/pop_accessory_shop") as GameObject);
		NGUITools.AddChild (uiroot.gameObject, Resources.Load ("Prefab/Main/Accessary/pop_accessory_enchant") as GameObject);
		NGUITools.AddChild (uiroot.gameObject, Resources.Load ("Prefab/Main/Accessary/pop_accessory_book") as GameObject);
		NGUITools.AddChild (uiroot.gameObject, Resources.Load ("Prefab/Common/loading_spin") as GameObject);
		NGUITools.AddChild (uiroot.gameObject, Resources.Load ("Prefab/Main/Materials/pop_material_combine") as GameObject);
		NGUITools.AddChild (uiroot.gameObject, Resources.Load ("Prefab/Main/Option/Country") as GameObject);
		NGUITools.AddChild (uiroot.gameObject, Resources.Load ("Prefab/Main/Option/Language") as GameObject);
		NGUITools.AddChild (uiroot.gameObject, Resources.Load ("Prefab/Main/Attend/SpecialAttendance") as GameObject);
		// The Attendance component is kept so that OpenNormalAttend and OpenReturnAttend can reach
		// it later.
		GameObject attend = NGUITools.AddChild (uiroot.gameObject, Resources.Load ("Prefab/Main/Attend/Attendance") as GameObject);
		m_AttendInstance = attend.GetComponent<Attendance> ();
		NGUITools.AddChild (uiroot.gameObject, Resources.Load ("Prefab/Main/Pet/PetDetail") as GameObject);
		NGUITools.AddChild (uiroot.gameObject, Resources.Load ("Prefab/Main/Relic/RelicDetail") as GameObject);
		NGUITools.AddChild (uiroot.gameObject, Resources.Load ("Prefab/Main/Shop/ShopADPopup") as GameObject);
		m_EndingContents = NGUITools.AddChild (uiroot.gameObject, Resources.Load ("Prefab/Common/Talk_END") as GameObject);
		m_EndingContents.SetActive (false);

		//광고 시스템
		for(ObscuredInt j = 0; j < 3; j++){ m_AdListArray.Add(0);}

		//테이블 뷰 초기화
		m_TopTableView.Reposition ();
		m_BottomTableView.Reposition();
        
		// Frees any asset loaded through Resources.Load above that nothing references any more.
		Resources.UnloadUnusedAssets();
		// Starts hidden; Start opens it again for the prologue when StoryPrologue is false.
		m_SynopStory.gameObject.SetActive(false);
	}

	public void CheckAdsBtnState(){
	
		// A slot becomes 1 (available) when its reward counter is zero or less and 0 otherwise,
		// which matches the order OpenAds tries the ads in.
		m_AdListArray[0] = CSingleton<PlayerData>.Instance.ShopRaward > 0 ? 0 : 1;
		m_AdListArray[1] = CSingleton<PlayerData>.Instance.ShopRaward2 > 0 ? 0 : 1;
		m_AdListArray[2] = CSingleton<PlayerData>.Instance.ShopReward3 > 0 ? 0 : 1;

		ObscuredBool adAvailable = false;

		for(ObscuredInt i = 0; i < m_AdListArray.Count; i++){
			if(m_AdListArray[i] > 0){
				adAvailable = true;
				break;
			}
		}

		// Any available slot switches the button to the "tv" sprite and shows the new badge; with
		// none available it uses "tv2" and the badge is hidden.
		if(adAvailable){
			m_AdsSprite.spriteName = "tv";
		}else{
			m_AdsSprite.spriteName = "tv2";
		}

		// The sprite is resized to its new image first, and the 0.8 scale is set after it so the
		// resize cannot override it.
		m_AdsSprite.MakePixelPerfect ();

		m_AdsSprite.transform.localScale = new Vector2 (0.8f, 0.8f);

		m_AdsNewIcon.SetActive (adAvailable);
	}

	public void OpenAds(){
		// Shows the first ad whose counter is zero or less, in dia, honor, item order. Each
		// completion callback refreshes the button and resets AdsManager when its object is
		// active. When all three are used up, only a notice popup appears.
		if(CSingleton<PlayerData>.Instance.ShopRaward <= 0){
			CSingleton<AdvertisementManager>.Instance.ShowDiaAds(() =>{
				CheckAdsBtnState();
				if(AdsManager.Instance != null && AdsManager.Instance.m_ActiveObj ){ AdsManager.Instance.Reset(); }
			});
		}else if(CSingleton<PlayerData>.Instance.ShopRaward2 <= 0){
			CSingleton<AdvertisementManager>.Instance.ShowHonorAds(() =>{
				CheckAdsBtnState();
				if(AdsManager.Instance != null && AdsManager.Instance.m_ActiveObj ){ AdsManager.Instance.Reset(); }
			});
		}else if(CSingleton<PlayerData>.Instance.ShopReward3 <= 0){
			CSingleton<AdvertisementManager>.Instance.ShowItemAds(() => {
				CheckAdsBtnState();
				if(AdsManager.Instance != null && AdsManager.Instance.m_ActiveObj ){ AdsManager.Instance.Reset(); }
			});
		}else{
			CheckAdsBtnState();
			cpopup.SetBtnLabel(string.Empty, string.Empty, CSingleton<StringManager>.Instance.GetString("Popup_CONFIRM"));
			cpopup.Init(CPopup.TYPE.CONFIRM, CSingleton<StringManager>.Instance.GetString("popup_title_alert"), CSingleton<StringManager>.Instance.GetString("str_shop_ad_empty"), null, null, () => {
				cpopup.Hide();
			}, () => {
				cpopup.Hide();
			});
		}
	}

	public void OpenPost(){
        
		// Opening the mailbox clears the unread badge and raises the DataManager post flag before
		// the popup is shown.
		m_PostNewIcon.SetActive(false);

		CSingleton<DataManager>.Instance.m_PostActive = true;

		if(m_Post != null){
			m_Post.SetActive(true);
		}else{
			m_Post = NGUITools.AddChild (uiroot.gameObject, Resources.Load ("Prefab/Main/Post/Post") as GameObject);
		}
	}

	public void OpenCloset(){
		if (m_Closet != null) {		
			m_Closet.SetActive (true);		
		} else {
			m_Closet = NGUITools.AddChild(uiroot.gameObject, Resources.Load ("Prefab/Closet/Closet") as GameObject);
		}
	}

	public void OpenBook(){
        SoundGM.Instance.CallSound_1();
		if(m_Book != null){
			m_Book.SetActive(true);
		}else{
			m_Book = NGUITools.AddChild (uiroot.gameObject, Resources.Load("Prefab/Book/Book") as GameObject);
		}
	}

	public void OpenOption(){

		// While a tournament is running the options screen does not open. A yes/no popup is shown
		// instead, and yes leaves the tournament through TournamentManager.Exeunt.
		if(CSingleton<DataManager>.Instance.m_PlayingTournament){
			
			ObscuredString str = CSingleton<StringManager>.Instance.GetString("str_dungeon_bangchi_exit");
			// Only the second line of the localized text is shown, so that string must contain at
			// least one newline.
			string[] msgs = str.ToString().Split('\n');

			Instance.cpopup.SetBtnLabel(CSingleton<StringManager>.Instance.GetString("popup_btn_yes"), CSingleton<StringManager>.Instance.GetString("popup_btn_no"), string.Empty);
			Instance.cpopup.Init(CPopup.TYPE.SELECT, CSingleton<StringManager>.Instance.GetString("popup_title_alert"), msgs[1], () => {
				Instance.cpopup.Hide();
				TournamentManager.Instance.Exeunt();
			}, () => {
				Instance.cpopup.Hide();
			}, null, () => {
				Instance.cpopup.Hide();
			});

			return;
		}
        SoundGM.Instance.CallSound_1();
		if(m_Option != null){
			m_Option.SetActive(true);
		}else{
			m_Option = NGUITools.AddChild(uiroot.gameObject, Resources.Load("Prefab/Main/Option/Option") as GameObject);
		}
	}

	public void OpenMission(){
        SoundGM.Instance.CallSound_1();
		CSingleton<DataManager>.Instance.m_MissionActive = true;

		if(m_Mission != null){
			m_Mission.SetActive(true);
		}else{
			m_Mission = NGUITools.AddChild (uiroot.gameObject, Resources.Load ("Prefab/Quest/Quest") as GameObject);
		}
	}

	public void CloseMission(){

		CSingleton<DataManager>.Instance.m_MissionActive = false;

		// m_Mission is only created by OpenMission, so this must not be called before OpenMission.
		m_Mission.SetActive(false);
	}

	public void OpenRoulette(){
		// Locked until BestStage reaches 40: a best stage of 39 gets the lock notice, 40 opens the
		// roulette.
		if(CSingleton<PlayerData>.Instance.BestStage < 40){
			cpopup.SetBtnLabel(string.Empty, string.Empty, CSingleton<StringManager>.Instance.GetString("Popup_CONFIRM"));
			cpopup.Init(CPopup.TYPE.CONFIRM, CSingleton<StringManager>.Instance.GetString("popup_title_alert"), CSingleton<StringManager>.Instance.GetString("str_mission_lock"), null, null, () => {
				cpopup.Hide();
			}, () => {
				cpopup.Hide();
			});
		}else{
            SoundGM.Instance.CallSound_1();
			CSingleton<DataManager>.Instance.m_RouletteActive = true;
			if(m_Roulette != null){
				m_Roulette.SetActive(true);
			}else{
				m_Roulette = NGUITools.AddChild(uiroot.gameObject, Resources.Load("Prefab/Roulette/Roulette") as GameObject);
			}
		}
	}

	public void ClearMission(){
		// Repeat calls are ignored while the banner is still showing, so only one hide coroutine
		// runs at a time.
		if(!m_MissionClear.activeInHierarchy){
			m_MissionClear.SetActive(true);
			StartCoroutine(HideMissionClear());
		}
	}

	private IEnumerator HideMissionClear(){

		// Fades the banner from full to zero alpha over 3 seconds; the 3-second wait below matches
		// the fade, and the banner is deactivated after it.
		TweenAlpha.Begin (m_MissionClear, 3, 0).from = 1;

		yield return (StartCoroutine(CSingleton<DataManager>.Instance.WaitForRealSeconds(3)));
		m_MissionClear.SetActive(false);
		
	}

	public void OpenStoryBook(){
        SoundGM.Instance.CallSound_1();
		if(m_StoryBook != null){
			m_StoryBook.SetActive(true);
		}else{
			m_StoryBook = NGUITools.AddChild (uiroot.gameObject, Resources.Load ("Prefab/Storybook/StoryBook") as GameObject);
		}
	}

	public void OpenStorySynop(ObscuredString story_id, Action action)
	{
		SoundGM.Instance.CallSound_1();

		// The synopsis sprite is shown even when StorySpriteManager is absent; in that case
		// story_id and action are never passed on.
		m_SynopStory.gameObject.SetActive(true);

		if(StorySpriteManager.Instance != null){
			StorySpriteManager.Instance.SetSprite(story_id, action);
		}
	}

	public void SetMissionNew(ObscuredBool active){

		// Turning the badge on always activates it; turning it off only touches it when it is
		// active in the hierarchy.
		if((bool)active){
			m_MissionNew.SetActive((bool)active);
		}else{
			if(m_MissionNew.activeInHierarchy){
				m_MissionNew.SetActive((bool)active);
			}
		}
	}

	public void OpenRebirth(){
        SoundGM.Instance.CallSound_1();
		// This check uses the current Stage, not BestStage: 100 or below shows the notice, 101 and
		// above opens the rebirth screen.
		if(CSingleton<PlayerData>.Instance.Stage < 101){
			cpopup.SetBtnLabel(string.Empty, string.Empty, CSingleton<StringManager>.Instance.GetString("Popup_CONFIRM"));
			cpopup.Init(CPopup.TYPE.CONFIRM, CSingleton<StringManager>.Instance.GetString("popup_title_alert"), CSingleton<StringManager>.Instance.GetString("str_rebirth_stage"), null, null, () => {
				cpopup.Hide();
			}, () => {
				cpopup.Hide();
			});
		}else{
			// The open step is wrapped in an action and run at once; it first hides the popup if
			// one is still showing.
			Action action = () =>
			{
				if(cpopup._isActive){
					cpopup.Hide();
				}

				CSingleton<DataManager>.Instance.m_RebirthActive = true;
				if(m_Rebirth != null){
					m_Rebirth.SetActive(true);
				}else{
					m_Rebirth = NGUITools.AddChild(uiroot.gameObject, Resources.Load("Prefab/Rebirth/Revival") as GameObject);
				}
			};
			action ();
		}
	}

	public void OpenAccessory(){
        SoundGM.Instance.CallSound_1();

		// Accessories open only when SpecialState has bit value 16 set; otherwise only a lock
		// notice is shown and no flag changes.
		ObscuredInt compare = ((int)CSingleton<PlayerData>.Instance.SpecialState & 16);

		if(compare == 0){
			cpopup.SetBtnLabel(null, 
			                   null, 
			                   CSingleton<StringManager>.Instance.GetString("Popup_OK"));
			cpopup.Init(CPopup.TYPE.CONFIRM, 
			            CSingleton<StringManager>.Instance.GetString("popup_title_alert"), 
			            CSingleton<StringManager>.Instance.GetString("str_Acc_lock"), 
			            null, 
			            null,
			            delegate{
								cpopup.Hide();
							},
			            null);

			return;
		}

		CSingleton<DataManager>.Instance.m_AccessoryActive = true;

		if(m_Accessory != null){
			m_Accessory.SetActive(true);
		}else{
			m_Accessory = NGUITools.AddChild(uiroot.gameObject, Resources.Load("Prefab/Main/Accessary/pop_accessory") as GameObject);
		}
	}

	public void OpenMaterial(){
		SoundGM.Instance.CallSound_1();
		CSingleton<DataManager>.Instance.m_MaterialActive = true;
			if(m_Material != null){
				m_Material.SetActive(true);
			}else{
				m_Material = NGUITools.AddChild(uiroot.gameObject, Resources.Load("Prefab/Main/Materials/pop_material") as GameObject);
			}

		// The ingredient tutorial runs only on the first open; the saved "ingretuto" flag
		// suppresses it afterwards.
		if(!ObscuredPrefs.GetBool("ingretuto"))
		{
			//튜토리얼
			TipGm.Instance.CallTakeIngredient();
			ObscuredPrefs.SetBool("ingretuto", true);
		}
	}
    
    public void OpenSpecialAttend(){

        SpecialAttendManager.Instance.Show(null);
    }
    
    public void HideSpecialAttendBtn()
    {
        m_SpecialAttendBtn.SetActive (false);
    }

    public void OpenPetShop(){

        // The pet shop opens only when all five heroes' pet values are above 0, the same rule that
        // gates SetPetSkins.
        if(CSingleton<PlayerData>.Instance.KPet > 0 &&
           CSingleton<PlayerData>.Instance.SPet > 0 &&
           CSingleton<PlayerData>.Instance.APet > 0 &&
           CSingleton<PlayerData>.Instance.WPet > 0 &&
           CSingleton<PlayerData>.Instance.DPet > 0)
        {
			if(m_PetShop != null){
				m_PetShop.SetActive(true);
			}else{
				m_PetShop = NGUITools.AddChild(uiroot.gameObject, Resources.Load("Prefab/Main/Pet/PetShop") as GameObject);
			}
        }else{
            Instance.cpopup.SetBtnLabel(string.Empty, string.Empty, CSingleton<StringManager>.Instance.GetString("Popup_CONFIRM"));
			Instance.cpopup.Init(CPopup.TYPE.CONFIRM, CSingleton<StringManager>.Instance.GetString("popup_title_alert"), CSingleton<StringManager>.Instance.GetString("str_pet_shop_open"), null, null, () => {
                Instance.cpopup.Hide();
            }, () => {
                Instance.cpopup.Hide();
            });
        }
    }

	public void OnClickAncientRelic(){
        
		// BestStage 1000 unlocks this menu, and the same number is formatted into the lock message
		// so the text and the check agree.
		if((int)CSingleton<PlayerData>.Instance.BestStage >= 1000){
			CSingleton<DataManager>.Instance.m_AncientRelicActive = true;
			if(m_AncientRelic != null){
				m_AncientRelic.SetActive(true);
			}else{
				m_AncientRelic = NGUITools.AddChild(uiroot.gameObject, Resources.Load("Prefab/Main/Relic/AncientRelic") as GameObject);
			}
        }else{
			Instance.cpopup.SetBtnLabel(string.Empty, string.Empty, CSingleton<StringManager>.Instance.GetString("Popup_OK"));
			Instance.cpopup.Init(CPopup.TYPE.CONFIRM, CSingleton<StringManager>.Instance.GetString("popup_title_alert"), string.Format(CSingleton<StringManager>.Instance.GetString("str_relic_menu_open"), 1000), null, null, () => {
                Instance.cpopup.Hide();
            }, () => {
                Instance.cpopup.Hide();
            });

		}
	}

	public void OnClickLegendRelic(){
       
		// The same gate as the ancient relic menu, with 2000 used for both the check and the
		// message.
		if((int)CSingleton<PlayerData>.Instance.BestStage >= 2000){
			CSingleton<DataManager>.Instance.m_LegendRelicActive = true;
			if(m_LegendRelic != null){
				m_LegendRelic.SetActive(true);
			}else{
				m_LegendRelic = NGUITools.AddChild(uiroot.gameObject, Resources.Load("Prefab/Main/Relic/LegendRelic") as GameObject);
			}
        }else{
            Instance.cpopup.SetBtnLabel(string.Empty, string.Empty, CSingleton<StringManager>.Instance.GetString("Popup_OK"));
			Instance.cpopup.Init(CPopup.TYPE.CONFIRM, CSingleton<StringManager>.Instance.GetString("popup_title_alert"), string.Format(CSingleton<StringManager>.Instance.GetString("str_relic_menu_open"), 2000), null, null, () => {
                Instance.cpopup.Hide();
            }, () => {
                Instance.cpopup.Hide();
            });
        }
	}

	public void OnClickAccDetail(){
		RelicDetailManager.Instance.Show("AC");
	}

	public void OnClickAncientDetail(){
		RelicDetailManager.Instance.Show("AN");
	}

	public void OnClickLegendDetail(){
		RelicDetailManager.Instance.Show("LE");
	}

	public void OnClickDetailAD(ObscuredInt idx){
		ShopDetailManager.Instance.Show(idx);
	}

	public void OpenNormalAttend()
	{
		if (m_AttendInstance != null) {
			m_AttendInstance.OpenAttendance();
		}
	}	
	
	public void OpenReturnAttend()
	{
		if (m_AttendInstance != null) {
			m_AttendInstance.OpenBokgi();
		}
	}

	public void ResetPowderCnt(){
		m_MagicPower.text = CSingleton<StringManager>.Instance.AddComma((int)CSingleton<PlayerData>.Instance.MagicPowder);
	}

    private void BangChiState()
    {
        // The BangChi object is visible exactly when PlayerData.BangChiState is true; C_PlayTime
        // can also show it later once enough idle time builds up.
        if (!(bool)CSingleton<PlayerData>.Instance.BangChiState)
            BangChi.SetActive(false);
        else
            BangChi.SetActive(true);
    }
    public void Btn_NoBangChi()
    {
        BangChi.GetComponent<BangChi>().Btn_x();
    }
	//////
	//시간
	//////
	IEnumerator C_PlayTime()
	{
        // Runs every frame once Start has started it. Every timer here adds
        // Time.unscaledDeltaTime, so setting timeScale to 0 does not stop them, and each timer
        // resets to zero when it crosses its limit.
        ObscuredBool nextDay = false;
        ObscuredFloat AutoLvUpTimer = 0f;
        // The BangChi object is forced on once PlayerData.BangChiTime reaches this many seconds.
        ObscuredFloat bangchiLimit = 300f;
        float OneSecond = 0;
		float FreecheckTime = 0;
		ObscuredFloat minute = 0;
		ObscuredFloat logoutTime = 0;
		ObscuredFloat tournament_rank_timer = 0;
		
		//분,시,초 타입
		if((int)CSingleton<DataManager>.Instance.m_PlayTimeDay <= 0 && 
			(int)CSingleton<DataManager>.Instance.m_PlayTimeHour <= 0 &&
			(int)CSingleton<DataManager>.Instance.m_PlayTimeMinute <= 0){
			// If DataManager holds no day, hour or minute yet, they are derived from the PlayTime
			// timestamp; otherwise the DataManager values win and PlayTime is rebuilt from them.
			ObscuredInt[] times = m_Timer.PlayTimeString(CSingleton<PlayerData>.Instance.PlayTime);
			CSingleton<DataManager>.Instance.m_PlayTimeDay = times[0];
			CSingleton<DataManager>.Instance.m_PlayTimeHour = times[1];
			CSingleton<DataManager>.Instance.m_PlayTimeMinute = times[2];
		}else{
			ObscuredInt[] times = {CSingleton<DataManager>.Instance.m_PlayTimeDay, CSingleton<DataManager>.Instance.m_PlayTimeHour, CSingleton<DataManager>.Instance.m_PlayTimeMinute};
			CSingleton<PlayerData>.Instance.PlayTime = m_Timer.DateToTimestamp(times);
		}
		
		// The same rule syncs the neglect-time fields with TotalWaitTime.
		if((int)CSingleton<DataManager>.Instance.m_NeglectTimeDay <= 0 &&
		   (int)CSingleton<DataManager>.Instance.m_NeglectTimeHour <= 0 &&
		   (int)CSingleton<DataManager>.Instance.m_NeglectTimeMinute <= 0){
			ObscuredInt[] times = m_Timer.PlayTimeString(CSingleton<PlayerData>.Instance.TotalWaitTime);			
			CSingleton<DataManager>.Instance.m_NeglectTimeDay = times[0];
			CSingleton<DataManager>.Instance.m_NeglectTimeHour = times[1];
			CSingleton<DataManager>.Instance.m_NeglectTimeMinute = times[2];
		}else{			
			ObscuredInt[] times = {CSingleton<DataManager>.Instance.m_NeglectTimeDay, CSingleton<DataManager>.Instance.m_NeglectTimeHour, CSingleton<DataManager>.Instance.m_NeglectTimeMinute};
			CSingleton<PlayerData>.Instance.TotalWaitTime = m_Timer.DateToTimestamp(times);
		}
		
		// Counts whole seconds toward the next play-time minute. At 60 the minute advances,
		// minutes roll into hours at 60 and hours into days at 24, so 0d 23h 59m plus 60 seconds
		// becomes 1d 0h 0m.
		ObscuredInt secondsThisMinute = 0;
		
		while(true)
		{	

			IsPlay = true;

			// While auto level-up is on, LowLvCheack runs once per second of unscaled time, and it
			// upgrades at most one hero per call.
			if((bool)Item.Instance.m_AutoLvUpFlag){
				AutoLvUpTimer += Time.unscaledDeltaTime;
				if(AutoLvUpTimer >= 1){
					AutoLvUpTimer = 0;
					LowLvCheack();
				}
			}

            // At or above the limit the BangChi object is shown and the time stops growing; below
            // the limit it grows by frame time unless DataManager's BangchiKing flag is open.
            if (CSingleton<PlayerData>.Instance.BangChiTime >= bangchiLimit)
            {
                if (!BangChi.activeSelf)
                    BangChi.SetActive(true);
            }
            else
            {
				if(!CSingleton<DataManager>.Instance.m_BangchiKingOpen){
					CSingleton<PlayerData>.Instance.BangChiTime += Time.unscaledDeltaTime;
				}
            }

            // Server time is read every frame, but it is only stored as OffLineTime every 10
            // seconds further down.
            ObscuredInt currentTime = CSingleton<ServerSource>.Instance.GetCurrentTime();
			//1초마다 플레이 시간 증가
			OneSecond += Time.unscaledDeltaTime;
            // Once per second: PTsvae and PlayTime each rise by 1, the dungeon door sprite is
            // refreshed and the ad button state is rechecked.
            if (OneSecond >= 1)
            {
                OneSecond = 0;
                CSingleton<PlayerData>.Instance.PTsvae += 1;
                CSingleton<PlayerData>.Instance.PlayTime += 1;
                
				//널문 체크
				DunjeonLightOn();
				
				CheckAdsBtnState();

				secondsThisMinute++;
				if(secondsThisMinute >= 60) {
					secondsThisMinute = 0;
					
					CSingleton<DataManager>.Instance.m_PlayTimeMinute++;
					if(CSingleton<DataManager>.Instance.m_PlayTimeMinute >= 60) {
						CSingleton<DataManager>.Instance.m_PlayTimeMinute = 0;
						CSingleton<DataManager>.Instance.m_PlayTimeHour++;
						if(CSingleton<DataManager>.Instance.m_PlayTimeHour >= 24) {
							CSingleton<DataManager>.Instance.m_PlayTimeHour = 0;
							CSingleton<DataManager>.Instance.m_PlayTimeDay++;
						}
					}
				}
			}

			logoutTime += Time.unscaledDeltaTime;
			if(logoutTime >= 10f){
				CSingleton<DataManager>.Instance.OffLineTime = currentTime;
				logoutTime = 0;
			}
			
			FreecheckTime += Time.unscaledDeltaTime;
			// FreeCheck.FreeAArmor runs every 15 seconds.
			if (FreecheckTime >= 15)
			{
				FreeCheck.Instance.FreeAArmor();
				FreecheckTime = 0;
			}

			minute += Time.unscaledDeltaTime;
			// Every 60 seconds mission 6 of type "D" is updated. In its callback, once PTsvae has
			// counted 3600 one-second steps it is reset, and missions 8 "W" and then 3 "I" are
			// updated one after the other.
			if(minute >= 60){
				minute = 0;
				GameDataManager.UpdateMission((ObscuredInt)6, (ObscuredString) "D" ,() =>{
					if((float)CSingleton<PlayerData>.Instance.PTsvae >= 3600){
						CSingleton<PlayerData>.Instance.PTsvae = 0;
						GameDataManager.UpdateMission((ObscuredInt)8, (ObscuredString) "W" ,() => {
							GameDataManager.UpdateMission((ObscuredInt)3, (ObscuredString) "I" ,null);
						});
					}
				});
			}

			// The tournament rank is refreshed every 300 seconds, but only while a tournament is
			// running.
			if(CSingleton<DataManager>.Instance.m_PlayingTournament){
				tournament_rank_timer += Time.unscaledDeltaTime;
				
				if(tournament_rank_timer >= 300){
					tournament_rank_timer = 0;
					TournamentManager.Instance.GetUserRank();
				}
			}

			// Waits one frame, so every timer above advances once per rendered frame.
			yield return null;
		}
	}

	public void Start ()
	{
		// The prologue synopsis appears only while StoryPrologue is false; its completion action
		// sets the flag so it is not shown again.
		if(!(bool)CSingleton<PlayerData>.Instance.StoryPrologue){
			Instance.OpenStorySynop("synop1", () => {				
				CSingleton<PlayerData>.Instance.StoryPrologue = true;
			});
		}

		// cpopup is obtained here rather than in Awake, so every popup path in this class needs
		// Start to have run first.
		cpopup = CpopupManager.Instance.Call ();
		cpopup.SetWidget(570, 380);

		// IsPlay is only set inside C_PlayTime, so this guard stops a second loop from starting if
		// the loop has already run.
		if (!(bool)IsPlay){
			StartCoroutine (C_PlayTime ());
		}
		
		//사운드 설정
		SetSound ();
		SoundGM.Instance.SoundOFF (true);
		SoundGM.Instance.CallBmgNormal ();

		DisableSystemUI.DisableNavUI ();
		Screen.SetResolution (Screen.width, Screen.height, true);	
		Time.timeScale = 1f;
		
		//팀스킬 해금 함수
		TeamSkillManager ();
		
		//Lock 세팅
		InitCharLock ();
		
		//라벨 출력
		Label_Gold_Print ();
		Label_StagePrint ();
		Label_Dia_Print ();
		Print_Honor ();
		Label_Key_Print ();
		Label_RebirthLV_Print ();
		
		// Each hero gets its armor look from slot 0 to 4 of NowArmorIdx and NowArmorFlag, in K, S,
		// A, W, D order.
		KnightCharChange.GetComponent<CharChange>().Change("K", CSingleton<PlayerData>.Instance.NowArmorIdx[0], CSingleton<PlayerData>.Instance.NowArmorFlag[0]);
		AssassinCharChange.GetComponent<CharChange>().Change("S", CSingleton<PlayerData>.Instance.NowArmorIdx[1], CSingleton<PlayerData>.Instance.NowArmorFlag[1]);
		ArcherCharChange.GetComponent<CharChange>().Change("A", CSingleton<PlayerData>.Instance.NowArmorIdx[2], CSingleton<PlayerData>.Instance.NowArmorFlag[2]);
		WizardCharChange.GetComponent<CharChange>().Change("W", CSingleton<PlayerData>.Instance.NowArmorIdx[3], CSingleton<PlayerData>.Instance.NowArmorFlag[3]);
		DoctorCharChange.GetComponent<CharChange>().Change("D", CSingleton<PlayerData>.Instance.NowArmorIdx[4], CSingleton<PlayerData>.Instance.NowArmorFlag[4]);
		
		// Swords are applied after armor, using the same slot order from NowSwordIdx and
		// NowSwordFlag.
		KnightCharChange.GetComponent<CharChange>().ReplaceSword ("K", CSingleton<PlayerData>.Instance.NowSwordIdx[0], CSingleton<PlayerData>.Instance.NowSwordFlag[0]);
		AssassinCharChange.GetComponent<CharChange>().ReplaceSword ("S", CSingleton<PlayerData>.Instance.NowSwordIdx[1], CSingleton<PlayerData>.Instance.NowSwordFlag[1]);
		ArcherCharChange.GetComponent<CharChange>().ReplaceSword ("A", CSingleton<PlayerData>.Instance.NowSwordIdx[2], CSingleton<PlayerData>.Instance.NowSwordFlag[2]);
		WizardCharChange.GetComponent<CharChange>().ReplaceSword ("W", CSingleton<PlayerData>.Instance.NowSwordIdx[3], CSingleton<PlayerData>.Instance.NowSwordFlag[3]);
		DoctorCharChange.GetComponent<CharChange>().ReplaceSword ("D", CSingleton<PlayerData>.Instance.NowSwordIdx[4], CSingleton<PlayerData>.Instance.NowSwordFlag[4]);
		
		//펫 스킬
		CSingleton<PlayerData>.Instance.ApetSkill = false;
		CSingleton<PlayerData>.Instance.SpetSkill = false;
		CSingleton<PlayerData>.Instance.WpetSkill = false;

		//팀 보호막
		CSingleton<PlayerData>.Instance.TeamShield = 0;
		
		StartCoroutine(C_SoundTimer());
		
		// Enemy and each of its five heroes are started explicitly from here, after the labels and
		// gear above are set.
		Enemy.Instance.CustomStart ();
		Enemy.Instance.knight.CustomStart ();
		Enemy.Instance.assassin.CustomStart ();
		Enemy.Instance.archer.CustomStart ();
		Enemy.Instance.wizard.CustomStart ();
		Enemy.Instance.doctor.CustomStart ();

		//펫스킨
		for(ObscuredInt i = 0; i < 5; i++){
			// Caches the sprite, sprite animation and Animator of each of the first five pet
			// skins, so m_PetSkins needs at least five entries.
			m_PetImages[i] = m_PetSkins[i].GetComponent<UISprite>();
			m_PetAnimations[i] = m_PetSkins[i].GetComponent<UISpriteAnimation>();
			m_PetAnimators[i] = m_PetSkins[i].GetComponent<Animator>();
		}

		// Pet skins are only applied when a pet is equipped; otherwise the pet object keeps its
		// scene state.
		if((int)CSingleton<PlayerData>.Instance.EquipedPet > 0){
			SetPetSkins();
		}

		Tutorial.Instance.CustomStart ();
		StartCoroutine (C_timer ());
		
		// A BestStage above 40 updates mission 5 "S" every time the scene starts.
		if((int)CSingleton<PlayerData>.Instance.BestStage > 40){
			GameDataManager.UpdateMission((ObscuredInt)5, (ObscuredString) "S" ,null);
		}


		//공통 유물 setlv
		GameDataManager.SetAncientRelicLv();
		GameDataManager.SetLegendRelicLv();

		// 광고 변수
		CSingleton<DataManager>.Instance.m_DiaAdCnt = (int)CSingleton<PlayerData>.Instance.BestStage/100;
		// Both ad counters come from BestStage by integer division: a best stage of 1234 gives 12
		// dia ads and 2 honor ads.
		CSingleton<DataManager>.Instance.m_HonorAdCnt = (int)CSingleton<PlayerData>.Instance.BestStage/500;

		// The local event list is replaced only when DataManager has events; otherwise its earlier
		// contents are kept.
		if(CSingleton<DataManager>.Instance.m_OperationEventLists.Count > 0){
			m_OperationEventList.Clear ();
			for(ObscuredInt i = 0; i < CSingleton<DataManager>.Instance.m_OperationEventLists.Count; i++){
				m_OperationEventList.Add(CSingleton<DataManager>.Instance.m_OperationEventLists [i]);
			}
		}

		// Sets the ad button state before the first per-second refresh in C_PlayTime.
		CheckAdsBtnState();

		//타이머 시작
		CSingleton<TimeManager>.Instance.ExecuteTimer ();

		// Starts the server request chain last, so labels and cpopup are ready by the time its
		// callbacks show popups.
		CheckBug ();
	}

	private void SetSound(){
		SoundGM.Instance.Mute(CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetBool("SoundFlag"));
	}

	//루렛 타이머 초기화시 new icon 체크
	public void SetRouletteNewIcon(ObscuredBool flag){
		m_RouletteNewIcon.SetActive (flag);
	}

	public void ShowBlockPopup(){
		// Freezes scaled game time behind the block popup; C_PlayTime keeps running because it
		// uses unscaled time.
		Time.timeScale = 0;
		m_BlockPopup.SetActive (true);
	}
	
	void CheckBug()
	{
		// Stays false unless the check succeeds and its flag field is above 0, so a failed request
		// lets registration go ahead.
		ObscuredBool isBlocked = false;

		WWWForm bugForm = new WWWForm ();
		bugForm.AddField ("user_id", CSingleton<PlayerData>.Instance.id);

		CSingleton<CNetworkManager>.Instance.POST ("http://game-server.example/check_bugs.php", bugForm, (WWW www) => {
			if(www != null && www.error == null){

				JSONNode jsonNode = JSON.Parse(www.text);
				ObscuredInt flag = jsonNode["flag"].AsInt;
				if(flag > 0){
					isBlocked = true;
				}
			}

		// This branch runs inside the first request's callback. A blocked player gets the block
		// popup; otherwise the user is registered, and only a successful registration continues
		// the chain to SendUserState.
		if(isBlocked){
			if(cpopup._isActive){
				cpopup.Hide();
			}
			ShowBlockPopup();
		}else{
			WWWForm form = new WWWForm ();
			form.AddField ("user_id", CSingleton<PlayerData>.Instance.id);
			form.AddField ("version", CSingleton<PlayerData>.Instance.m_GameVersion);
			form.AddField ("nation", Application.systemLanguage.ToString());
			
			CSingleton<CNetworkManager>.Instance.POST ("http://game-server.example/idle_data/register_user.php", form, (WWW join_www) => {
				if(join_www != null && join_www.error == null){
					SendUserState();
				}
			},  cpopup, false, true);
		}
		}, cpopup, false, true);
	}

	private void SendUserState(){		
		
		WWWForm form = new WWWForm ();
		form.AddField ("user_id", CSingleton<PlayerData>.Instance.id);
		form.AddField ("stage", (int)CSingleton<PlayerData>.Instance.BestStage);
		form.AddField ("dia", (int)CSingleton<PlayerData>.Instance.Dia);
		form.AddField ("honor", (int)CSingleton<PlayerData>.Instance.Honor);
		form.AddField ("rebirth", (int)CSingleton<PlayerData>.Instance.Rebirth);

		// Play time uses the DataManager values unless all three are zero or less, in which case
		// they are derived from PlayTime, the same rule used at the start of C_PlayTime.
		ObscuredInt day = 0,
		hour = 0,
		minute = 0;
		
		if((int)CSingleton<DataManager>.Instance.m_PlayTimeDay <= 0 && 
			(int)CSingleton<DataManager>.Instance.m_PlayTimeHour <= 0 &&
			(int)CSingleton<DataManager>.Instance.m_PlayTimeMinute <= 0){
			ObscuredInt[] times = m_Timer.PlayTimeString(CSingleton<PlayerData>.Instance.PlayTime);
			day = times[0];
			hour = times[1];
			minute = times[2];
		}else{
			day = CSingleton<DataManager>.Instance.m_PlayTimeDay;
			hour = CSingleton<DataManager>.Instance.m_PlayTimeHour;
			minute = CSingleton<DataManager>.Instance.m_PlayTimeMinute;
		}
		
		// Sent as day.hour.minute, so 2 days 5 hours 30 minutes becomes "2.5.30".
		ObscuredString playtime = CSingleton<StringManager>.Instance.Concat(day.ToString(), ".", hour.ToString(), ".", minute.ToString());
		form.AddField ("playtime", playtime);

		// Only a successful stat update moves the chain on to CheckPostCount.
		CSingleton<CNetworkManager>.Instance.POST ("http://game-server.example/idle_data/update_user_stat.php", form, (WWW www) => {
			if(www != null && www.error == null){
				CheckPostCount();
			}
		},  cpopup, false, true);
	}

	void CheckPostCount(){

		WWWForm form = new WWWForm ();
		form.AddField ("user_id", CSingleton<PlayerData>.Instance.id);

		CSingleton<CNetworkManager>.Instance.POST ("http://game-server.example/post/get_user_post.php", form, (WWW www) => {
			if(www != null && www.error == null){	
				
				JSONNode node = JSON.Parse(www.text);
				ObscuredBool isNewPost = false;
				// Any post whose open_flag is "N" counts as unread and turns the badge on; an
				// empty list leaves the badge off.
				for(ObscuredInt i = 0; i < node["post_list"].Count; i++){
					//읽지 않은 우편 체크
					if(CSingleton<StringManager>.Instance.Compare(node["post_list"][i]["open_flag"].Value, "N")){
						isNewPost = true;
						break;
					}
				}
				m_PostNewIcon.SetActive(isNewPost);

				// DailyReward runs only after a successful post check, which is the last step of
				// the chain started by CheckBug.
				DailyReward();
			}
		},  cpopup, false, true);
	}

	void DailyReward(){
		
		ObscuredInt purchased_dia = 0; //0이면 미구입, 1이상이면 구입
		ObscuredInt purchased_honor = 0;
		ObscuredInt purchased_dia_day = 0;
		ObscuredInt purchased_honor_day = 0;

		// GetDailyData reports whether today's daily record exists. A res above 0 reads the stored
		// purchase fields and calls Thirtiethday1 and Thirtiethday2; otherwise ReceiveDailyReward
		// creates the record, and its reply, which uses remained_ field names, feeds MonthPack1
		// and then MonthPack2.
		Instance.GetDailyData ((JSONNode args) => 
		                       {
			if(args["res"].AsInt > 0){
				
				purchased_dia = (args["purchased_dia"].AsInt > 0 ? args["purchased_dia"].AsInt : 0);
				purchased_honor = (args["purchased_honor"].AsInt > 0 ? args["purchased_honor"].AsInt : 0);
				// A remaining day count is taken only for a bought pack; an unbought pack gets -1
				// days.
				purchased_dia_day = (purchased_dia > 0 ? args["remain_dia_day"].AsInt : -1);
				purchased_honor_day = (purchased_honor > 0 ? args["remain_honor_day"].AsInt : -1);

				if(purchased_dia > 0){
					ServerBrigde.Instance.EvnetMonthPack2Over ();
				}

				if(purchased_honor > 0){
					ServerBrigde.Instance.EvnetMonthPack1Over ();
				}
				
				ServerBrigde.Instance.Thirtiethday1 (purchased_honor, purchased_honor_day);
				
				ServerBrigde.Instance.Thirtiethday2 (purchased_dia, purchased_dia_day); 
			}else{				
				Instance.ReceiveDailyReward((JSONNode temp) => {					
					// In this branch a missing field counts as 0, while the branch above turns any
					// value of 0 or less into 0.
					purchased_dia = (temp["purchased_dia"] != null ? temp["purchased_dia"].AsInt : 0);
					purchased_honor = (temp["purchased_honor"] != null ? temp["purchased_honor"].AsInt : 0);
					purchased_dia_day = (purchased_dia > 0 ? temp["remained_dia_date"].AsInt : -1);
					purchased_honor_day = (purchased_honor > 0 ? temp["remained_honor_date"].AsInt : -1);

					if(purchased_dia > 0){
						ServerBrigde.Instance.EvnetMonthPack2Over ();
					}
					
					if(purchased_honor > 0){
						ServerBrigde.Instance.EvnetMonthPack1Over ();
					}

					ServerBrigde.Instance.MonthPack1(purchased_honor , purchased_honor_day, () => {
						ServerBrigde.Instance.MonthPack2(purchased_dia , purchased_dia_day, () => {						
						});
					});
				});
			}	                     	
		});

		// The event popups start right away and do not wait for the daily-data requests above to
		// finish.
		StartCoroutine(SetOperationEventState());
	}
	
	public void InActivePostIcon(){
		m_PostNewIcon.SetActive (false);
	}

	IEnumerator SetOperationEventState(){

		if(m_OperationEventList.Count > 0){

			// Takes the newest event, the last one in the list; its dictionary must hold both
			// "event_idx" and "end_time" keys.
			Dictionary<string, int> dict = m_OperationEventList[m_OperationEventList.Count - 1];

			ObscuredString event_name = string.Empty;

			// event_idx values 1 to 5 each pick a message key; any other value leaves event_name
			// empty.
			switch(dict["event_idx"]){

			case 1:
				//솔로잉
				event_name = "str_event_reward_solo";
				break;
				
			case 2:
				//마일리지
				event_name = "str_event_reward_mileage";
				break;
				
			case 3:
				//대회
				event_name = "str_event_reward_tournament";
				break;
				
			case 4:
				//광고
				event_name = "str_event_reward_ads";
				break;

			case 5:
				//환생교환소
				event_name = "str_event_reward_rebirth";
				break;			
			}

			cpopup.SetBtnLabel(string.Empty, string.Empty, CSingleton<StringManager>.Instance.GetString("Popup_CONFIRM"));
			
			// Seconds left until end_time. The itemtimer result is read with element 2 as hours, 0
			// as minutes and 1 as seconds, each padded to two digits.
			ObscuredFloat distance = (float)(dict["end_time"] - CSingleton<ServerSource>.Instance.GetCurrentTime());
			ObscuredInt[] times = m_Timer.itemtimer (distance);
			ObscuredString hour = CSingleton<StringManager>.Instance.SetZero(times[2], 2);
			ObscuredString minute = CSingleton<StringManager>.Instance.SetZero(times[0], 2);
			ObscuredString second = CSingleton<StringManager>.Instance.SetZero(times[1], 2);

			// Either button removes the shown event and sets distance to 0, which ends this
			// countdown at its next check, then starts a new coroutine for the next event, so
			// events appear from last to first.
			cpopup.Init(CPopup.TYPE.CONFIRM, CSingleton<StringManager>.Instance.GetString("str_title_event"), CSingleton<StringManager>.Instance.Concat(CSingleton<StringManager>.Instance.GetString(event_name),"\n( ", string.Format(CSingleton<StringManager>.Instance.GetString("str_dungeon_next_enter"), hour, minute, second)," )"), null, null, () => {
				cpopup.Hide();
				m_OperationEventList.RemoveAt(m_OperationEventList.Count - 1);
				distance = 0;
				StartCoroutine(SetOperationEventState());
			}, () => {
				cpopup.Hide();
				m_OperationEventList.RemoveAt(m_OperationEventList.Count - 1);
				distance = 0;
				StartCoroutine(SetOperationEventState());
			});
			
			// Rewrites the popup text once per real second and counts distance down by 1; if
			// end_time has already passed, the loop is skipped and the first text stays.
			while(distance > 0){
				times = m_Timer.itemtimer (distance);
				hour = CSingleton<StringManager>.Instance.SetZero(times[2], 2);
				minute = CSingleton<StringManager>.Instance.SetZero(times[0], 2);
				second = CSingleton<StringManager>.Instance.SetZero(times[1], 2);
				cpopup._msg.text = CSingleton<StringManager>.Instance.Concat(CSingleton<StringManager>.Instance.GetString(event_name), "\n( ", string.Format(CSingleton<StringManager>.Instance.GetString("str_dungeon_next_enter"), hour, minute, second), " )");
			    yield return new WaitForSecondsRealtime(1f);
				distance -= 1;
			}
		}
	}
    //펫스킨 변화
    public void SetPetSkins()
    {
		// Skins appear only when all five pet values are above 0 and a pet is equipped. The shop
		// entry's path builds each sprite name: a path of "x" gives "x_K_1" for the knight and the
		// animation prefix "x_K_".
		if((int)CSingleton<PlayerData>.Instance.KPet > 0 && 
		   (int)CSingleton<PlayerData>.Instance.SPet > 0 && 
		   (int)CSingleton<PlayerData>.Instance.APet > 0 && 
		   (int)CSingleton<PlayerData>.Instance.WPet > 0 && 
		   (int)CSingleton<PlayerData>.Instance.DPet > 0){
			if((int)CSingleton<PlayerData>.Instance.EquipedPet > 0){
				m_PetObj.SetActive(true);
				ObscuredString[] jobNameArray = {"K", "S", "A", "W", "D"}; 
				Dictionary<string, string> dict = GameDataManager.GetPetShopListByNo(CSingleton<PlayerData>.Instance.EquipedPet);
				for(ObscuredInt i = 0; i < jobNameArray.Length; i++){
					m_PetImages[i].spriteName = CSingleton<StringManager>.Instance.Concat(dict["path"], "_", jobNameArray[i], "_1");
					m_PetAnimations[i].namePrefix = CSingleton<StringManager>.Instance.Concat(dict["path"], "_", jobNameArray[i], "_");
				}
			}else{
				m_PetObj.SetActive(false);
			}
			// Each pet's parent object is hidden while the matching hero's die flag is set.
			m_PetParents[0].SetActive(CSingleton<PlayerData>.Instance.KDieflag ? false : true);
			m_PetParents[1].SetActive(CSingleton<PlayerData>.Instance.SDieflag ? false : true);
			m_PetParents[2].SetActive(CSingleton<PlayerData>.Instance.ADieflag ? false : true);
			m_PetParents[3].SetActive(CSingleton<PlayerData>.Instance.WDieflag ? false : true);
			m_PetParents[4].SetActive(CSingleton<PlayerData>.Instance.DDieflag ? false : true);
		}else{
			m_PetObj.SetActive(false);
		}
    }
    //펫스킨 애니메이션
    public void SetPetAnimations(ObscuredBool flag)
    {
		// Only the animators of living heroes get the Run value. Stopping (flag false) also resets
		// every skin's local rotation and position.
		if((int)CSingleton<PlayerData>.Instance.EquipedPet > 0){
			for(ObscuredInt i = 0; i < m_PetAnimators.Length; i++){
				if(i == 0 && !CSingleton<PlayerData>.Instance.KDieflag)
				{
					m_PetAnimators[i].SetBool("Run", flag);
				}
				if(i == 1 && !CSingleton<PlayerData>.Instance.SDieflag)
				{
					m_PetAnimators[i].SetBool("Run", flag);
				}
				if(i == 2 && !CSingleton<PlayerData>.Instance.ADieflag)
				{
					m_PetAnimators[i].SetBool("Run", flag);
				}
				if(i == 3 && !CSingleton<PlayerData>.Instance.WDieflag)
				{
					m_PetAnimators[i].SetBool("Run", flag);
				}
				if(i == 4 && !CSingleton<PlayerData>.Instance.DDieflag)
				{
					m_PetAnimators[i].SetBool("Run", flag);
				}
			} 
			for(ObscuredInt i = 0; i < m_PetSkins.Length; i++){
				if(!flag){
					m_PetSkins[i].transform.localRotation = Quaternion.identity;
					m_PetSkins[i].transform.localPosition = Vector3.zero;
				}
			}
		}
    }
	IEnumerator C_SoundTimer()
	{
		yield return new WaitForSeconds (0.01f);
		SoundGM.Instance.CallItem ();
	}
	
	IEnumerator C_timer()
	{
		// This delay uses scaled time, so it does not finish while timeScale is 0.
		yield return new WaitForSeconds (0.1f);
		MemoryPool.Instance.CallWeaponEffect ();
		
		//3초 지난 후에 처형 가능
		CSingleton<PlayerData>.Instance.Skill3second = false;
	}
	
	//스테이지 라벨
	public void Label_StagePrint()
	{
		// Each refresh of the stage label also clears Enemy's move flag.
		Enemy.Instance.m_MoveFlag = false;
		ObscuredInt stage = 0;
		stage = CSingleton<PlayerData>.Instance.Stage;
		
		// Every tenth stage, such as 30 or 40, is tinted gold; all other stages are white.
		if(stage % 10 == 0)
			Label_Stage.color = new Color(0.8f, 0.7f, 0.2f);
		else
			Label_Stage.color = new Color(1,1,1);
		
		Label_Stage.fontSize = 30;
		Label_Stage.transform.localPosition = new Vector3(0, 1f, 0);
		
		// Stages above 30000 show an infinity sign instead of the number.
		if((int)CSingleton<PlayerData>.Instance.Stage <= 30000){
			Label_Stage.text = string.Format(CSingleton<StringManager>.Instance.GetString("str_stage_label"), stage.ToString());
		}else{
			Label_Stage.text = "∞";
		}

	}
	
	//골드 라벨
	public void Label_Gold_Print()
	{
		// Gold below 1 shows "0"; larger amounts are shortened by ABCPrint.Calcul.
		if(CSingleton<PlayerData>.Instance.Gold < 1){
			Label_Gold.text = "0";
		}else {
			Label_Gold.text = abcprint.Calcul(CSingleton<PlayerData>.Instance.Gold);
		}
		
		// Adds up the next level-up cost of each hero that is unlocked and has power above 0.
		ObscuredDouble totalPrice = 0.0f;
		if((bool)Enemy.Instance.knight.UpLockFlag && (int)CSingleton<PlayerData>.Instance.KPower > 0){
			totalPrice += Enemy.Instance.knight.GoldCost ();
		}
		
		if((bool)Enemy.Instance.assassin.UpLockFlag && (int)CSingleton<PlayerData>.Instance.SPower > 0){
			totalPrice += Enemy.Instance.assassin.GoldCost ();
		}
		
		if((bool)Enemy.Instance.archer.UpLockFlag && (int)CSingleton<PlayerData>.Instance.APower > 0){
			totalPrice += Enemy.Instance.archer.GoldCost ();
		}
		
		if((bool)Enemy.Instance.wizard.UpLockFlag && (int)CSingleton<PlayerData>.Instance.WPower > 0){
			totalPrice += Enemy.Instance.wizard.GoldCost ();
		}
		
		if((bool)Enemy.Instance.doctor.UpLockFlag && (int)CSingleton<PlayerData>.Instance.DPower > 0){
			totalPrice += Enemy.Instance.doctor.GoldCost ();
		}
		
		// The all-level-up lock is updated only when all five heroes have power: it is hidden when
		// Gold covers the summed cost and shown otherwise. If any hero has no power, it is left as
		// it was.
		if((int)CSingleton<PlayerData>.Instance.KPower > 0 && (int)CSingleton<PlayerData>.Instance.SPower > 0 && (int)CSingleton<PlayerData>.Instance.APower > 0 && (int)CSingleton<PlayerData>.Instance.WPower > 0 && (int)CSingleton<PlayerData>.Instance.DPower > 0){
			if(totalPrice <= CSingleton<PlayerData>.Instance.Gold)
			{
				AllLvUpLock.SetActive(false);
			}else
			{
				AllLvUpLock.SetActive(true);
			}
		}
	}
	
	//다이아 라벨
	public void Label_Dia_Print()
	{
		// The explicit "0" branch is needed because the "###,###" format prints an empty string
		// for zero.
		if(CSingleton<PlayerData>.Instance.Dia == 0){
			Label_Dia.text = "0";
		}else {
			Label_Dia.text = CSingleton<PlayerData>.Instance.Dia.ToString("###,###");
		}
		
	}
	
	//열쇠 라벨
	public void Label_Key_Print()
	{
		// Both key labels get the same text; the relic costs are then recalculated for the new key
		// count.
		if(CSingleton<PlayerData>.Instance.Key == 0.0f){
			Label_Key[0].text = "0";
			Label_Key[1].text = "0";
		}else {
			Label_Key[0].text = abcprint.Calcul(CSingleton<PlayerData>.Instance.Key);
			Label_Key[1].text = abcprint.Calcul(CSingleton<PlayerData>.Instance.Key);
		}
		
		RELIC.GetComponent<Relic>().initCost ();
	}
	
	//명예 라벨
	public void Print_Honor(){
		for(int i = 0; i < Label_Honor.Length; i++){
			// As with dia, a zero honor value needs the explicit "0" because "###,###" prints
			// nothing for zero.
			if(CSingleton<PlayerData>.Instance.Honor == 0){
				Label_Honor[i].text = "0";
			}else {
				Label_Honor[i].text = CSingleton<PlayerData>.Instance.Honor.ToString("###,###");
			}
		}
		
	}

	//환생단계 라벨
	public void Label_RebirthLV_Print()
	{
		Label_Rebirth.text = CSingleton<PlayerData>.Instance.Rebirth.ToString();
	}

	//팀스킬 해금
	public void TeamSkillManager(){

		// A team skill stays unlocked once its flag is 1. Otherwise it unlocks when Stage is above
		// 80, 180 or 280, and only a fresh unlock lights it and sets its stage label, so stage 81
		// unlocks the first skill and stage 80 does not.
		if((int)CSingleton<PlayerData>.Instance.TeamSkill1 == 1){
			LockTeamSkill[0].SetActive(false);
		}else{
			if((int)CSingleton<PlayerData>.Instance.Stage > 80) {
				LockTeamSkill[0].SetActive(false);
				CSingleton<PlayerData>.Instance.TeamSkill1 = 1;
				TeamSkillLight[0].SetActive(true);
				m_LabelTeamSkillStage[0].text = string.Format(CSingleton<StringManager>.Instance.GetString("str_team_skill_stage"), 80);
			}
		}

		if((int)CSingleton<PlayerData>.Instance.TeamSkill2 == 1){
			LockTeamSkill[1].SetActive(false);
		}else{
			if((int)CSingleton<PlayerData>.Instance.Stage > 180) {
				LockTeamSkill[1].SetActive(false);
				CSingleton<PlayerData>.Instance.TeamSkill2 = 1;
				TeamSkillLight[1].SetActive(true);
				m_LabelTeamSkillStage[1].text = string.Format(CSingleton<StringManager>.Instance.GetString("str_team_skill_stage"), 180);
			}
		}

		if((int)CSingleton<PlayerData>.Instance.TeamSkill3 == 1){
			LockTeamSkill[2].SetActive(false);
		}else{
			if((int)CSingleton<PlayerData>.Instance.Stage > 280) {
				LockTeamSkill[2].SetActive(false);
				CSingleton<PlayerData>.Instance.TeamSkill3 = 1;
				TeamSkillLight[2].SetActive(true);
				m_LabelTeamSkillStage[2].text = string.Format(CSingleton<StringManager>.Instance.GetString("str_team_skill_stage"), 280);
			}
		}
	}
	
	//영웅 Lock
	private void InitCharLock(){
		// Locks are only switched on here, for each non-knight hero whose power is 0; CallCharLock
		// switches them off. Indexes 0 to 3 map to S, A, W and D.
		if((int)CSingleton<PlayerData>.Instance.SPower == 0){
			CharLock[0].SetActive(true);
		}
		
		if((int)CSingleton<PlayerData>.Instance.APower == 0){
			CharLock[1].SetActive(true);
		}
		
		if((int)CSingleton<PlayerData>.Instance.WPower == 0){
			CharLock[2].SetActive(true);
		}
		
		if((int)CSingleton<PlayerData>.Instance.DPower == 0){
			CharLock[3].SetActive(true);
		}
	}
	
	//영웅 Lock 해제
	public void CallCharLock(ObscuredString job)
	{
		// Any other job string, including "K", changes nothing.
		if(job == "S"){ CharLock[0].SetActive(false); }
		
		if(job == "A"){ CharLock[1].SetActive(false); }
		
		if(job == "W"){ CharLock[2].SetActive(false); }
		
		if(job == "D"){ CharLock[3].SetActive(false); }
	}
	
	private void LowLvCheack() 
	{
		// Locked heroes get 999999 so they sort last; after sorting, tempLv[0] is the lowest power
		// among unlocked heroes.
		int[] tempLv = new int[5];
		
		if((bool)Enemy.Instance.knight.UpLockFlag){
			tempLv[0] = (int)CSingleton<PlayerData>.Instance.KPower;
		}else{
			tempLv[0] = 999999; 
		}
		
		if((bool)Enemy.Instance.assassin.UpLockFlag){
			tempLv[1] = (int)CSingleton<PlayerData>.Instance.SPower;
		}else{
			tempLv[1] = 999999; 
		}
		
		if((bool)Enemy.Instance.archer.UpLockFlag){
			tempLv[2] = (int)CSingleton<PlayerData>.Instance.APower;
		}else{
			tempLv[2] = 999999; 		
		}
		
		if((bool)Enemy.Instance.wizard.UpLockFlag){
			tempLv[3] = (int)CSingleton<PlayerData>.Instance.WPower;
		}else{
			tempLv[3] = 999999; 
		}
		
		if((bool)Enemy.Instance.doctor.UpLockFlag){
			tempLv[4] = (int)CSingleton<PlayerData>.Instance.DPower;
		}else{
			tempLv[4] = 999999; 
		}
		
		// The first hero in K, S, A, W, D order whose power equals that minimum and who is
		// unlocked is upgraded if Gold covers CostReturn. For example, with K at 10, S at 5 but
		// locked and A at 5, S is skipped and A is upgraded.
		Array.Sort(tempLv);
		
		//슬롯에 따른 비용 체크
		if(tempLv[0] == (int)CSingleton<PlayerData>.Instance.KPower && (bool)Enemy.Instance.knight.UpLockFlag)
		{
			if(Enemy.Instance.knight.CostReturn() <= CSingleton<PlayerData>.Instance.Gold)
			{
				Enemy.Instance.knight.UpgradPowerAuto();
			}
		}else if(tempLv[0] == (int)CSingleton<PlayerData>.Instance.SPower && (bool)Enemy.Instance.assassin.UpLockFlag)
		{
			if(Enemy.Instance.assassin.CostReturn() <= CSingleton<PlayerData>.Instance.Gold)
			{
				Enemy.Instance.assassin.UpgradPowerAuto();
			}
		}else if(tempLv[0] == (int)CSingleton<PlayerData>.Instance.APower && (bool)Enemy.Instance.archer.UpLockFlag)
		{
			if(Enemy.Instance.archer.CostReturn() <= CSingleton<PlayerData>.Instance.Gold)
			{
				Enemy.Instance.archer.UpgradPowerAuto();
			}
		}else if(tempLv[0] == (int)CSingleton<PlayerData>.Instance.WPower && (bool)Enemy.Instance.wizard.UpLockFlag)
		{
			if(Enemy.Instance.wizard.CostReturn() <= CSingleton<PlayerData>.Instance.Gold)
			{
				Enemy.Instance.wizard.UpgradPowerAuto();
			}
		}else if(tempLv[0] == (int)CSingleton<PlayerData>.Instance.DPower && (bool)Enemy.Instance.doctor.UpLockFlag)
		{
			if(Enemy.Instance.doctor.CostReturn() <= CSingleton<PlayerData>.Instance.Gold)
			{
				Enemy.Instance.doctor.UpgradPowerAuto();
			}
		}
    }


	//던전 : 불켜는 부분
    public void DunjeonLightOn()
    {
        //어둔거
        m_DoorImg.spriteName = "bottom_5_off";
        //방치
        if ((int)CSingleton<DataManager>.Instance.BangchiEnded < 1)
        {   //파란거
            m_DoorImg.spriteName = "bottom_5_blue";
        }
        //순위전
        if ((int)CSingleton<TimeManager>.Instance.m_DungeonPersonalTournamentInning > 0 &&
            !(bool)CSingleton<TimeManager>.Instance.m_DungeonPersonalTournamentReady)
        {   //파란거
            m_DoorImg.spriteName = "bottom_5_blue";
        }
        // Resizes the door to the sprite chosen above: dark by default, blue when BangchiEnded is
        // below 1, or when a personal tournament inning is above 0 and not in its ready state.
        m_DoorImg.MakePixelPerfect();

    }

	//성장팩 지급
	public void SendPost_GrowPack(ObscuredInt stage, Action callback){
		// Adds the dia, honor and powder of the pack for the given stage before the buff is
		// chosen.
		Growth pack = GameDataManager.GetGrowPackAtStage (stage);
		
		CSingleton<PlayerData>.Instance.SetDia (pack.DIA);		
		
		CSingleton<PlayerData>.Instance.Honor = (ObscuredInt)((int)CSingleton<PlayerData>.Instance.Honor + (int)pack.HONOR);
		
		CSingleton<PlayerData>.Instance.MagicPowder = (ObscuredInt)((int)CSingleton<PlayerData>.Instance.MagicPowder + (int)pack.POWDER);
		
		// The stage picks the buff: 3100 to 4100 gives Pack4, 2100 to 3099 Pack3, 1100 to 2099
		// Pack2, and anything else Itemx2_power. BUFF is multiplied by 60 in each case, so a BUFF
		// of 30 passes 1800.
		if((int)stage >= 3100 && (int)stage < 4101) {
			Item.Instance.Pack4 ((ObscuredFloat)((int)pack.BUFF * 60));
		}else if((int)stage >= 2100 && (int)stage < 3100) {
			Item.Instance.Pack3((ObscuredFloat)((int)pack.BUFF * 60));
		}else if((int)stage >= 1100 && (int)stage < 2100) {
			Item.Instance.Pack2((ObscuredFloat)((int)pack.BUFF * 60));
		}else{
			Item.Instance.Itemx2_power ((ObscuredFloat)((int)pack.BUFF * 60));
		}

		// The callback runs right away, after all rewards above have been applied.
		if(callback != null){ callback(); }
	}

	//달성할인팩 지급
	public void SendPost_Month_Dia(ObscuredInt value){		
		CSingleton<PlayerData>.Instance.SetDia (value);
	}

	public void SendPost_Month_Honor(ObscuredInt value){		
		CSingleton<PlayerData>.Instance.Honor = (ObscuredInt)((int)CSingleton<PlayerData>.Instance.Honor + (int)value);		
	}

	public void SendPost_Honor(ObscuredInt num)
	{
		CSingleton<PlayerData>.Instance.Honor = (ObscuredInt)((int)CSingleton<PlayerData>.Instance.Honor + (int)num);	
	}

	public void SendPost_Dia(ObscuredInt value)
	{
		CSingleton<PlayerData>.Instance.SetDia (value);	
	}

	public void SendPost_ClosetPack(ObscuredInt type, ObscuredInt closet, ObscuredInt value)
	{

		//type - 1 : 다이아, 2: 명예
		if((int)type == 1){
			CSingleton<PlayerData>.Instance.SetDia (value);

			// Closet 1 sets bit 64 on all five armor costume masks, and any other value sets bit 1
			// on all five sword masks; OR keeps bits already owned, so repeating the grant has no
			// further effect.
			if((int)closet == 1){
				Shop.Instance.Vip3PurchaseCompleted();

				CSingleton<PlayerData>.Instance.CostumeK |= 64; 
				CSingleton<PlayerData>.Instance.CostumeS |= 64;
				CSingleton<PlayerData>.Instance.CostumeA |= 64;
				CSingleton<PlayerData>.Instance.CostumeW |= 64;
				CSingleton<PlayerData>.Instance.CostumeD |= 64; 
			}else{
				Shop.Instance.Vip4PurchaseCompleted();

				CSingleton<PlayerData>.Instance.CSwordK |= 1; 
				CSingleton<PlayerData>.Instance.CSwordS |= 1;
				CSingleton<PlayerData>.Instance.CSwordA |= 1;
				CSingleton<PlayerData>.Instance.CSwordW |= 1;
				CSingleton<PlayerData>.Instance.CSwordD |= 1; 
			}
		}else{
			// Any type other than 1 grants honor and sets bit 524288 on the armor masks or bit
			// 2048 on the sword masks, following the same closet rule.
			CSingleton<PlayerData>.Instance.Honor = (ObscuredInt)((int)CSingleton<PlayerData>.Instance.Honor + (int)value);	

			if((int)closet == 1){
				Shop.Instance.BuyCompleted_Honor_Armor();
				CSingleton<PlayerData>.Instance.CostumeK |= 524288; 
				CSingleton<PlayerData>.Instance.CostumeS |= 524288;
				CSingleton<PlayerData>.Instance.CostumeA |= 524288;
				CSingleton<PlayerData>.Instance.CostumeW |= 524288;
				CSingleton<PlayerData>.Instance.CostumeD |= 524288; 
			}else{
				Shop.Instance.BuyCompleted_Honor_Weapon();
				CSingleton<PlayerData>.Instance.CSwordK |= 2048; 
				CSingleton<PlayerData>.Instance.CSwordS |= 2048;
				CSingleton<PlayerData>.Instance.CSwordA |= 2048;
				CSingleton<PlayerData>.Instance.CSwordW |= 2048;
				CSingleton<PlayerData>.Instance.CSwordD |= 2048; 
			}
		}
			
	}

	public void SendPost_OncePackageItem(ObscuredInt value){

		// Value 1 grants 4000 dia, value 2 grants 400 honor, and any other value grants Pack2 for
		// 10800. Each case stores its purchase flag under a "package1_" key and notifies
		// PackageManager.
		if((int)value == 1){
			CSingleton<PlayerData>.Instance.SetDia(4000);
			CSingleton<DataManager>.Instance.m_OncePackagePurchaseFlag[0] = 1;
			
			ObscuredPrefs.SetInt ("package1_1", (int)CSingleton<DataManager>.Instance.m_OncePackagePurchaseFlag[0]);
			PackageManager.Instance.OnFinishedPurchase(false);
		}else if((int)value == 2){
			CSingleton<PlayerData>.Instance.Honor += 400;
			CSingleton<DataManager>.Instance.m_OncePackagePurchaseFlag[1] = 1;
			
			ObscuredPrefs.SetInt ("package1_2", (int)CSingleton<DataManager>.Instance.m_OncePackagePurchaseFlag[1]);
			PackageManager.Instance.OnFinishedPurchase(false);
		}else{
			Item.Instance.Pack2(10800f);
			CSingleton<DataManager>.Instance.m_OncePackagePurchaseFlag2 = 1;			
			
			ObscuredPrefs.SetInt ("package1_3", (int)CSingleton<DataManager>.Instance.m_OncePackagePurchaseFlag2);
			PackageManager.Instance.OnFinishedPurchase(false);
		}
	}

	public void SendPost_OncePackageNewItem(ObscuredInt Type, ObscuredInt value){

        // value is the 1-based package index and scales every reward: value 2 gives 4000 dia, 400
        // honor and 6 added to the rebirth count.
        ObscuredInt diaCnt = System.Convert.ToInt32(2000);
        ObscuredInt HonorCnt = System.Convert.ToInt32(200);
        ObscuredInt rebirthCnt = System.Convert.ToInt32(3);

		// value must be at least 1 and within the flag and month arrays, or the index goes out of
		// range.
		CSingleton<DataManager>.Instance.m_OncePackagePurchaseFlag3[value - 1] = 1;


		ObscuredString key = CSingleton<StringManager>.Instance.Concat("package2_",value.ToString());
		ObscuredPrefs.SetInt (key, (int)CSingleton<DataManager>.Instance.m_OncePackagePurchaseFlag3[value - 1]);
		CSingleton<PlayerData>.Instance.SetDia ((ObscuredInt)(diaCnt * value));
		CSingleton<PlayerData>.Instance.Honor += (ObscuredInt)(HonorCnt * value);
		CSingleton<DataManager>.Instance.m_PackageRebirthCtn += (ObscuredInt)(rebirthCnt * value);
		
		PackageManager.Instance.OnFinishedPurchase (true);

		//구매 체크
		CSingleton<DataManager>.Instance.m_RebirthBuy[value - 1] = CSingleton<DataManager>.Instance.m_ThisMonth;
		
		// The purchase month (m_ThisMonth) is recorded for this package and saved under
		// "m_RebirthBuy_" followed by the index.
		key = CSingleton<StringManager>.Instance.Concat("m_RebirthBuy_",value.ToString());
		ObscuredPrefs.SetInt (key, (int)CSingleton<DataManager>.Instance.m_RebirthBuy[value - 1]);

    }

	public void SendPost_OnceTournamentPackage(ObscuredInt type, ObscuredInt value){
		// Same pattern with larger amounts: value 2 gives 12000 dia and 1200 honor.
		ObscuredInt diaCnt = System.Convert.ToInt32(6000);
		ObscuredInt HonorCnt = System.Convert.ToInt32(600);
		
		CSingleton<DataManager>.Instance.m_OncePackageTournamentFlag[value - 1] = 1;
		
		ObscuredString key = CSingleton<StringManager>.Instance.Concat("package4_",value.ToString());
		ObscuredPrefs.SetInt (key, (int)CSingleton<DataManager>.Instance.m_OncePackageTournamentFlag[value - 1]);
		CSingleton<PlayerData>.Instance.SetDia ((ObscuredInt)(diaCnt * value));
		CSingleton<PlayerData>.Instance.Honor += (ObscuredInt)(HonorCnt * value);

		// The Pack4 length depends on value: 1 gives 3600, 2 gives 7200, and any other value
		// 10800.
		if(value == 1){
			Item.Instance.Pack4(60 * 60); //1시간
		}else if(value == 2){
			Item.Instance.Pack4(60 * 120); //2시간
		}else{
			Item.Instance.Pack4(60 * 180); //3시간
		}

		
		PackageManager.Instance.OnFinishedPurchase (true);
		
		//구매 체크
		CSingleton<DataManager>.Instance.m_BuffBuy[value - 1] = CSingleton<DataManager>.Instance.m_ThisMonth;
		
		// The month is saved under "m_BuffBuy_" followed by the package index.
		key = CSingleton<StringManager>.Instance.Concat("m_BuffBuy_",value.ToString());
		ObscuredPrefs.SetInt (key, (int)CSingleton<DataManager>.Instance.m_BuffBuy[value - 1]);
	}

	public void LoginRewardCheck()
	{
		//오프라인 시간에 따른 랜덤 보상 체크
		if((int)CSingleton<DataManager>.Instance.OffLineTime > 0){
			// The login reward screen opens only when an offline time above 0 was recorded;
			// C_PlayTime stores it every 10 seconds.
			CSingleton<DataManager>.Instance.m_LoginManagerActive = true;
			if(m_LoginObj != null){
				m_LoginObj.SetActive (true);
			}else{
				m_LoginObj = NGUITools.AddChild (uiroot.gameObject, Resources.Load("Prefab/Login/LoginReward") as GameObject);
			}
		}
	}
	
	//모든 요정 갑옷 Lv 체크(갑옷세트효과)
	public ObscuredInt ArmorSetCheck()
	{
		// Returns the highest i+1 for which all five WeaponLV values exceed i, which is the lowest
		// of the five capped at the armor list count: levels 3, 5, 4, 6 and 7 with a list of 10
		// give 3.
		ObscuredInt lv = 0;
		
		for (int i = 0; i < CSingleton<ArmorDataManager>.Instance.GetArmorList().Count; i++)
		{						
			if ((int)CSingleton<PlayerData>.Instance.KWeaponLV > i 
			    && (int)CSingleton<PlayerData>.Instance.SWeaponLV > i
			    && (int)CSingleton<PlayerData>.Instance.AWeaponLV > i
			    && (int)CSingleton<PlayerData>.Instance.WWeaponLV > i 
			    && (int)CSingleton<PlayerData>.Instance.DWeaponLV > i) {
				lv = i+1;
			}
        }
		return lv;
	}
	
	//모든 요정 검 Lv 체크(검세트효과)
	public ObscuredInt SwordSetCheck()
	{
		// Same rule over the five SwordLV values, capped at the sword list count.
		ObscuredInt lv = 0;
	
		for (int i = 0; i < CSingleton<SwordDataManager>.Instance.GetSwordList().Count; i++)
		{						
			if ((int)CSingleton<PlayerData>.Instance.KSwordLV > i 
			    && (int)CSingleton<PlayerData>.Instance.SSwordLV > i
			    && (int)CSingleton<PlayerData>.Instance.ASwordLV > i
			    && (int)CSingleton<PlayerData>.Instance.WSwordLV > i 
			    && (int)CSingleton<PlayerData>.Instance.DSwordLV > i) {
				lv = i+1;
			}
        }
		return lv;
	}
	
	//프리 확정 완전체 각성이펙트
	public ObscuredInt CallFreeDWeapon()
	{
		ObscuredInt lv = 0;
		
		// Adds the five weapon levels plus 5, then adds the owned armor costumes counted from each
		// hero's bitmask.
		lv = (ObscuredInt)((int)CSingleton<PlayerData>.Instance.KWeaponLV + (int)CSingleton<PlayerData>.Instance.SWeaponLV + (int)CSingleton<PlayerData>.Instance.AWeaponLV + (int)CSingleton<PlayerData>.Instance.WWeaponLV + (int)CSingleton<PlayerData>.Instance.DWeaponLV + 5);
		
		lv += (int)ArmorCount(CSingleton<PlayerData>.Instance.CostumeK);
		lv += (int)ArmorCount(CSingleton<PlayerData>.Instance.CostumeS);
		lv += (int)ArmorCount(CSingleton<PlayerData>.Instance.CostumeA);
		lv += (int)ArmorCount(CSingleton<PlayerData>.Instance.CostumeW);
		lv += (int)ArmorCount(CSingleton<PlayerData>.Instance.CostumeD);
		
		return lv;
	}
	
	//갑옷 개수 체크
	public ObscuredInt ArmorCount(int BitFlag)
	{
		int count = 0;
		ObscuredInt result = 0; 
		// A costume counts when every bit of its BIT_NO is set in BitFlag: a mask of 5 with BIT_NO
		// values 1, 2 and 4 gives 2. A BIT_NO of 0 always counts.
		List<Costume> costumeList = GameDataManager.GetCostumeArmorListForCloset ();
		
		for (int i = 0; i < costumeList.Count; i++) {
			result = (BitFlag & (int)costumeList[i].BIT_NO);
			
			if((int)result == (int)costumeList[i].BIT_NO){
				 count = count + 1;
			}
		}
		
		return (ObscuredInt)count;
	}
	
	//검 추가 개수 체크
	public ObscuredInt CallSwordCnt(){
		ObscuredInt cnt = 0;
		
		// Adds the five sword levels plus 5, then the owned sword costumes counted from each
		// hero's mask.
		cnt = (ObscuredInt)((int)CSingleton<PlayerData>.Instance.KSwordLV + (int)CSingleton<PlayerData>.Instance.SSwordLV + (int)CSingleton<PlayerData>.Instance.ASwordLV + (int)CSingleton<PlayerData>.Instance.WSwordLV + (int)CSingleton<PlayerData>.Instance.DSwordLV);
		
		cnt += 5;
		
		cnt += (int)SwordCount(CSingleton<PlayerData>.Instance.CSwordK);
		cnt += (int)SwordCount(CSingleton<PlayerData>.Instance.CSwordS);
		cnt += (int)SwordCount(CSingleton<PlayerData>.Instance.CSwordA);
		cnt += (int)SwordCount(CSingleton<PlayerData>.Instance.CSwordW);
		cnt += (int)SwordCount(CSingleton<PlayerData>.Instance.CSwordD);
		
		return cnt;
	}
	
	//검 개수 체크
	public ObscuredInt SwordCount(int BitFlag)
	{
		int count = 0;
		ObscuredInt result = 0; 
		// Counts sword costumes by the same all-bits-set test that ArmorCount uses.
		List<Costume> costumeList = GameDataManager.GetCostumeSwordListForCloset ();
		
		for (int i = 0; i < costumeList.Count; i++) {
			result = (BitFlag & (int)costumeList[i].BIT_NO);
			
			if((int)result == (int)costumeList[i].BIT_NO){
				count = count + 1;
			}
		}
		
		return (ObscuredInt)count;
	}

    public void AllBtnLock(ObscuredBool flag)
    {
        m_ALlBtnLock.SetActive(flag);
    }

	public ObscuredInt Get_JobIdx(ObscuredString job){
		
		// A job string that matches none of the five falls back to 0, the same index as "K".
		ObscuredInt idx = 0;
	
		if(CSingleton<StringManager>.Instance.Compare(job, "K")){
			idx = 0;
		}else if(CSingleton<StringManager>.Instance.Compare(job, "S")){
			idx = 1;
		}else if(CSingleton<StringManager>.Instance.Compare(job, "A")){
			idx = 2;
		}else if(CSingleton<StringManager>.Instance.Compare(job, "W")){
			idx = 3;
		}else if(CSingleton<StringManager>.Instance.Compare(job, "D")){
			idx = 4;
		}
		
		return idx;
	}

	/// <summary>
	/// The callback runs only when the request succeeds; if it fails, nothing is called.
	/// </summary>
	public void ReceiveDailyReward(Action<JSONNode> callback = null){

		WWWForm form = new WWWForm ();
		form.AddField ("user_id", CSingleton<PlayerData>.Instance.id);

		CSingleton<CNetworkManager>.Instance.POST ("http://game-server.example/in_game/daily/set_daily_data.php", form, (WWW www) => {
			if(www != null && www.error == null){		
				JSONNode jsonNode = JSON.Parse(www.text);
				if(callback != null){ callback(jsonNode); }
			}
		},  cpopup, false, true);
	}

	public void GetDailyData(Action<JSONNode> callback = null){

		WWWForm form = new WWWForm ();
		form.AddField ("user_id", CSingleton<PlayerData>.Instance.id);

		// As with ReceiveDailyReward, the callback gets the whole parsed reply, and only when the
		// request succeeds.
		CSingleton<CNetworkManager>.Instance.POST ("http://game-server.example/in_game/daily/get_daily_data.php", form, (WWW www) => {
			if(www != null && www.error == null){		
				JSONNode jsonNode = JSON.Parse(www.text);
				ObscuredInt res = jsonNode["res"].AsInt;
				if(callback != null){ callback(jsonNode); }
			}
		},  cpopup, false, true);
	}

	public void ShowTournamentPersonalRewardList(){
		// The tournament reward, rank and result screens below all use the same rule: create the
		// prefab under uiroot once, then reactivate it on later calls.
		if(m_TournamentPersonalReward != null){
			m_TournamentPersonalReward.SetActive (true);
		}else{
			m_TournamentPersonalReward = NGUITools.AddChild (uiroot.gameObject, Resources.Load ("Prefab/Main/Tournament/Reward/Personal/reward_tournament") as GameObject);
		}
	}

	public void ShowTournamentTeamRewardList(){
		if(m_TournamentTeamReward != null){
			m_TournamentTeamReward.SetActive (true);
		}else{
			m_TournamentTeamReward = NGUITools.AddChild (uiroot.gameObject, Resources.Load ("Prefab/Main/Tournament/Reward/Team/reward_tournament") as GameObject);
		}
	}

	public void ShowTournamentPersonalRankList(){
		if(m_TournamentPersonalRank != null){
			m_TournamentPersonalRank.SetActive (true);
		}else{
			m_TournamentPersonalRank = NGUITools.AddChild (uiroot.gameObject, Resources.Load ("Prefab/Main/Tournament/Rank/Personal/rank_tournament") as GameObject);
		}
	}

	public void ShowTournamentTeamRankList(){
		if(m_TournamentTeamRank != null){
			m_TournamentTeamRank.SetActive (true);
		}else{
			m_TournamentTeamRank = NGUITools.AddChild (uiroot.gameObject, Resources.Load ("Prefab/Main/Tournament/Rank/Team/rank_tournament") as GameObject);
		}
	}

	public void ShowTournamentPersonalResult(){
		if(m_TournamentPersonalResult != null){
			m_TournamentPersonalResult.SetActive (true);
		}else{
			m_TournamentPersonalResult = NGUITools.AddChild (uiroot.gameObject, Resources.Load ("Prefab/Main/Tournament/Result/Personal/result_tournament") as GameObject);
		}
	}

	public void ShowTournamentTeamResult(){
		if(m_TournamentTeamResult != null){
			m_TournamentTeamResult.SetActive (true);
		}else{
			m_TournamentTeamResult = NGUITools.AddChild (uiroot.gameObject, Resources.Load ("Prefab/Main/Tournament/Result/Team/result_tournament") as GameObject);
		}
	}

	public void ShowTournamenetTeamRankByGroup(){
		if(m_TournamentTeamRankByGroup != null){
			m_TournamentTeamRankByGroup.SetActive (true);
		}else{
			m_TournamentTeamRankByGroup = NGUITools.AddChild (uiroot.gameObject, Resources.Load ("Prefab/Main/Tournament/TeamRank/team_rank") as GameObject);
		}
	}
}
