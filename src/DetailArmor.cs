/*
 * Fills the armor detail panel for one class and level: the class icon, the next armor's picture,
 * name and level, the current and next power and set bonuses, and a row of five small icons.
 * SetImg names those icons for armor lv + 1 in K, S, A, W, D order, and SetCheck tints each one by
 * that class's own level. m_SmallIcons therefore needs at least five entries in that order.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

public class DetailArmor : MonoBehaviour
{
    public UILabel m_ArmorName;
    public UILabel m_Lv;
    public UISprite m_ArmorImage;
    public UILabel m_NowPower;
    public UILabel m_NextPower;
    public UILabel m_NowSet;
    public UILabel m_NextSet;
    public UISprite m_miniIcon;
    public UIGrid m_Grid;
    public UISprite[] m_SmallIcons;

    public void Setdetail(ObscuredString job, ObscuredInt lv)
    {
        // Only a matching letter sets the icon; any other job keeps the previous sprite.
        if (StringManager.Instance.Compare(job, "K"))
        {
            m_miniIcon.spriteName = "knight_icon";
        }
        if (StringManager.Instance.Compare(job, "S"))
        {
            m_miniIcon.spriteName = "assesin_icon";
        }
        if (StringManager.Instance.Compare(job, "A"))
        {
            m_miniIcon.spriteName = "archer_icon";
        }
        if (StringManager.Instance.Compare(job, "W"))
        {
            m_miniIcon.spriteName = "wizard_icon";
        }
        if (StringManager.Instance.Compare(job, "D"))
        {
            m_miniIcon.spriteName = "healer_icon";
        }

        m_miniIcon.MakePixelPerfect();

        m_ArmorImage.spriteName = ArmorDataManager.Instance.Get_SpriteName(job, lv + 1);
        m_ArmorImage.MakePixelPerfect();
        m_ArmorImage.transform.localScale = new Vector3(0.7f, 0.7f, 0);

        m_ArmorName.text = StringManager.Instance.GetString(ArmorDataManager.Instance.GetArmorName(job, lv + 1));
        m_Lv.text = StringManager.Instance.Concat("LV.", (lv + 2).ToString());

        // The bonus at lv is the current one and the bonus at lv + 1 is the next. The cast to int
        // drops the fraction, so 12.7 shows as "12%".
        float index = ArmorDataManager.Instance.ArmorIndex(lv, "power");
        ObscuredString str = StringManager.Instance.Concat(StringManager.Instance.AddComma((int)index), "%");
        m_NowPower.text = str;
        index = ArmorDataManager.Instance.ArmorIndex(lv + 1, "power");
        str = StringManager.Instance.Concat(StringManager.Instance.AddComma((int)index), "%");
        m_NextPower.text = str;
        index = ArmorDataManager.Instance.ArmorIndex(lv, "set");
        str = StringManager.Instance.Concat(StringManager.Instance.AddComma((int)index), "%");
        m_NowSet.text = str;
        index = ArmorDataManager.Instance.ArmorIndex(lv + 1, "set");
        str = StringManager.Instance.Concat(StringManager.Instance.AddComma((int)index), "%");
        m_NextSet.text = str;

        SetImg(lv);
        SetCheck(lv);
    }

    private void SetImg(ObscuredInt lv)
    {
        ObscuredString[] Jobname = { "K", "S", "A", "W", "D" };

        // Sprite names are the class letter, "lv" and lv + 1, so lv 3 gives "Klv4" for the knight
        // slot.
        lv += 1;

        for (ObscuredInt i = 0; i < Jobname.Length; ++i)
        {
            ObscuredString imgname = StringManager.Instance.Concat(Jobname[i].ToString(), "lv", lv.ToString());
            m_SmallIcons[i].spriteName = imgname;
            m_SmallIcons[i].MakePixelPerfect();
            m_SmallIcons[i].transform.localScale = new Vector3(0.8f, 0.8f, 0);
        }

        m_Grid.Reposition();
    }

    private void SetCheck(ObscuredInt lv)
    {
        ObscuredInt[] Jobweaponlv = { PlayerData.Instance.KWeaponLV, PlayerData.Instance.SWeaponLV, PlayerData.Instance.AWeaponLV, PlayerData.Instance.WWeaponLV, PlayerData.Instance.DWeaponLV };

        for (ObscuredInt i = 0; i < Jobweaponlv.Length; ++i)
        {
            // An icon is black when lv is at least that class's level and white otherwise. With lv
            // 3, a class at level 5 is white and a class at level 3 is black.
            m_SmallIcons[i].color = (lv >= Jobweaponlv[i]) ? Color.black : Color.white;
        }
    }
}
