/*
 * Shows a pack's detail panel: a single instance registers itself and hides at Awake, and
 * SetDetails then fills the labels, working out the currency amounts and the bonus text from the
 * pack type and index. Type "R" uses the rebirth-buff layout and smaller multipliers; every other
 * type uses the tournament layout. The grid is laid out again after each change to what is shown.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;



public class PackageDetailManager : MonoBehaviour
{
    static PackageDetailManager m_Instance = null;
    public UILabel m_TitleLabel;
    public GameObject m_DiaObj;
    public UILabel m_DiaCntLabel;
    public GameObject m_HonorObj;
    public UILabel m_HonorCntLabel;
    public GameObject m_AbilityObj_R;
    public UILabel m_AbilityLabel_R;
    public GameObject m_AbilityObj_B;
    public UILabel m_AbilityLabel_B;
    public UILabel m_OnceLabel;
    public UIGrid m_Grid;



    public static PackageDetailManager Instance
    {
        get
        {
            return m_Instance;
        }
    }

    /// <summary>
    /// Instance is set before Hide so that callers can reach the panel while it is still inactive.
    /// </summary>
    void Awake()
    {
        m_Instance = this;

        m_Grid.Reposition();

        Hide();
    }

    void OnEnable()
    {
        m_Grid.Reposition();
    }

    void OnDisable()
    {
        m_Grid.Reposition();
    }

    /// <summary>
    /// Opens the panel and fills it; the type string picks the pricing tier and idx scales every
    /// amount.
    /// </summary>
    public void SetDetails(ObscuredString type, ObscuredInt idx)
    {
        Show();

        SoundGM.Instance.CallSound_1();

        int diaCnt = 0;
        int honorCnt = 0;

        // Example: type "R", idx 2 gives 4000 diamonds and 400 honor; any other type with idx 3
        // gives 18000 and 1800.
        if (CSingleton<StringManager>.Instance.Compare(type, "R"))
        {
            diaCnt = 2000 * idx;
            honorCnt = 200 * idx;
        }
        else
        {
            diaCnt = 6000 * idx;
            honorCnt = 600 * idx;
        }

        if (CSingleton<StringManager>.Instance.Compare(type, "R"))
            m_TitleLabel.text = CSingleton<StringManager>.Instance.GetString(CSingleton<StringManager>.Instance.Concat("str_once_package_shop_add_", idx.ToString()));
        else
            m_TitleLabel.text = CSingleton<StringManager>.Instance.GetString(CSingleton<StringManager>.Instance.Concat("str_once_package_shop_tournament_", idx.ToString()));
        m_DiaCntLabel.text = CSingleton<StringManager>.Instance.AddComma(diaCnt);
        m_HonorCntLabel.text = CSingleton<StringManager>.Instance.AddComma(honorCnt);

        if (CSingleton<StringManager>.Instance.Compare(type, "R"))
        {
            m_AbilityObj_R.SetActive(true);
            m_AbilityObj_B.SetActive(false);
            // The rebirth buff is 3 per index step, so idx 2 shows 6 in the format string.
            m_AbilityLabel_R.text = string.Format(CSingleton<StringManager>.Instance.GetString("str_shop_package_rebirth_buff"), 3 * idx);
        }
        else
        {
            m_AbilityObj_R.SetActive(false);
            m_AbilityObj_B.SetActive(true);
            m_AbilityLabel_B.text = CSingleton<StringManager>.Instance.GetString(CSingleton<StringManager>.Instance.Concat("str_shop_package_tournament_", idx.ToString()));
        }

        m_OnceLabel.text = CSingleton<StringManager>.Instance.GetString("str_package_tournament_once");

        // Repositioning after the SetActive toggles lets the grid lay itself out with only the
        // ability row that is now active.
        m_Grid.Reposition();
    }

    public void Show()
    {
        gameObject.SetActive(true);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }
}
