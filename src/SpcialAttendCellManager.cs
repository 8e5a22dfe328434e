/*
 * Fills one cell of the special attendance list with the day number, reward icon, amount text and
 * colour. It sets the focus and check markers from PlayerData's AttendValue, AcquireValue and Get.
 * Day 2 is an armor costume and is drawn differently, and its cell can open a detail popup through
 * the action handed in by SpecialAttendManager.
 */
using UnityEngine;

public class SpcialAttendCellManager : MonoBehaviour
{
    public GameObject m_FocusObj = null;
    public GameObject m_CheckObj = null;
    public GameObject m_IssueObj = null;
    public UILabel m_NumberLabel = null;
    public UISprite m_IconImage = null;
    public UILabel m_CntLabel = null;

    private System.Action m_Action = null;
    private CodeStage.AntiCheat.ObscuredTypes.ObscuredInt m_Idx = 0;

    /// <summary>
    /// idx arrives zero-based and is kept that way in m_Idx; after the increment it is the
    /// one-based day. A null action keeps whatever action was stored earlier.
    /// </summary>
    public void SetData(CodeStage.AntiCheat.ObscuredTypes.ObscuredInt idx, System.Action action = null)
    {
        if (action != null)
        {
            m_Action = action;
        }

        m_Idx = idx;
        idx += 1;

        // Get > 0 is the state in which SpecialAttendManager unlocks the acquire button; then
        // focus is on day AttendValue. Otherwise focus is on AttendValue - 1, the last acquired
        // day. For example, AttendValue 4 with Get 0 focuses day 3.
        if (CSingleton<PlayerData>.Instance.Get > 0)
        {
            m_FocusObj.SetActive(CSingleton<PlayerData>.Instance.AttendValue == idx ? true : false);
        }
        else
        {
            m_FocusObj.SetActive(CSingleton<PlayerData>.Instance.AttendValue - 1 == idx ? true : false);
        }
        // Every day up to and including AcquireValue is checked.
        m_CheckObj.SetActive(CSingleton<PlayerData>.Instance.AcquireValue >= (idx) ? true : false);
        m_IssueObj.SetActive(idx == 2 ? true : false);

        m_NumberLabel.text = idx.ToString();
        // Day 2 uses sprite "204" from the shop armor atlas, shrunk to 0.7 and moved down 10
        // units. Odd days show a jewel and the other even days a trophy.
        m_IconImage.atlas = idx == 2 ? CSingleton<DataManager>.Instance.m_ShopArmorAtlas : Resources.Load("Atlas/UIAtlas", typeof(UIAtlas)) as UIAtlas;
        CodeStage.AntiCheat.ObscuredTypes.ObscuredString spriteName = string.Empty;

        if (idx == 2)
        {
            spriteName = "204";
        }
        else
        {
            spriteName = idx % 2 == 1 ? "jewel" : "trophy_icon";
        }

        m_IconImage.spriteName = spriteName;
        m_IconImage.MakePixelPerfect();

        if (idx == 2)
        {
            m_IconImage.transform.localScale = new Vector2(0.7f, 0.7f);
            m_IconImage.transform.localPosition = new Vector2(0f, -10f);
        }
        else
        {
            m_IconImage.transform.localScale = new Vector2(1f, 1f);
            m_IconImage.transform.localPosition = Vector2.zero;
        }

        // Day 2's count is localized text shown as is. The other counts are numeric strings,
        // parsed and comma-formatted, for example "1500" becomes "1,500".
        m_CntLabel.text = idx == 2 ? GetCount(idx).ToString() : CSingleton<StringManager>.Instance.AddComma(CSingleton<StringManager>.Instance.StringToInteger(GetCount(idx)));
        m_CntLabel.effectStyle = idx == 2 ? UILabel.Effect.Outline8 : UILabel.Effect.None;
        m_CntLabel.effectColor = idx == 2 ? new Color(53 / 255f, 30 / 255f, 25 / 255f) : Color.white;
        m_CntLabel.effectDistance = idx == 2 ? new Vector2(1.5f, 1.5f) : Vector2.zero;
        // Odd days get one tint, day 2 a light tone on top of its dark outline, and days 4 and 6 a
        // yellow.
        m_CntLabel.color = idx % 2 == 1 ? new Color(0.24675325f, 231 / 255f, 138 / 255f) :
            idx == 2 ? new Color(242 / 255f, 207 / 255f, 169 / 255f) : new Color(244 / 255f, 225 / 255f, 73 / 255f);
    }

    /// <summary>
    /// Amounts for days 1 to 6 match what SpecialAttendManager.OnClickAcquireBtn grants for the
    /// same AttendValue. Any other day yields an empty string.
    /// </summary>
    private CodeStage.AntiCheat.ObscuredTypes.ObscuredString GetCount(CodeStage.AntiCheat.ObscuredTypes.ObscuredInt idx)
    {
        CodeStage.AntiCheat.ObscuredTypes.ObscuredString rStr = string.Empty;

        switch (idx)
        {
            case 1:
                rStr = "300";
                break;
            case 2:
                rStr = CSingleton<StringManager>.Instance.GetString("popup_main_post_detail");
                break;
            case 3:
                rStr = "700";
                break;
            case 4:
                rStr = "100";
                break;
            case 5:
                rStr = "1500";
                break;
            case 6:
                rStr = "300";
                break;
        }

        return rStr;
    }

    public void OnClickDetailArmor()
    {
        // m_Idx 1 is the zero-based index of day 2, the armor cell, so clicks on every other cell
        // do nothing.
        if (m_Idx == 1 && m_Action != null)
        {
            m_Action();
        }
    }
}
