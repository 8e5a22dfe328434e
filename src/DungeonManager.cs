/*
 * Fills a list view with the three dungeon rows and sends each row's detail request to the detail
 * panel. The first OnEnable wires the list's item-update and item-count callbacks and initializes
 * the list. Later enables, Start and ResetListView only reset it, so the rows are redrawn through
 * DungeonCellManager.SetData. The static Instance points to the first DungeonManager whose Awake
 * ran.
 */
using UnityEngine;

/// <summary>
/// Dungeon manager.
/// </summary>
public class DungeonManager : MonoBehaviour 
{
    [SerializeField] private CUIListView m_ListView;
    
    /// <summary>
    /// The row count given to the list view; indices 0 to 2 match the cases handled by
    /// DungeonCellManager and ShowDungeonDetails.
    /// </summary>
    CodeStage.AntiCheat.ObscuredTypes.ObscuredInt DUNGEON_CNT = 3;

    private static DungeonManager m_Instance = null;
    public CodeStage.AntiCheat.ObscuredTypes.ObscuredBool m_ActiveObj = false;
    CodeStage.AntiCheat.ObscuredTypes.ObscuredBool m_FirstActive = false;

    public static DungeonManager Instance
    {
        get { return m_Instance; }
    }

    void Awake()
    {
        if (m_Instance == null)
        {
            m_Instance = this;
        }
    }

    void OnEnable()
    {
        // m_ActiveObj keeps Init from adding the list callbacks twice. This class never clears
        // m_FirstActive, so every enable after the first also resets the list.
        if (!m_ActiveObj)
        {
            Init();
            m_ActiveObj = true;
            m_FirstActive = true;
        }

        if (m_FirstActive && m_ActiveObj)
        {
            m_ListView.Reset();
        }
    }

    void Start()
    {
        if (m_ListView != null && m_ActiveObj)
        {
            m_ListView.Reset();
        }
    }

    #region private methods

    void Init()
    {
        System.Action<int, GameObject> updateItem = delegate (int idx, GameObject obj) {
            DungeonCellManager cell = obj.GetComponent<DungeonCellManager>();
            // Each redraw hands the cell its index and a callback that opens that index's details.
            cell.SetData(idx, delegate(CodeStage.AntiCheat.ObscuredTypes.ObscuredInt dungeon_idx) {
                ShowDungeonDetails(dungeon_idx);
            });
        };

        m_ListView.OnUpdateItem += updateItem;
        m_ListView.OnGetItemCount += delegate {
            return DUNGEON_CNT;
        };

        m_ListView.Init();
    }

    /// <summary>
    /// Shows the dungeon details.
    /// </summary>
    void ShowDungeonDetails(CodeStage.AntiCheat.ObscuredTypes.ObscuredInt idx)
    {
        // Index 0 opens BANGCHIKING, 1 opens TOURNAMENT_N, and any other value opens TOURNAMENT_C.
        if (idx == 0)
        {
            DungeonDetailManager.Instance.Init(DungeonDetailManager.DungeonType.BANGCHIKING);
        }
        else if (idx == 1)
        {
            DungeonDetailManager.Instance.Init(DungeonDetailManager.DungeonType.TOURNAMENT_N);
        }
        else
        {
            DungeonDetailManager.Instance.Init(DungeonDetailManager.DungeonType.TOURNAMENT_C);
        }
    }
    #endregion

    public void ResetListView()
    {
        if (m_ListView != null)
        {
            m_ListView.Reset();
        }
    }
}
