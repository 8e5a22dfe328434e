/*
 * Fills one equipment cell of a character screen from an encoded item path, a number used both as
 * a level and as an ownership bit mask, a type code and an index. SetData chooses the sprite atlas
 * and background from the type and whether the path contains "COMMON", then sets the sprite,
 * scale, level label, set marker and lock marker. For COMMON items, ownership comes from
 * CheckOwn_Common, which compares the given level with per-class levels stored in PlayerData. For
 * paths starting with "COSTUME", ownership comes from CheckOwn, which tests the given bit against
 * per-class bit masks. All results are read from singletons at call time, so calling SetData again
 * after PlayerData changes refreshes the cell.
 */
using System;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class CharacterEquipCellManager : MonoBehaviour
{
    /// <summary>
    /// Sprite whose atlas, sprite name and scale SetData replaces on each call.
    /// </summary>
    public UISprite m_ItemObj;

    /// <summary>
    /// Shown when the item is not owned and hidden when it is.
    /// </summary>
    public GameObject m_LockObj;

    /// <summary>
    /// Set marker, shown only for COMMON items whose level is within the current set count plus
    /// one.
    /// </summary>
    public GameObject m_SetObj;

    public UILabel m_LabelObj;

    public GameObject m_SpecialBase;

    public GameObject m_NormalBase;

    /// <summary>
    /// The path must contain a '-', because pathParts[1] is read below and a path without one
    /// throws. The idx argument is not read here.
    /// </summary>
    public void SetData(ObscuredString path, ObscuredInt bit, ObscuredString type, ObscuredInt idx)
    {
        // Needs a BoxCollider on this object. Once it is disabled, the cell no longer receives
        // collider input.
        GetComponent<BoxCollider>().enabled = false;

        // Type "S" picks a sword atlas and type "A" picks an armor atlas. With any other type, the
        // atlas and both base objects keep their previous state.
        if (CSingleton<StringManager>.Instance.Compare(type, "S"))
        {
            if (path.ToString().Contains("COMMON"))
            {
                m_ItemObj.atlas = CSingleton<DataManager>.Instance.m_NormalSwordAtlas;
                m_SpecialBase.SetActive(true);
                m_NormalBase.SetActive(false);
            }
            else
            {
                m_ItemObj.atlas = CSingleton<DataManager>.Instance.m_ShopSwordAtlas;
                m_SpecialBase.SetActive(false);
                m_NormalBase.SetActive(true);
            }


        }
        else if (CSingleton<StringManager>.Instance.Compare(type, "A"))
        {
            if (path.ToString().Contains("COMMON"))
            {
                m_ItemObj.atlas = CSingleton<DataManager>.Instance.m_NormalArmorAtlas;
            }
            else
            {
                m_ItemObj.atlas = CSingleton<DataManager>.Instance.m_ShopArmorAtlas;
            }
            m_SpecialBase.SetActive(false);
            m_NormalBase.SetActive(true);
        }





        // The text after the first '-' is used as the sprite name and as the key for both
        // ownership checks. For example, "COMMON-K01" gives "K01".
        string[] pathParts = path.ToString().Split('-');
        m_ItemObj.spriteName = pathParts[1];
        m_ItemObj.MakePixelPerfect();

        // Non-COMMON "S" items end up at 0.6 scale, and every other case ends up at 0.7.
        // MakePixelPerfect must run first, because it resets the size that this scale is then
        // applied to.
        m_ItemObj.transform.localScale = CSingleton<StringManager>.Instance.Compare(type, "S") ? new Vector3(0.6f, 0.6f, 0.0f) : new Vector3(0.7f, 0.7f, 0.0f);
        if (CSingleton<StringManager>.Instance.Compare(type, "S") && path.ToString().Contains("COMMON"))
        {
            m_ItemObj.transform.localScale = new Vector3(0.7f, 0.7f, 0.0f);
        }


        if (path.ToString().Contains("COMMON"))
        {
            // The label shows the requested level, not the stored one. For example, bit 4 shows
            // "LV.4".
            if (CheckOwn_Common(pathParts[1], bit, type).FLAG == false)
            {
                m_LabelObj.text = string.Empty;
            }
            else
            {
                m_LabelObj.text = CSingleton<StringManager>.Instance.Concat(new string[] { "LV.", bit.ToString() });
            }
        }
        else
        {
            m_LabelObj.text = string.Empty;
        }




        //세트 확인
        if (path.ToString().Contains("COMMON"))
        {
            // Stays 0 when the type is neither "A" nor "S", so the marker then shows only when bit
            // is 1 or less.
            ObscuredInt setCnt = 0;
            if (CSingleton<StringManager>.Instance.Compare(type, "A"))
            {
                setCnt = IdleGameManager.Instance.ArmorSetCheck();
            }
            else if (CSingleton<StringManager>.Instance.Compare(type, "S"))
            {
                setCnt = IdleGameManager.Instance.SwordSetCheck();
            }
            
            // Shown when bit <= setCnt + 1. For example, with setCnt 2, bit 3 shows the marker and
            // bit 4 hides it.
            m_SetObj.SetActive(setCnt + 1 < bit ? false : true);
        }
        else
        {
            m_SetObj.SetActive(false);
        }
     



        ObscuredBool owned = false;

        // Only an exact "COSTUME" prefix uses the bit-mask check. Every other path, including ones
        // that are neither COSTUME nor COMMON, uses the level check.
        if (CSingleton<StringManager>.Instance.Compare(pathParts[0], "COSTUME"))
        {
            // spriteName was set to pathParts[1] above, so this passes the same key as the branch
            // below.
            owned = CheckOwn(m_ItemObj.spriteName, bit, type);
        }
        else
        {
            ///잠금체크
            owned = CheckOwn_Common(pathParts[1], bit, type).FLAG;
        }




        m_LockObj.SetActive(owned ? false : true);
    }


    /// <summary>
    /// Returns true when the chosen PlayerData mask shares at least one set bit with bit. A bit of
    /// 0 or below is therefore never owned, and a multi-bit value counts as owned if any one of its
    /// bits is set.
    /// </summary>
    private ObscuredBool CheckOwn(ObscuredString path, ObscuredInt bit, ObscuredString type)
    {
        ObscuredBool check = false;

        // Only type "A" uses the Costume masks. Any other type, not only "S", falls through to the
        // CSword masks.
        if (CSingleton<StringManager>.Instance.Compare(type, "A"))
        {
            // These keys need an exact match. An unmatched key falls back to the CostumeK mask
            // instead of returning false.
            if (CSingleton<StringManager>.Instance.Compare(path, "121"))
            {
                if ((CSingleton<PlayerData>.Instance.CostumeK & bit) > 0)
                {
                    check = true;
                }

            }
            else if (CSingleton<StringManager>.Instance.Compare(path, "122"))
            {
                if ((CSingleton<PlayerData>.Instance.CostumeS & bit) > 0)
                {
                    check = true;
                }
            }
            else if (CSingleton<StringManager>.Instance.Compare(path, "123"))
            {
                if ((CSingleton<PlayerData>.Instance.CostumeA & bit) > 0)
                {
                    check = true;
                }

            }
            else if (CSingleton<StringManager>.Instance.Compare(path, "124"))
            {
                if ((CSingleton<PlayerData>.Instance.CostumeW & bit) > 0)
                {
                    check = true;
                }

            }
            else if (CSingleton<StringManager>.Instance.Compare(path, "125"))
            {
                if ((CSingleton<PlayerData>.Instance.CostumeD & bit) > 0)
                {
                    check = true;
                }

            }
            else if ((CSingleton<PlayerData>.Instance.CostumeK & bit) > 0)
            {
                check = true;
            }
        }
        else
        {
            // The checks are substring matches tried in order, so the first word found picks the
            // mask. A path with none of them falls back to CSwordK.
            if (path.ToString().Contains("night") == true)
            {
                if ((CSingleton<PlayerData>.Instance.CSwordK & bit) > 0)
                {
                    check = true;
                }
            }
            else if (path.ToString().Contains("assassin") == true)
            {
                if ((CSingleton<PlayerData>.Instance.CSwordS & bit) > 0)
                {
                    check = true;
                }
            }
            else if (path.ToString().Contains("archer") == true)
            {
                if ((CSingleton<PlayerData>.Instance.CSwordA & bit) > 0)
                {
                    check = true;
                }
            }
            else if (path.ToString().Contains("wizard") == true)
            {
                if ((CSingleton<PlayerData>.Instance.CSwordW & bit) > 0)
                {
                    check = true;

                }
            }
            else if (path.ToString().Contains("healer") == true)
            {
                if ((CSingleton<PlayerData>.Instance.CSwordD & bit) > 0)
                {
                    check = true;
                }
            }
            else if ((CSingleton<PlayerData>.Instance.CSwordK & bit) > 0)
            {
                check = true;
            }
        }



        return check;
    }





    /// <summary>
    /// Returns FLAG true when the stored level plus one is at least lv, and LV is then set to that
    /// stored level. For example, with KSwordLV 3, lv 4 gives FLAG true and LV 3, while lv 5 gives
    /// FLAG false and LV 0.
    /// </summary>
    private ReturnValue CheckOwn_Common(ObscuredString path, ObscuredInt lv, ObscuredString type)
    {
        ObscuredBool check = false;
        ObscuredInt checkLV = 0;

        // The class letter is found by substring, tested in the order K, S, A, W, D. A path
        // holding several of these letters matches the first one, and a path holding none returns
        // false.
        if (path.ToString().Contains("K"))
        {
            // A type other than "A" or "S" leaves check false, even when the letter matches.
            if (CSingleton<StringManager>.Instance.Compare(type, "A"))
            {
                if ((CSingleton<PlayerData>.Instance.KWeaponLV + 1) >= lv)
                {
                    check = true;
                    checkLV = CSingleton<PlayerData>.Instance.KWeaponLV;
                }

            }
            else if (CSingleton<StringManager>.Instance.Compare(type, "S"))
            {
                if ((CSingleton<PlayerData>.Instance.KSwordLV + 1) >= lv)
                {
                    check = true;
                    checkLV = CSingleton<PlayerData>.Instance.KSwordLV;
                }
            }
        }
        else if (path.ToString().Contains("S"))
        {
            if (CSingleton<StringManager>.Instance.Compare(type, "A"))
            {
                if ((CSingleton<PlayerData>.Instance.SWeaponLV + 1) >= lv)
                {
                    check = true;
                    checkLV = CSingleton<PlayerData>.Instance.SWeaponLV;
                }

            }
            else if (CSingleton<StringManager>.Instance.Compare(type, "S"))
            {
                if ((CSingleton<PlayerData>.Instance.SSwordLV + 1) >= lv)
                {
                    check = true;
                    checkLV = CSingleton<PlayerData>.Instance.SSwordLV;
                }
            }
        }
        else if (path.ToString().Contains("A"))
        {
            if (CSingleton<StringManager>.Instance.Compare(type, "A"))
            {
                if ((CSingleton<PlayerData>.Instance.AWeaponLV + 1) >= lv)
                {
                    check = true;
                    checkLV = CSingleton<PlayerData>.Instance.AWeaponLV;
                }
            }
            else if (CSingleton<StringManager>.Instance.Compare(type, "S"))
            {
                if ((CSingleton<PlayerData>.Instance.ASwordLV + 1) >= lv)
                {
                    check = true;
                    checkLV = CSingleton<PlayerData>.Instance.ASwordLV;
                }
            }
        }
        else if (path.ToString().Contains("W"))
        {
            if (CSingleton<StringManager>.Instance.Compare(type, "A"))
            {
                if ((CSingleton<PlayerData>.Instance.WWeaponLV + 1) >= lv)
                {
                    check = true;
                    checkLV = CSingleton<PlayerData>.Instance.WWeaponLV;
                }
            }
            else if (CSingleton<StringManager>.Instance.Compare(type, "S"))
            {
                if ((CSingleton<PlayerData>.Instance.WSwordLV + 1) >= lv)
                {
                    check = true;
                    checkLV = CSingleton<PlayerData>.Instance.WSwordLV;
                }
            }
        }
        else if (path.ToString().Contains("D"))
        {
            if (CSingleton<StringManager>.Instance.Compare(type, "A"))
            {
                if ((CSingleton<PlayerData>.Instance.DWeaponLV + 1) >= lv)
                {
                    check = true;
                    checkLV = CSingleton<PlayerData>.Instance.DWeaponLV;
                }
            }
            else if (CSingleton<StringManager>.Instance.Compare(type, "S"))
            {
                if ((CSingleton<PlayerData>.Instance.DSwordLV + 1) >= lv)
                {
                    check = true;
                    checkLV = CSingleton<PlayerData>.Instance.DSwordLV;
                }
            }
        }



        // LV stays 0 whenever FLAG is false. SetData only reads FLAG, not LV.
        return new ReturnValue { FLAG = check, LV = checkLV };
    }
}
