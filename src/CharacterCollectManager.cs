/*
 * Builds a flat list of collection entries and shows them in a CUIListView through two callbacks.
 * Each entry is a string dictionary with "type", "step" and "path" keys, plus "worker" or "maxLv"
 * for some kinds. Entries come from pet paths, the pet shop list, fixed and list-driven relics,
 * ancient and legend relics, and accessories. Awake fills the pet and relic path lists before Init
 * reads them. OnDisable clears the lists and unhooks the callbacks, and OnEnable rebuilds
 * everything once m_Open shows the first Init has run.
 */
using System.Collections.Generic;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class CharacterCollectManager : MonoBehaviour
{
    public CUIListView m_ListView;

    /// <summary>
    /// Holds the indices 0 to n-1 of m_CollectDictList; only its count is read, by OnGetItemCount.
    /// </summary>
    private List<int> m_List = new List<int>();
    private List<Dictionary<string, string>> m_CollectDictList = new List<Dictionary<string, string>>();

    /// <summary>
    /// Stays false until the first Init finishes. On first activation OnEnable runs before Start,
    /// so this guard keeps Init from running twice then.
    /// </summary>
    private ObscuredBool m_Open = false;

    private void Awake()
    {
        // These must be filled before Init reads GetPetPathList and GetRelicPathList, and Awake
        // always runs before Start.
        GameDataManager.SetPetPathList();
        GameDataManager.SetRelicPathList();
    }

    // Use this for initialization
    void Start()
    {
        Init();
    }

    private void Init()
    {
        // Collect Dictionary List 설정
        // Pet
        for (ObscuredInt petIdx = 0; petIdx < GameDataManager.GetPetPathList().Count; ++petIdx)
        {
            ObscuredString petPath = GameDataManager.GetPetPathList()[petIdx];

            Dictionary<string, string> collectDict = new Dictionary<string, string>();
            ObscuredString type = string.Empty;
            // The first matching word wins, so a path containing several of them takes the
            // earliest branch; a path matching none gets "D".
            if (petPath.ToString().Contains("dragon"))
                type = "K";
            else if (petPath.ToString().Contains("wolf"))
                type = "S";
            else if (petPath.ToString().Contains("unicone"))
                type = "A";
            else if (petPath.ToString().Contains("bird"))
                type = "W";
            else
                type = "D";

            // Parses only the last character of the path. Digits 1 to 5 map to steps 1, 4, 7, 10
            // and 13 (3 × itemNo − 2), so a path ending in "3" gets step 7. Any other value leaves
            // step at 0.
            ObscuredInt itemNo = CSingleton<StringManager>.Instance.StringToInteger(petPath.ToString().Substring(petPath.ToString().Length - 1));
            ObscuredInt step = 0;
            if (itemNo == 1)
                step = 1;
            else if (itemNo == 2)
                step = 4;
            else if (itemNo == 3)
                step = 7;
            else if (itemNo == 4)
                step = 10;
            else if (itemNo == 5)
                step = 13;
            collectDict.Add("worker", type);
            collectDict.Add("step", step.ToString());
            collectDict.Add("path", petPath);
            collectDict.Add("type", "P");

            m_CollectDictList.Add(collectDict);
        }

        ObscuredString[] arrJob = { "K", "S", "A", "W", "D" };

        // pet shop
        for (ObscuredInt ii = 0; ii < CSingleton<DataManager>.Instance.m_PetShopList.Count; ++ii)
        {
            // Index 0 of the pet shop list never produces entries. Each later index produces five
            // entries, one per code in arrJob, with the shop index as the step.
            if (ii <= 0)
                continue;

            for (ObscuredInt jj = 0; jj < arrJob.Length; ++jj)
            {
                Dictionary<string, string> dic = GameDataManager.GetPetShopListByNo(ii);

                // With a shop path "p" and code "S", this builds "p_S_1".
                ObscuredString petPath = CSingleton<StringManager>.Instance.Concat(dic["path"], "_", arrJob[jj], "_1");

                Dictionary<string, string> collectDict = new Dictionary<string, string>();
                collectDict.Add("step", ii.ToString());
                collectDict.Add("path", petPath);
                collectDict.Add("type", "PS");

                m_CollectDictList.Add(collectDict);
            }
        }

        // Relic
        Dictionary<string, string> collectDict_R = new Dictionary<string, string>();
        collectDict_R.Add("step", "1");
        collectDict_R.Add("maxLv", "50");
        collectDict_R.Add("path", "icon19");
        collectDict_R.Add("type", "R");
        m_CollectDictList.Add(collectDict_R);
        collectDict_R = new Dictionary<string, string>();
        collectDict_R.Add("step", "4");
        collectDict_R.Add("maxLv", "20");
        collectDict_R.Add("path", "boxfairy");
        collectDict_R.Add("type", "R");
        m_CollectDictList.Add(collectDict_R);
        collectDict_R = new Dictionary<string, string>();
        collectDict_R.Add("step", "5");
        collectDict_R.Add("maxLv", "20");
        collectDict_R.Add("path", "explorer");
        collectDict_R.Add("type", "R");
        m_CollectDictList.Add(collectDict_R);

        // Maps each position in the relic path list to both the step number and the id passed to
        // Get_RelicInfo. The loop indexes it by relicIdx, so the relic path list must hold at most
        // 20 entries.
        ObscuredInt[] arrRelic = { 3, 24, 11, 25, 26, 7, 17, 18, 19, 20, 21, 16, 12, 23, 22, 9, 15, 10, 13, 14 };

        for (ObscuredInt relicIdx = 0; relicIdx < GameDataManager.GetRelicPathList().Count; ++relicIdx)
        {
            ObscuredString relicPath = GameDataManager.GetRelicPathList()[relicIdx];

            Dictionary<string, string> collectDict = new Dictionary<string, string>();
            collectDict.Add("step", arrRelic[relicIdx].ToString());

            RelicInfo relicInfo = CSingleton<RelicAbility>.Instance.Get_RelicInfo(arrRelic[relicIdx]);
            collectDict.Add("maxLv", relicInfo.MaxLv.ToString());
            collectDict.Add("path", relicPath);
            collectDict.Add("type", "R");

            m_CollectDictList.Add(collectDict);
        }

        // Ancient Relic
        for (ObscuredInt ii = 0; ii < CSingleton<DataManager>.Instance.m_AncientLvList.Count; ++ii)
        {
            // The path uses a two-digit, one-based suffix, so ii 0 gives "AncientRelic01" with
            // step "1".
            ObscuredString arPath = CSingleton<StringManager>.Instance.Concat("AncientRelic", string.Format("{0:D2}", ii + 1));

            Dictionary<string, string> collectDict = new Dictionary<string, string>();
            collectDict.Add("step", (ii + 1).ToString());
            collectDict.Add("path", arPath);
            collectDict.Add("type", "AR");

            m_CollectDictList.Add(collectDict);
        }

        // Legend Relic
        for (ObscuredInt ii = 0; ii < CSingleton<DataManager>.Instance.m_LegendLvList.Count; ++ii)
        {
            // Uses the same one-based, two-digit numbering as the ancient relics, for example
            // "LegendRelic03" for ii 2.
            ObscuredString arPath = CSingleton<StringManager>.Instance.Concat("LegendRelic", string.Format("{0:D2}", ii + 1));

            Dictionary<string, string> collectDict = new Dictionary<string, string>();
            collectDict.Add("step", (ii + 1).ToString());
            collectDict.Add("path", arPath);
            collectDict.Add("type", "LR");

            m_CollectDictList.Add(collectDict);
        }

        // Accessory
        for (ObscuredInt ii = 0, cc = (ObscuredInt)(GameDataManager.GetAllAccessoryList().Count / 5); ii < cc; ++ii)
        {
            for (ObscuredInt jj = 0; jj < 5; ++jj)
            {
                ObscuredString accI = CSingleton<StringManager>.Instance.Concat(
                    (ii + 1).ToString(), "_",
                    (jj + 1).ToString()
                    );

                Dictionary<string, string> collectDict = new Dictionary<string, string>();
                // Here the step is the user's current level for that accessory rather than a fixed
                // value.
                collectDict.Add("step", GameDataManager.GetUserAccessoryLevel(ii + 1, jj + 1).ToString());
                collectDict.Add("path", accI);
                collectDict.Add("type", "A");

                m_CollectDictList.Add(collectDict);
            }
        }

        // The index list is filled only after every kind has been appended, so its count matches
        // m_CollectDictList.
        for (ObscuredInt ii = 0; ii < m_CollectDictList.Count; ++ii)
            m_List.Add(ii);

        // Subscribing with += is safe on re-Init because OnDisable sets both delegates to null
        // first.
        m_ListView.OnUpdateItem += OnUpdateItem;
        m_ListView.OnGetItemCount += OnGetItemCount;

        // The list view is initialised only after both callbacks are attached, so it can query the
        // item count.
        m_ListView.Init();

        m_Open = true;
    }

    public void OnUpdateItem(int idx, GameObject go)
    {
        // The cell receives the whole list plus the index and reads its own entry from it.
        CharacterCollectCellManager cCell = go.GetComponent<CharacterCollectCellManager>();
        cCell.SetData(m_CollectDictList, idx);
    }

    public int OnGetItemCount()
    {
        return m_List.Count;
    }

    private void OnEnable()
    {
        if (m_Open)
            Init();
    }

    private void OnDisable()
    {
        // The lists must be empty before the next Init, because Init only appends; without this
        // every re-enable would duplicate all entries.
        if (m_List.Count > 0)
            m_List.Clear();

        if (m_CollectDictList.Count > 0)
            m_CollectDictList.Clear();

        // Assigning null drops every handler on these delegates, not only this manager's.
        m_ListView.OnUpdateItem = null;
        m_ListView.OnGetItemCount = null;
    }
}
