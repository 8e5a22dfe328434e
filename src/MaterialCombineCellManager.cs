/*
 * Sets one cell's icon and count label from its index. Index 23 shows a jewel, 24 a trophy, 25 and
 * above a coin, and lower indices take their image from the list. Index 23 multiplies the count by
 * 100 and index 24 by 10. Index 25 shows the formatted gold instead of the count.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
using System.Collections.Generic;

public class MaterialCombineCellManager : MonoBehaviour
{
    public UISprite m_ImageIcon;
    public UILabel m_CntLabel;

    public void SetData(List<Materials> list, ObscuredInt idx, ObscuredInt cnt, ObscuredDouble gold)
    {
        // Index 23 skips MakePixelPerfect and keeps its current size before scaling.
        if (idx == 23)
            m_ImageIcon.spriteName = "material_jewel";
        else
        {
            // Because 23 is handled above, this branch covers indices 0 to 22.
            if (idx < 24)
            {
                Materials materials = list[idx];
                m_ImageIcon.spriteName = materials.IMAGE;
            }
            else if (idx < 25)
            {
                m_ImageIcon.spriteName = "DB_trophy";
            }
            else
                m_ImageIcon.spriteName = "coin_icon";

            m_ImageIcon.MakePixelPerfect();
        }

        // Only indices 23 to 25 set a scale; other indices keep the scale MakePixelPerfect leaves.
        if (idx == 25)
            m_ImageIcon.transform.localScale = new Vector2(2.0f, 2.0f);
        else if (idx == 24)
            m_ImageIcon.transform.localScale = new Vector2(1.2f, 1.2f);
        else if (idx == 23)
            m_ImageIcon.transform.localScale = new Vector2(1f, 1f);

        // A zero or negative count darkens the icon and empties the label.
        if (cnt <= 0)
        {
            m_ImageIcon.color = Color.black;
            m_CntLabel.text = string.Empty;
        }
        else
        {
            m_ImageIcon.color = Color.white;
            m_CntLabel.text = cnt.ToString();

            // For example, a count of 3 shows "300" at index 23 and "30" at index 24.
            if (idx == 23)
                m_CntLabel.text = (cnt * 100).ToString();
            else if (idx == 24)
                m_CntLabel.text = (cnt * 10).ToString();
        }

        // This runs even when cnt is zero or less, so index 25 always shows the gold.
        if (idx == 25)
            m_CntLabel.text = IdleGameManager.Instance.abcprint.Calcul(gold);

        // Only index 24 is offset; every other cell is re-centred.
        if (idx == 24)
            m_ImageIcon.transform.localPosition = new Vector3(-4.5f, 5f, 0f);
        else
            m_ImageIcon.transform.localPosition = Vector3.zero;
    }
}
