/*
 * Runs a wardrobe panel where five jobs, keyed K, S, A, W and D in that index order, each pick an
 * armor and a sword from a normal list or a costume list. Awake builds the selectable cells once
 * from the data managers. Each OnEnable refreshes the totals labels, refills those cells, clears
 * the ring highlights and shows the gear PlayerData has equipped. Set_Button stores a pending
 * choice and previews its sprite, and Btn_Change later applies that stored choice to the job's
 * CharChange. The tab methods switch between the armor and weapon views and reset the scroll views
 * for each job.
 */
using System.Collections.Generic;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class Closet : MonoBehaviour
{
  /// <summary>
  /// Only the first Awake sets this, and nothing here clears it.
  /// </summary>
  private static Closet instance = null;
  public static Closet Instance
  {
    get { return instance; }
  }

  [SerializeField]
  UIToggle m_Tap_knight;
  /// <summary>
  /// tab[0] goes with the armor view and tab[1] with the weapon view, and Tab_Armor and Tab_Weapon
  /// keep only one of them active.
  /// </summary>
  [SerializeField]
  GameObject[] tab;
  [SerializeField]
  GameObject Armor;
  /// <summary>
  /// Every OnEnable shows this object and Set_Bot hides it.
  /// </summary>
  public GameObject m_ArmorLock;

  /// <summary>
  /// Each of these four arrays needs five parent grids, indexed K, S, A, W, D as in m_Jobs, because
  /// Awake adds one cell to each of them per data entry.
  /// </summary>
  public GameObject[] m_ArmorGrid;
  public GameObject[] m_ArmorCostumeGrid;
  public GameObject[] m_SwordGrid;
  public GameObject[] m_SwordCostumeGrid;
  /// <summary>
  /// Holds two alternative button states that Set_ButtonState switches: index 0 is shown when
  /// locked and index 1 otherwise.
  /// </summary>
  public GameObject[] m_BtnState;
  public UILabel m_ItemName;
  public UILabel       m_Text1;
  public UILabel       m_Text2;

  [SerializeField]
  GameObject Weapon;
  /// <summary>
  /// Holds one ring per job in m_Jobs order. OnEnable walks both arrays by m_RingArmorEf.Length, so
  /// m_RingSwordEf must be at least as long.
  /// </summary>
  public GameObject[] m_RingArmorEf;
  public GameObject[] m_RingSwordEf;

  /// <summary>
  /// Indexed by job like the grids; each Tab_ job method resets the matching entry in both arrays.
  /// </summary>
  public UIScrollView[] m_WeaponScrollview;
  public UIScrollView[] m_ArmorScrollview;


  /// <summary>
  /// Set_Button writes this pending selection and Btn_Change reads it. m_SelectArmor indexes the
  /// normal or the costume list, as m_CostumeFlag chooses, and it does so for swords as well as
  /// armor.
  /// </summary>
  ObscuredString m_Type;
  ObscuredString m_SelectJob = string.Empty;
  ObscuredInt m_SelectArmor = 0;
  ObscuredBool m_CostumeFlag = false;

  public UIGrid m_Grid;
  /// <summary>
  /// Cell lists per job, where the suffix letter is the job key. The five lists in a group always
  /// have equal length because one loop fills them together.
  /// </summary>
  List<ClosetArmorCell> m_ArmorCellList_K = new List<ClosetArmorCell>();
  List<ClosetArmorCell> m_ArmorCellList_S = new List<ClosetArmorCell>();
  List<ClosetArmorCell> m_ArmorCellList_A = new List<ClosetArmorCell>();
  List<ClosetArmorCell> m_ArmorCellList_W = new List<ClosetArmorCell>();
  List<ClosetArmorCell> m_ArmorCellList_D = new List<ClosetArmorCell>();

  List<ClosetArmorCell> m_ArmorCostumeCellList_K = new List<ClosetArmorCell>();
  List<ClosetArmorCell> m_ArmorCostumeCellList_S = new List<ClosetArmorCell>();
  List<ClosetArmorCell> m_ArmorCostumeCellList_A = new List<ClosetArmorCell>();
  List<ClosetArmorCell> m_ArmorCostumeCellList_W = new List<ClosetArmorCell>();
  List<ClosetArmorCell> m_ArmorCostumeCellList_D = new List<ClosetArmorCell>();

  List<ClosetSwordCell> m_SwordCellList_K = new List<ClosetSwordCell>();
  List<ClosetSwordCell> m_SwordCellList_S = new List<ClosetSwordCell>();
  List<ClosetSwordCell> m_SwordCellList_A = new List<ClosetSwordCell>();
  List<ClosetSwordCell> m_SwordCellList_W = new List<ClosetSwordCell>();
  List<ClosetSwordCell> m_SwordCellList_D = new List<ClosetSwordCell>();

  List<ClosetSwordCell> m_SwordCostumeCellList_K = new List<ClosetSwordCell>();
  List<ClosetSwordCell> m_SwordCostumeCellList_S = new List<ClosetSwordCell>();
  List<ClosetSwordCell> m_SwordCostumeCellList_A = new List<ClosetSwordCell>();
  List<ClosetSwordCell> m_SwordCostumeCellList_W = new List<ClosetSwordCell>();
  List<ClosetSwordCell> m_SwordCostumeCellList_D = new List<ClosetSwordCell>();

  public UISprite[] m_ArmorList;
  public UISprite[] m_SwordList;

  /// <summary>
  /// Awake caches the sword costume list here, and OnEnable uses its Count, so the fill loop
  /// matches the cells created from it. Armor costumes are instead fetched from GameDataManager
  /// each time they are used.
  /// </summary>
  List<Costume> costumeList = new List<Costume>();
  void Awake()
  {
    // Only the first instance registers; a later Closet still builds its own cells, but Instance
    // keeps pointing at the first.
    if (instance == null) instance = this;

    costumeList = GameDataManager.GetCostumeSwordListForCloset();
    //Prefabs가져오기
    var armorCellPrefab = Resources.Load("Prefab/Closet/ClosetArmorCell") as GameObject;
    // Creates one cell per armor data entry in each of the five job grids, so 20 armor entries
    // make 100 cells. The loop bound re-reads the manager's list on every pass.
    for (ObscuredInt i = 0; i < CSingleton<ArmorDataManager>.Instance.GetArmorList().Count; i++)
    {
      //서브 그리드에 Clone붙이기
      var cell = NGUITools.AddChild(m_ArmorGrid[0], armorCellPrefab).GetComponent<ClosetArmorCell>();
      m_ArmorCellList_K.Add(cell);

      cell = NGUITools.AddChild(m_ArmorGrid[1], armorCellPrefab).GetComponent<ClosetArmorCell>();
      m_ArmorCellList_S.Add(cell);

      cell = NGUITools.AddChild(m_ArmorGrid[2], armorCellPrefab).GetComponent<ClosetArmorCell>();
      m_ArmorCellList_A.Add(cell);

      cell = NGUITools.AddChild(m_ArmorGrid[3], armorCellPrefab).GetComponent<ClosetArmorCell>();
      m_ArmorCellList_W.Add(cell);

      cell = NGUITools.AddChild(m_ArmorGrid[4], armorCellPrefab).GetComponent<ClosetArmorCell>();
      m_ArmorCellList_D.Add(cell);
    }

    // Costume armor cells are counted from the costume list as it stands at Awake, and cells are
    // created only here.
    for (ObscuredInt i = 0; i < GameDataManager.GetCostumeArmorListForCloset().Count; i++)
    {
      //서브 그리드에 Clone붙이기
      var cell = NGUITools.AddChild(m_ArmorCostumeGrid[0], armorCellPrefab).GetComponent<ClosetArmorCell>();
      m_ArmorCostumeCellList_K.Add(cell);

      cell = NGUITools.AddChild(m_ArmorCostumeGrid[1], armorCellPrefab).GetComponent<ClosetArmorCell>();
      m_ArmorCostumeCellList_S.Add(cell);

      cell = NGUITools.AddChild(m_ArmorCostumeGrid[2], armorCellPrefab).GetComponent<ClosetArmorCell>();
      m_ArmorCostumeCellList_A.Add(cell);

      cell = NGUITools.AddChild(m_ArmorCostumeGrid[3], armorCellPrefab).GetComponent<ClosetArmorCell>();
      m_ArmorCostumeCellList_W.Add(cell);

      cell = NGUITools.AddChild(m_ArmorCostumeGrid[4], armorCellPrefab).GetComponent<ClosetArmorCell>();
      m_ArmorCostumeCellList_D.Add(cell);
    }


    // Sword cells use the same layout: one ClosetSwordCell per sword entry in each job grid.
    var swordCellPrefab = Resources.Load("Prefab/Closet/ClosetSwordCell") as GameObject;
    for (ObscuredInt i = 0; i < CSingleton<SwordDataManager>.Instance.GetSwordList().Count; i++)
    {
      //서브 그리드에 Clone붙이기
      var cell = NGUITools.AddChild(m_SwordGrid[0], swordCellPrefab).GetComponent<ClosetSwordCell>();
      m_SwordCellList_K.Add(cell);

      cell = NGUITools.AddChild(m_SwordGrid[1], swordCellPrefab).GetComponent<ClosetSwordCell>();
      m_SwordCellList_S.Add(cell);

      cell = NGUITools.AddChild(m_SwordGrid[2], swordCellPrefab).GetComponent<ClosetSwordCell>();
      m_SwordCellList_A.Add(cell);

      cell = NGUITools.AddChild(m_SwordGrid[3], swordCellPrefab).GetComponent<ClosetSwordCell>();
      m_SwordCellList_W.Add(cell);

      cell = NGUITools.AddChild(m_SwordGrid[4], swordCellPrefab).GetComponent<ClosetSwordCell>();
      m_SwordCellList_D.Add(cell);
    }

    // Uses the cached costumeList so the cell count matches the costume loop in OnEnable.
    for (ObscuredInt i = 0; i < costumeList.Count; i++)
    {
      //서브 그리드에 Clone붙이기
      var cell = NGUITools.AddChild(m_SwordCostumeGrid[0], swordCellPrefab).GetComponent<ClosetSwordCell>();
      m_SwordCostumeCellList_K.Add(cell);

      cell = NGUITools.AddChild(m_SwordCostumeGrid[1], swordCellPrefab).GetComponent<ClosetSwordCell>();
      m_SwordCostumeCellList_S.Add(cell);

      cell = NGUITools.AddChild(m_SwordCostumeGrid[2], swordCellPrefab).GetComponent<ClosetSwordCell>();
      m_SwordCostumeCellList_A.Add(cell);

      cell = NGUITools.AddChild(m_SwordCostumeGrid[3], swordCellPrefab).GetComponent<ClosetSwordCell>();
      m_SwordCostumeCellList_W.Add(cell);

      cell = NGUITools.AddChild(m_SwordCostumeGrid[4], swordCellPrefab).GetComponent<ClosetSwordCell>();
      m_SwordCostumeCellList_D.Add(cell);
    }
  }
  /// <summary>
  /// Job keys. A key's index is its slot in m_ArmorList, m_SwordList, the grids, the rings and each
  /// costume PATH segment.
  /// </summary>
  ObscuredString[] m_Jobs = new ObscuredString[] { "K", "S", "A", "W", "D" };


  public UILabel m_TotalSwordCntLabel;
  public UILabel m_TotalSwordSetCntLabel;
  public UILabel m_TotalArmorCntLabel;
  public UILabel m_TotalArmorSetCntLabel;
  /// <summary>
  /// Runs on every activation. It re-shows the lock, opens the armor tab, refreshes the totals and
  /// every cell, hides the rings, then draws the equipped gear.
  /// </summary>
  void OnEnable()
  {
    m_ArmorLock.SetActive(true);

    Tab_Armor();


    //옷장_정보창에 있는 글자 세팅
    ObscuredInt totalSwordLV =   CSingleton<PlayerData>.Instance.KSwordLV + CSingleton<PlayerData>.Instance.SSwordLV + CSingleton<PlayerData>.Instance.ASwordLV +
                                   CSingleton<PlayerData>.Instance.WSwordLV + CSingleton<PlayerData>.Instance.DSwordLV;
    // The total is the five per-job sword levels, plus a fixed 5, plus SwordCount for each job's
    // CSword value. With levels 3, 2, 1, 0 and 4 and every count at 0, the label shows 15.
    totalSwordLV += 5;
    totalSwordLV += CSingleton<DataManager>.Instance.SwordCount(CSingleton<PlayerData>.Instance.CSwordK);
    totalSwordLV += CSingleton<DataManager>.Instance.SwordCount(CSingleton<PlayerData>.Instance.CSwordS);
    totalSwordLV += CSingleton<DataManager>.Instance.SwordCount(CSingleton<PlayerData>.Instance.CSwordA);
    totalSwordLV += CSingleton<DataManager>.Instance.SwordCount(CSingleton<PlayerData>.Instance.CSwordW);
    totalSwordLV += CSingleton<DataManager>.Instance.SwordCount(CSingleton<PlayerData>.Instance.CSwordD);
    
    m_TotalSwordCntLabel.text = string.Format(CSingleton<StringManager>.Instance.GetString("str_total_sword_have_cnt"), totalSwordLV);

    m_TotalSwordSetCntLabel.text = string.Format(CSingleton<StringManager>.Instance.GetString("str_total_sword_set_cnt"), IdleGameManager.Instance.SwordSetCheck());
    
    // The armor total comes straight from IdleGameManager.CallFreeDWeapon instead of being summed
    // here.
    ObscuredInt totalArmorLV = IdleGameManager.Instance.CallFreeDWeapon();
    
    m_TotalArmorCntLabel.text = string.Format(CSingleton<StringManager>.Instance.GetString("str_total_armor_have_cnt"), totalArmorLV);

    m_TotalArmorSetCntLabel.text = string.Format(CSingleton<StringManager>.Instance.GetString("str_total_armor_set_cnt"), IdleGameManager.Instance.ArmorSetCheck());
    

    // Each normal cell gets its job key and its list index, which is the same order Awake created
    // the cells in.
    for (ObscuredInt i = 0; i < m_ArmorCellList_K.Count; i++)
    {
      m_ArmorCellList_K[i].Set_cell("K", i);
      m_ArmorCellList_S[i].Set_cell("S", i);
      m_ArmorCellList_A[i].Set_cell("A", i);
      m_ArmorCellList_W[i].Set_cell("W", i);
      m_ArmorCellList_D[i].Set_cell("D", i);
    }

    for (ObscuredInt i = 0; i < m_ArmorCostumeCellList_K.Count; i++)
    {
      // Each costume PATH must split on '/' into at least five names, one per job in m_Jobs order;
      // for a path "k/s/a/w/d" the W cell gets "w". With fewer segments, indexing names throws
      // IndexOutOfRangeException.
      var names = GameDataManager.GetCostumeArmorListForCloset()[i].PATH.ToString().Split('/');
      m_ArmorCostumeCellList_K[i].Set_cell("K", names[0], i);
      m_ArmorCostumeCellList_S[i].Set_cell("S", names[1], i);
      m_ArmorCostumeCellList_A[i].Set_cell("A", names[2], i);
      m_ArmorCostumeCellList_W[i].Set_cell("W", names[3], i);
      m_ArmorCostumeCellList_D[i].Set_cell("D", names[4], i);
    }

    for (ObscuredInt i = 0; i < m_SwordCellList_K.Count; i++)
    {
      m_SwordCellList_K[i].Set_cell("K", i);
      m_SwordCellList_S[i].Set_cell("S", i);
      m_SwordCellList_A[i].Set_cell("A", i);
      m_SwordCellList_W[i].Set_cell("W", i);
      m_SwordCellList_D[i].Set_cell("D", i);
    }

    // Walks the same costume entries that Awake counted, so index i matches the cells in every
    // costume sword list.
    for (ObscuredInt i = 0; i < costumeList.Count; i++)
    {
      Costume costume = costumeList[i];
      string[] names = costume.PATH.ToString().Split('/');
      m_SwordCostumeCellList_K[i].Set_cell("K", names[0], i);
      m_SwordCostumeCellList_S[i].Set_cell("S", names[1], i);
      m_SwordCostumeCellList_A[i].Set_cell("A", names[2], i);
      m_SwordCostumeCellList_W[i].Set_cell("W", names[3], i);
      m_SwordCostumeCellList_D[i].Set_cell("D", names[4], i);
    }

    // Hides every ring so none carries over from the previous opening; Set_RingArmorEf and
    // Set_RingSwordEf turn them back on.
    for (ObscuredInt i = 0; i < m_RingArmorEf.Length; i++)
    {
      m_RingArmorEf[i].SetActive(false);
      m_RingSwordEf[i].SetActive(false);
    }

    //옷장에 해당하는 장비 셋팅
    for (ObscuredInt i = 0; i < m_Jobs.Length; i++)
    {
      // NowArmorFlag[i] chooses the costume or normal atlas for job i. The atlas is set first so
      // the sprite name below is looked up in the matching atlas.
      m_ArmorList[i].atlas = CSingleton<PlayerData>.Instance.NowArmorFlag[i] == true ? CSingleton<DataManager>.Instance.m_ShopArmorAtlas : CSingleton<DataManager>.Instance.m_NormalArmorAtlas;

      if (CSingleton<PlayerData>.Instance.NowArmorFlag[i] == true)
      {
        // For a costume, NowArmorIdx[i] indexes the costume list and names[i] takes this job's
        // segment of that entry's PATH. Otherwise the index goes to ArmorDataManager together with
        // the job key.
        var costumePath = GameDataManager.GetCostumeArmorListForCloset()[CSingleton<PlayerData>.Instance.NowArmorIdx[i]].PATH.ToString();
        var names = costumePath.Split('/');
        m_ArmorList[i].spriteName = names[i];
      }
      else
      {
        m_ArmorList[i].spriteName = CSingleton<ArmorDataManager>.Instance.Get_SpriteName(m_Jobs[i], CSingleton<PlayerData>.Instance.NowArmorIdx[i]);
      }
      // Resizes the widget to the chosen sprite's native size, because sprites from the two
      // atlases can differ.
      m_ArmorList[i].MakePixelPerfect();
    }

    for (ObscuredInt i = 0; i < m_Jobs.Length; i++)
    {
      m_SwordList[i].atlas = CSingleton<PlayerData>.Instance.NowSwordFlag[i] == true ? CSingleton<DataManager>.Instance.m_ShopSwordAtlas : CSingleton<DataManager>.Instance.m_NormalSwordAtlas;

      if (CSingleton<PlayerData>.Instance.NowSwordFlag[i] == true)
      {
        // Mirrors the armor branch: NowSwordIdx[i] picks a costume sword entry and names[i] picks
        // this job's segment of its PATH.
        var costumePath = GameDataManager.GetCostumeSwordListForCloset()[CSingleton<PlayerData>.Instance.NowSwordIdx[i]].PATH.ToString();
        var names = costumePath.Split('/');
        m_SwordList[i].spriteName = names[i];
      }
      else
        m_SwordList[i].spriteName = CSingleton<SwordDataManager>.Instance.Get_SpriteName(m_Jobs[i], CSingleton<PlayerData>.Instance.NowSwordIdx[i]);
      
      m_SwordList[i].MakePixelPerfect();
      // Applied after MakePixelPerfect so each sword ends at half its pixel-perfect size;
      // Set_Button does the same.
      m_SwordList[i].transform.localScale = new Vector3(0.5f, 0.5f, 0);
    }
    // Repositions m_Grid after the sprite sizes have changed.
    m_Grid.Reposition();

  }
  /// <summary>
  /// Moves the job's armor ring onto obj's position and shows it; a key outside K, S, A, W, D does
  /// nothing. Each job has one ring, so a second call for the same job moves that ring.
  /// </summary>
  public void Set_RingArmorEf(ObscuredString job, GameObject obj)
  {
    if (CSingleton<StringManager>.Instance.Compare(job, "K"))
    {
      m_RingArmorEf[0].transform.position = obj.transform.position;
      m_RingArmorEf[0].SetActive(true);
    }
    else if (CSingleton<StringManager>.Instance.Compare(job, "S"))
    {
      m_RingArmorEf[1].transform.position = obj.transform.position;
      m_RingArmorEf[1].SetActive(true);
    }
    else if (CSingleton<StringManager>.Instance.Compare(job, "A"))
    {
      m_RingArmorEf[2].transform.position = obj.transform.position;
      m_RingArmorEf[2].SetActive(true);
    }
    else if (CSingleton<StringManager>.Instance.Compare(job, "W"))
    {
      m_RingArmorEf[3].transform.position = obj.transform.position;
      m_RingArmorEf[3].SetActive(true);
    }
    else if (CSingleton<StringManager>.Instance.Compare(job, "D"))
    {
      m_RingArmorEf[4].transform.position = obj.transform.position;
      m_RingArmorEf[4].SetActive(true);
    }
  }
  /// <summary>
  /// Works the same way as Set_RingArmorEf, but on the sword rings.
  /// </summary>
  public void Set_RingSwordEf(ObscuredString job, GameObject obj)
  {
    if (CSingleton<StringManager>.Instance.Compare(job, "K"))
    {
      m_RingSwordEf[0].transform.position = obj.transform.position;
      m_RingSwordEf[0].SetActive(true);
    }
    else if (CSingleton<StringManager>.Instance.Compare(job, "S"))
    {
      m_RingSwordEf[1].transform.position = obj.transform.position;
      m_RingSwordEf[1].SetActive(true);
    }
    else if (CSingleton<StringManager>.Instance.Compare(job, "A"))
    {
      m_RingSwordEf[2].transform.position = obj.transform.position;
      m_RingSwordEf[2].SetActive(true);
    }
    else if (CSingleton<StringManager>.Instance.Compare(job, "W"))
    {
      m_RingSwordEf[3].transform.position = obj.transform.position;
      m_RingSwordEf[3].SetActive(true);
    }
    else if (CSingleton<StringManager>.Instance.Compare(job, "D"))
    {
      m_RingSwordEf[4].transform.position = obj.transform.position;
      m_RingSwordEf[4].SetActive(true);
    }
  }
  /// <summary>
  /// Fills the item detail labels and hides the armor lock, which stays hidden until the next
  /// OnEnable.
  /// </summary>
  public void Set_Bot(ObscuredString name, ObscuredString text1, ObscuredString text2)
  {
    m_ItemName.text = name;
    m_Text1.text = text1;
    m_Text2.text = text2;
    m_ArmorLock.SetActive(false);
  }
  /// <summary>
  /// Records the pending choice for Btn_Change and previews it in the job's slot without applying
  /// it. Any type other than "armor" takes the sword path here.
  /// </summary>
  public void Set_Button(ObscuredString type, ObscuredString job, ObscuredInt idx, ObscuredBool costume)
  {
    m_Type = type;
    m_SelectJob = job;
    m_SelectArmor = idx;
    m_CostumeFlag = costume;

    // Maps the job key to its slot index in m_Jobs order; an unmatched key keeps slot 0.
    ObscuredInt button = 0;
    if (CSingleton<StringManager>.Instance.Compare(job, "K")) { button = 0; }
    else if (CSingleton<StringManager>.Instance.Compare(job, "S")) { button = 1; }
    else if (CSingleton<StringManager>.Instance.Compare(job, "A")) { button = 2; }
    else if (CSingleton<StringManager>.Instance.Compare(job, "W")) { button = 3; }
    else if (CSingleton<StringManager>.Instance.Compare(job, "D")) { button = 4; }

    if (CSingleton<StringManager>.Instance.Compare(type, "armor"))
    {
      m_ArmorList[button].atlas = costume == true ? CSingleton<DataManager>.Instance.m_ShopArmorAtlas : CSingleton<DataManager>.Instance.m_NormalArmorAtlas;

      if (costume == true)
      {
        // The costume index picks a list entry and names[button] picks this job's PATH segment, as
        // in OnEnable.
        var costumePath = GameDataManager.GetCostumeArmorListForCloset()[m_SelectArmor].PATH.ToString();
        var names = costumePath.Split('/');
        m_ArmorList[button].spriteName = names[button];
      }
      else
      {
        m_ArmorList[button].spriteName = CSingleton<ArmorDataManager>.Instance.Get_SpriteName(job, m_SelectArmor);
      }
      m_ArmorList[button].MakePixelPerfect();
    }
    else
    {
      m_SwordList[button].atlas = costume == true? CSingleton<DataManager>.Instance.m_ShopSwordAtlas : CSingleton<DataManager>.Instance.m_NormalSwordAtlas;

      if (costume == true)
      {
        var costumePath = GameDataManager.GetCostumeSwordListForCloset()[m_SelectArmor].PATH.ToString();
        var names = costumePath.Split('/');
        m_SwordList[button].spriteName = names[button];
      }
      else
      {
        m_SwordList[button].spriteName = CSingleton<SwordDataManager>.Instance.Get_SpriteName(job, m_SelectArmor);
      }
      m_SwordList[button].MakePixelPerfect();
      m_SwordList[button].transform.localScale = new Vector3(0.5f, 0.5f, 0);
    }

    m_Grid.Reposition();
  }
  /// <summary>
  /// Applies the choice stored by Set_Button to the selected job's CharChange, so Set_Button must
  /// run first. If m_Type matches neither "armor" nor "sword", nothing happens. m_SelectJob must be
  /// one of the five keys for change to be set before it is called.
  /// </summary>
  public void Btn_Change()
  {
    CharChange change = null;

    if (CSingleton<StringManager>.Instance.Compare(m_Type, "armor"))
    {
      if (CSingleton<StringManager>.Instance.Compare(m_SelectJob, "K")) { change = IdleGameManager.Instance.KnightCharChange.GetComponent<CharChange>(); }
      else if (CSingleton<StringManager>.Instance.Compare(m_SelectJob, "S")) { change = IdleGameManager.Instance.AssassinCharChange.GetComponent<CharChange>(); }
      else if (CSingleton<StringManager>.Instance.Compare(m_SelectJob, "A")) { change = IdleGameManager.Instance.ArcherCharChange.GetComponent<CharChange>(); }
      else if (CSingleton<StringManager>.Instance.Compare(m_SelectJob, "W")) { change = IdleGameManager.Instance.WizardCharChange.GetComponent<CharChange>(); }
      else if (CSingleton<StringManager>.Instance.Compare(m_SelectJob, "D")) { change = IdleGameManager.Instance.DoctorCharChange.GetComponent<CharChange>(); }

      change.Change(m_SelectJob, m_SelectArmor, m_CostumeFlag);

      // Only armor changes call UpdateMission here; the sword branch does not.
      GameDataManager.UpdateMission(3, "S", null);
    }
    else if (CSingleton<StringManager>.Instance.Compare(m_Type, "sword"))
    {
      if (CSingleton<StringManager>.Instance.Compare(m_SelectJob, "K")) { change = IdleGameManager.Instance.KnightCharChange.GetComponent<CharChange>(); }
      else if (CSingleton<StringManager>.Instance.Compare(m_SelectJob, "S")) { change = IdleGameManager.Instance.AssassinCharChange.GetComponent<CharChange>(); }
      else if (CSingleton<StringManager>.Instance.Compare(m_SelectJob, "A")) { change = IdleGameManager.Instance.ArcherCharChange.GetComponent<CharChange>(); }
      else if (CSingleton<StringManager>.Instance.Compare(m_SelectJob, "W")) { change = IdleGameManager.Instance.WizardCharChange.GetComponent<CharChange>(); }
      else if (CSingleton<StringManager>.Instance.Compare(m_SelectJob, "D")) { change = IdleGameManager.Instance.DoctorCharChange.GetComponent<CharChange>(); }

      change.ReplaceSword(m_SelectJob, m_SelectArmor, m_CostumeFlag);
    }
  }
  public void Set_ButtonState(ObscuredBool lockflag)
  {
    if (lockflag == true)
    {
      m_BtnState[0].SetActive(true);
      m_BtnState[1].SetActive(false);
    } 
    else
    {
      m_BtnState[0].SetActive(false);
      m_BtnState[1].SetActive(true);
    }
  }
  /// <summary>
  /// Opens the armor tab, then turns on the knight toggle.
  /// </summary>
  public void Btn_TutoClick()
  {
    Tab_Armor();
    m_Tap_knight.value = true;
  }
  /// <summary>
  /// OnEnable and Btn_TutoClick both call this, so the panel always reopens on the armor view.
  /// </summary>
  public void Tab_Armor()
  {
    tab[0].SetActive(true);
    tab[1].SetActive(false);
    Armor.SetActive(true);
    Weapon.SetActive(false);
  }
  public void Tab_Weapon()
  {
    tab[0].SetActive(false);
    tab[1].SetActive(true);
    Armor.SetActive(false);
    Weapon.SetActive(true);
  }
  /// <summary>
  /// Each Tab_ job method plays the same sound and resets both the weapon and armor scroll views
  /// for its job index, from 0 in Tab_Kni to 4 in Tab_Doc, whichever view is visible.
  /// </summary>
  public void Tab_Kni()
  {
    SoundGM.Instance.CallSound_1();
    m_WeaponScrollview[0].ResetPosition();
    m_ArmorScrollview[0].ResetPosition();
  }

  public void Tab_Ass()
  {
    SoundGM.Instance.CallSound_1();
    m_WeaponScrollview[1].ResetPosition();
    m_ArmorScrollview[1].ResetPosition();
  }

  public void Tab_Arc()
  {
    SoundGM.Instance.CallSound_1();
    m_WeaponScrollview[2].ResetPosition();
    m_ArmorScrollview[2].ResetPosition();
  }

  public void Tab_Wiz()
  {
    SoundGM.Instance.CallSound_1();
    m_WeaponScrollview[3].ResetPosition();
    m_ArmorScrollview[3].ResetPosition();
  }

  public void Tab_Doc()
  {
    SoundGM.Instance.CallSound_1();
    m_WeaponScrollview[4].ResetPosition();
    m_ArmorScrollview[4].ResetPosition();
  }
}
