/*
 * Drives a five-slot weapon panel. Awake creates a shared static ABCPrint. Start triggers the
 * free-weapon checks on IdleGameManager and FreeCheck, then labels each Armoritem cell with a job
 * letter and the player's level for that weapon. Finally it hides the detail panel.
 * OpenDetailArmor shows that panel for a chosen job and level, and FreeState forwards a free-state
 * update to one cell.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class Weapon : MonoBehaviour
{
    public GameObject m_DetailArmor = null;
    public GameObject[] m_Cell = new GameObject[5];
    public static ABCPrint abcprint = null;
    void Awake()
    {
        abcprint = new ABCPrint();
    }


    // Use this for initialization
    void Start()
    {
        IdleGameManager.Instance.CallFreeDWeapon();
        FreeCheck.Instance.CustomStart();

        // Cell order fixes the letter for each slot: index 0 is "K" through index 4, which is "D".
        // FreeState callers use the same indices.
        m_Cell[0].GetComponent<Armoritem>().SetName("K", CSingleton<PlayerData>.Instance.KWeaponLV);
        m_Cell[1].GetComponent<Armoritem>().SetName("S", CSingleton<PlayerData>.Instance.SWeaponLV);
        m_Cell[2].GetComponent<Armoritem>().SetName("A", CSingleton<PlayerData>.Instance.AWeaponLV);
        m_Cell[3].GetComponent<Armoritem>().SetName("W", CSingleton<PlayerData>.Instance.WWeaponLV);
        m_Cell[4].GetComponent<Armoritem>().SetName("D", CSingleton<PlayerData>.Instance.DWeaponLV);
        m_DetailArmor.SetActive(false);
    }

    public void OpenDetailArmor(ObscuredString job, ObscuredInt lv)
    {
        m_DetailArmor.SetActive(true);
        // The panel is activated before Setdetail so it fills an already visible object.
        m_DetailArmor.GetComponent<DetailArmor>().Setdetail(job, lv);
    }

    public void OffDetialArmor()
    {
        if (m_DetailArmor != null)
        {
            m_DetailArmor.SetActive(false);
        }
    }

    public void FreeState(ObscuredInt idx)
    {
        // Valid indices are 0 to 4, matching the five cells.
        m_Cell[idx].GetComponent<Armoritem>().FreeState();
    }
}
