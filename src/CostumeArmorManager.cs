/*
 * Runs the armor tab of the costume shop by filling a CUIListView with CostumeArmorCellManager
 * rows and acting on their buy requests. A flag-3 request (no class owns it) asks for a yes/no in
 * the shared cpopup. A flag-2 request (some classes own it) opens m_BuyPopup, whose buttons call
 * OnClickOkBtn or OnClickNoBtn. BuyItem spends diamonds, sets the costume's bit for all five
 * classes, dresses the five preview characters and refreshes the list. DataManager's
 * m_CostumeBuyFlag blocks other buy clicks from the player's choice until the purchase ends.
 */
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

public class CostumeArmorManager : MonoBehaviour
{
    public CUIListView m_ListView;
    public GameObject m_KnightCloth;
    public GameObject m_AssassinCloth;
    public GameObject m_ArcherCloth;
    public GameObject m_WizardCloth;
    public GameObject m_DoctorCloth;
    public GameObject m_BuyPopup;
    public UILabel m_BuyPriceLabel;

    /// <summary>
    /// Holds only the indices 0 to Count-1, and its length is the item count the list view asks
    /// for.
    /// </summary>
    private List<int> m_List = new List<int>();
    private List<Costume> m_ArmorList = new List<Costume>();
    private ObscuredInt m_Index = 0;
    private ObscuredInt m_OwnFlag = 0;
    private ObscuredInt m_Price = 0;

    private void Start()
    {
        m_ArmorList = GameDataManager.GetCostumeArmorListForShop();

        for (int i = 0; i < m_ArmorList.Count; i++)
            m_List.Add(i);

        // Both handlers are attached before Init, since the list view calls them to build its
        // rows.
        m_ListView.OnUpdateItem += OnUpdateItem;
        m_ListView.OnGetItemCount += OnGetItemCount;
        m_ListView.Init();
    }

    private int OnGetItemCount()
    {
        return m_List.Count;
    }

    private void OnUpdateItem(int idx, GameObject obj)
    {
        CostumeArmorCellManager cell = obj.GetComponent<CostumeArmorCellManager>();
        cell.SetData(m_ArmorList, idx, Callback, "A");
    }
        
    private void Callback(ObscuredInt idx, ObscuredInt ownFlag, ObscuredInt price)
    {
        // Kept so OnClickOkBtn can buy from these fields after the flag-2 popup.
        m_Index = idx;
        m_OwnFlag = ownFlag;
        m_Price = price;

        if (ownFlag == 3)
        {
            IdleGameManager.Instance.cpopup.SetBtnLabel(StringManager.Instance.GetString("popup_btn_yes"), StringManager.Instance.GetString("popup_btn_no"), string.Empty);
            IdleGameManager.Instance.cpopup.Init(CPopup.TYPE.SELECT, StringManager.Instance.GetString("popup_title_alert"), StringManager.Instance.GetString("str_purchase"), 
                () => {
                    // The flag is set only on Yes; No or close just hides the popup and leaves it
                    // clear.
                    DataManager.Instance.m_CostumeBuyFlag = true;
                    BuyItem(idx, ownFlag, price);
                }, 
                () => {
                    IdleGameManager.Instance.cpopup.Hide();
                }, null,
                () => {
                    IdleGameManager.Instance.cpopup.Hide();
                }
            );
        }
        else if (ownFlag == 2)
        {
            DataManager.Instance.m_CostumeBuyFlag = true;
            m_BuyPriceLabel.text = StringManager.Instance.Concat(new string[] { "X ", StringManager.Instance.AddComma(price) });
            m_BuyPopup.SetActive(true);
        }
    }

    public void OnClickOkBtn()
    {
        IdleGameManager.Instance.cpopup.Hide();

        m_BuyPopup.SetActive(false);

        BuyItem(m_Index, m_OwnFlag, m_Price);
    }

    public void OnClickNoBtn()
    {
        IdleGameManager.Instance.cpopup.Hide();

        DataManager.Instance.m_CostumeBuyFlag = false;

        m_BuyPopup.SetActive(false);
        m_Index = 0;
        m_OwnFlag = 0;
        m_Price = 0;
    }

    private void BuyItem(ObscuredInt idx, ObscuredInt ownFlag, ObscuredInt price)
    {
        Costume c = GameDataManager.GetCostumeArmorForShopByNo(idx);

        // With too few diamonds nothing is spent, and the flag is cleared so the player can try
        // again.
        if (PlayerData.Instance.Dia < price)
        {
            IdleGameManager.Instance.cpopup.Hide();

            Menu.Instance.Btn_Nodia_On();

            DataManager.Instance.m_CostumeBuyFlag = false;

            return;    
        }

        PlayerData.Instance.SetDia(-price);

        // OR-ing the bit into all five masks makes a partly owned costume fully owned, so after
        // Refresh its row shows flag 1.
        PlayerData.Instance.CostumeK |= c.BIT_NO;
        PlayerData.Instance.CostumeS |= c.BIT_NO;
        PlayerData.Instance.CostumeA |= c.BIT_NO;
        PlayerData.Instance.CostumeW |= c.BIT_NO;
        PlayerData.Instance.CostumeD |= c.BIT_NO;

        FreeCheck.Instance.FreeDArmor();

        // CharChange receives the costume NO minus one; for NO 3 the previews get 2.
        idx -= 1;
        m_KnightCloth.GetComponent<CharChange>().Change("K", idx, true);
        m_AssassinCloth.GetComponent<CharChange>().Change("S", idx, true);
        m_ArcherCloth.GetComponent<CharChange>().Change("A", idx, true);
        m_WizardCloth.GetComponent<CharChange>().Change("W", idx, true);
        m_DoctorCloth.GetComponent<CharChange>().Change("D", idx, true);

        // Re-runs SetData on the rows so they show the new ownership and prices.
        m_ListView.Refresh();

        IdleGameManager.Instance.cpopup.Hide();
        IdleGameManager.Instance.cpopup.SetBtnLabel(string.Empty, string.Empty, StringManager.Instance.GetString("Popup_CONFIRM"));
        IdleGameManager.Instance.cpopup.Init(CPopup.TYPE.CONFIRM, StringManager.Instance.GetString("popup_title_alert"), StringManager.Instance.GetString("str_purchase_complete"), 
            null, null,
            () => {

                IdleGameManager.Instance.cpopup.Hide();
                // Both the confirm and close handlers clear the flag, which ends the purchase.
                DataManager.Instance.m_CostumeBuyFlag = false;
            }, 
            () => {
                IdleGameManager.Instance.cpopup.Hide();
                DataManager.Instance.m_CostumeBuyFlag = false;
            }
        );
    }
}
