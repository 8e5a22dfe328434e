/*
 * Fills three parallel lists of sprite path, bit number and attribute letter, where the same index
 * in each list describes one list-view item. The order is basic armors, costume armors, basic
 * swords, then costume swords. Start builds the lists once and then binds them to a CUIListView
 * through two callbacks. OnEnable only resets the view and never rebuilds the data.
 */
using System.Collections.Generic;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class CharacterEquipManager : MonoBehaviour
{
    public CUIListView m_EquipListView;

    /// <summary>
    /// Holds the indices 0 to n-1 of the path list; only its count is read.
    /// </summary>
    private List<int> m_EquiptList = new List<int>();
    /// <summary>
    /// m_PathList, m_BitList and m_AttList always grow together, so they stay the same length.
    /// </summary>
    private List<ObscuredString> m_PathList = new List<ObscuredString>();
    private List<ObscuredInt> m_BitList = new List<ObscuredInt>();
    private List<ObscuredString> m_AttList = new List<ObscuredString>();

    private ObscuredBool m_Open = false;

    // Use this for initialization
    void Start()
    {
        ObscuredString[] arrJob = { "K", "S", "A", "W", "D" };

        for (ObscuredInt armorIdx = 0; armorIdx < CSingleton<ArmorDataManager>.Instance.GetArmorList().Count; ++armorIdx)
        {
            for (ObscuredInt ii = 0; ii < arrJob.Length; ++ii)
            {
                // Each basic item adds five entries, one per code, with sprite names prefixed
                // "COMMON-".
                m_PathList.Add(CSingleton<StringManager>.Instance.Concat(
                    "COMMON-",
                    CSingleton<ArmorDataManager>.Instance.Get_SpriteName(arrJob[ii], armorIdx)
                    )
                );
                // The bit number is one-based, so armorIdx 0 stores 1.
                m_BitList.Add(armorIdx + 1);
                m_AttList.Add("A");    // ARMOR
            }
        }

        List<Costume> cstArmorList = GameDataManager.GetCostumeArmorListForCloset();
        for (ObscuredInt ii = 0; ii < cstArmorList.Count; ++ii)
        {
            // A costume PATH holds several sprite names separated by '/'. Each part becomes its
            // own entry sharing the costume's BIT_NO, so "a/b" adds two entries.
            string[] cstSplit = cstArmorList[ii].PATH.ToString().Split('/');
            for (ObscuredInt jj = 0; jj < cstSplit.Length; ++jj)
            {
                m_PathList.Add(
                    CSingleton<StringManager>.Instance.Concat(
                    "COSTUME-",
                    cstSplit[jj])
                );
                m_BitList.Add(cstArmorList[ii].BIT_NO);
                m_AttList.Add("A");
            }
        }

        for (ObscuredInt swordIdx = 0; swordIdx < CSingleton<SwordDataManager>.Instance.GetSwordList().Count; ++swordIdx)
        {
            for (ObscuredInt ii = 0; ii < arrJob.Length; ++ii)
            {
                m_PathList.Add(CSingleton<StringManager>.Instance.Concat(
                    "COMMON-",
                    CSingleton<SwordDataManager>.Instance.Get_SpriteName(arrJob[ii], swordIdx)
                    )
                );
                m_BitList.Add(swordIdx + 1);
                m_AttList.Add("S");    // SWORD
            }
        }

        List<Costume> cstSwordList = GameDataManager.GetCostumeSwordListForCloset();
        for (ObscuredInt ii = 0; ii < cstSwordList.Count; ++ii)
        {
            string[] cstSplit = cstSwordList[ii].PATH.ToString().Split('/');
            for (ObscuredInt jj = 0; jj < cstSplit.Length; ++jj)
            {
                m_PathList.Add(
                    CSingleton<StringManager>.Instance.Concat(
                    "COSTUME-",
                    cstSplit[jj])
                );
                m_BitList.Add(cstSwordList[ii].BIT_NO);
                m_AttList.Add("S");
            }
        }

        // This runs after all four groups are added, so the count covers every entry.
        for (ObscuredInt ii = 0; ii < m_PathList.Count; ++ii)
            m_EquiptList.Add(ii);

        m_EquipListView.OnUpdateItem += OnUpdateItem;
        m_EquipListView.OnGetItemCount += OnGetItemCount;

        m_EquipListView.Init();

        m_Open = true;
    }

    int OnGetItemCount()
    {
        return m_EquiptList.Count;
    }

    void OnUpdateItem(int idx, GameObject obj)
    {
        CharacterEquipCellManager eCell = obj.GetComponent<CharacterEquipCellManager>();
        eCell.SetData(m_PathList[idx], m_BitList[idx], m_AttList[idx], idx);
    }

    private void OnEnable()
    {
        // On first activation OnEnable runs before Start, and m_Open is still false, so Reset is
        // skipped until the view has been initialised.
        if (m_Open)
            m_EquipListView.Reset();
    }
}
