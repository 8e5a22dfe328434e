/*
 * Renders one character set from the Character table onto a rig of UI2DSprite parts, optionally
 * tinting it by whether the player owns it and wiring the base icon as a button. Init reads the
 * row at idx, assigns each part's sprite, then shows either the weapon sprites or the clickable
 * base icon, and can fill one detail label with text. CheckSet compares the row against PlayerData
 * levels in mode N, or against costume bit flags otherwise, grays parts that do not qualify and
 * returns the result. Show and Hide toggle the object and m_IsActive.
 */
using UnityEngine; //게임오브젝트, 트랜스폰, 유니티 API 사용
using System; //다른 namespace에 있는 class를 추가로 불러와 쓸 수 있다. System.Action 사용가능
using CodeStage.AntiCheat.ObscuredTypes;

public class CharacterPartsManager : MonoBehaviour
{
    private static CharacterPartsManager m_Instance = null;
    public UI2DSprite m_Head;
    public UI2DSprite m_Face1;
    public UI2DSprite m_Face2;
    public UI2DSprite m_Neck;
    public UI2DSprite m_Body;
    public UI2DSprite m_Arm1;
    public UI2DSprite m_Arm2;
    public UI2DSprite m_Leg1;
    public UI2DSprite m_Leg2;
    public UI2DSprite m_Weapon1;
    public UI2DSprite m_Weapon2;
    public UI2DSprite m_LargeWeapon1;
    public UI2DSprite m_LargeWeapon2;
    public GameObject[] m_DetailLabel;
    public BoxCollider m_Collider;
    public GameObject m_BaseIcon;
    public ObscuredBool m_IsActive = false;

    private UIButton m_Button;
    public static CharacterPartsManager Instance { get { return m_Instance; } }
    private Character m_Character = default(Character);

    #region 기본함수
    private void Awake()
    {
        // Only the first instance to awake is stored; later ones still run but are not reachable
        // through Instance.
        if (m_Instance == null)
        {
            m_Instance = this;
        }

        // The button is cached once here and used when Init wires the click handler.
        m_Button = m_BaseIcon.GetComponent<UIButton>();
    }
    #endregion
    #region 설정함수
    /** 
     * 게임 오브젝트에 아이템 세트
     * @method Init
     * @return {null}
    */
    public void Init(ObscuredString mode, ObscuredBool sword, ObscuredBool render, ObscuredString job, ObscuredInt idx, ObscuredBool detailFlag, bool darkable = false, bool hideBase = false, bool detailLabel = false, bool scale = false, Action<UIButton, ObscuredBool> callback = null, bool closet = false)
    {
        ObscuredString weaponId = string.Empty;
        ObscuredString headId = string.Empty;
        ObscuredString face1Id = string.Empty;
        ObscuredString face2Id = string.Empty;
        ObscuredString neckId = string.Empty;
        ObscuredString bodyId = string.Empty;
        ObscuredString arm1Id = string.Empty;
        ObscuredString arm2Id = string.Empty;
        ObscuredString leg1Id = string.Empty;
        ObscuredString leg2Id = string.Empty;
        ObscuredString weapon1Id = string.Empty;
        ObscuredString weapon2Id = string.Empty;
        ObscuredString largeWeapon1Id = string.Empty;
        ObscuredString largeWeapon2Id = string.Empty;
        ObscuredBool weaponSkin = false;

        bool isSword = (bool)sword;
        bool buyFlag = (bool)detailFlag;
        bool isDarkSkin = darkable;
        bool isScale = scale;
        bool hasDetail = detailLabel;
        float X = 0.0f;
        float Y = 0.0f;
        // idx is 1-based: idx 1 reads rows[0], and 0 or a value above the row count throws.
        DataRow row = m_Character.rows[(int)idx - 1];

        #region 세트 설정
        // Every Init first turns the body parts on and the large weapons, collider and base icon
        // off, so state from a previous call does not carry over; m_Weapon1 and m_Weapon2 are not
        // reset here.
        m_Body.gameObject.SetActive(true);
        m_Head.gameObject.SetActive(true);
        m_Face1.gameObject.SetActive(true);
        m_Face2.gameObject.SetActive(true);
        m_Neck.gameObject.SetActive(true);
        m_Arm1.gameObject.SetActive(true);
        m_Arm2.gameObject.SetActive(true);
        m_Leg1.gameObject.SetActive(true);
        m_Leg2.gameObject.SetActive(true);
        m_LargeWeapon1.gameObject.SetActive(false);
        m_LargeWeapon2.gameObject.SetActive(false);
        m_Collider.enabled = false;
        m_BaseIcon.SetActive(false);

        // Each StringManager.Parse turns a table cell into a sprite id; the weapon column is
        // weapon_resource for swords and armor_resource otherwise.
        weaponId = CSingleton<StringManager>.Instance.Parse((string)row[isSword == true ? "weapon_resource" : "armor_resource"]);
        headId = CSingleton<StringManager>.Instance.Parse((string)row["head_resource"]);
        face1Id = CSingleton<StringManager>.Instance.Parse((string)row["face1_resource"]);
        face2Id = CSingleton<StringManager>.Instance.Parse((string)row["face2_resource"]);
        neckId = CSingleton<StringManager>.Instance.Parse((string)row["neck_resouce"]);
        bodyId = CSingleton<StringManager>.Instance.Parse((string)row["body_resource"]);
        arm1Id = CSingleton<StringManager>.Instance.Parse((string)row["arm1_resource"]);
        arm2Id = CSingleton<StringManager>.Instance.Parse((string)row["arm2_resource"]);
        leg1Id = CSingleton<StringManager>.Instance.Parse((string)row["leg1_resource"]);
        leg2Id = CSingleton<StringManager>.Instance.Parse((string)row["leg2_resource"]);
        weapon1Id = CSingleton<StringManager>.Instance.Parse((string)row["weapon1_resource"]);
        weapon2Id = CSingleton<StringManager>.Instance.Parse((string)row["weapon2_resource"]);
        largeWeapon1Id = CSingleton<StringManager>.Instance.Parse((string)row["largeWeapon1_resource"]);
        largeWeapon2Id = CSingleton<StringManager>.Instance.Parse((string)row["largeWeapon2_resource"]);
        // The same column is parsed as an int for GameDataManager.GetWeaponSkin, whose B flag
        // later decides whether m_Weapon2 is shown; a non-numeric cell makes int.Parse throw.
        weaponSkin = (ObscuredBool)GameDataManager.GetWeaponSkin((ObscuredInt)int.Parse((string)row[isSword == true ? "weapon_resource" : "armor_resource"])).B;

        GameDataManager.SetUnitSpriteName(m_Head, headId);
        GameDataManager.SetUnitSpriteName(m_Face1, face1Id);
        GameDataManager.SetUnitSpriteName(m_Face2, face2Id);
        GameDataManager.SetUnitSpriteName(m_Neck, neckId);
        GameDataManager.SetUnitSpriteName(m_Body, bodyId);
        GameDataManager.SetUnitSpriteName(m_Arm1, arm1Id);
        GameDataManager.SetUnitSpriteName(m_Arm2, arm2Id);
        GameDataManager.SetUnitSpriteName(m_Leg1, leg1Id);
        GameDataManager.SetUnitSpriteName(m_Leg2, leg2Id);
        GameDataManager.SetUnitSpriteName(m_Weapon1, weapon1Id);
        GameDataManager.SetUnitSpriteName(m_Weapon2, weapon2Id);
        GameDataManager.SetUnitSpriteName(m_LargeWeapon1, largeWeapon1Id);
        GameDataManager.SetUnitSpriteName(m_LargeWeapon2, largeWeapon2Id);

        // Fixed NGUI depths draw LargeWeapon1 above LargeWeapon2.
        m_LargeWeapon1.depth = 9;
        m_LargeWeapon2.depth = 7;

        // Ownership is checked only when render is false; job is the first character of the
        // JobName cell, and CheckSet also tints the sprites.
        if ((bool)render == false)
            isDarkSkin = CheckSet(mode, isSword, (row[(int)DataRowOrder.JobName])[0].ToString(), idx, isDarkSkin, closet);

        // Scaling is one-way: a later Init with scale false does not restore the size.
        if (isScale == true)
            transform.localScale = new Vector3(0.85f, 0.85f, 1f);

        // With hideBase, swords show both large weapons, and other sets show m_Weapon1 plus
        // m_Weapon2 only when there is a weapon skin; without hideBase, the base icon is shown
        // instead.
        if (hideBase == true)
        {
            if (isSword == true)
            {
                m_LargeWeapon1.gameObject.SetActive(true);
                m_LargeWeapon2.gameObject.SetActive(true);
            }
            else
            {
                m_Weapon1.gameObject.SetActive(true);
                if (weaponSkin == true)
                    m_Weapon2.gameObject.SetActive(true);
            }
        }
        else
        {
            m_BaseIcon.SetActive(true);
            if (callback != null)
            {
                m_Collider.enabled = true;
                // Old click handlers are cleared before one is added, so repeated Init does not
                // stack callbacks; the handler passes the cached button and the detailFlag
                // captured at this call.
                m_BaseIcon.GetComponent<UIButton>().onClick.Clear();
                EventDelegate.Add(m_Button.onClick, () => callback(m_Button, buyFlag));
            }
        }
        #endregion
        #region 라벨 설정
        if (hasDetail == true)
        {
            // Only the label at index currentSet - 1 is shown, e.g. currentSet 2 shows
            // m_DetailLabel[1] and hides the rest; a currentSet of 0 hides them all.
            for (int i = 0; i < m_DetailLabel.Length; i++)
            {
                if (i == m_Character.currentSet - 1)
                {
                    m_DetailLabel[i].SetActive(true);
                    m_DetailLabel[i].GetComponent<UILabel>().text = CSingleton<StringManager>.Instance.GetString((string)row[(int)DataRowOrder.Description]) + "\n";

                    // When the weapon type's Name matches JobTag.D, its limit, stat and item
                    // strings are appended on separate lines after the description.
                    if (CSingleton<StringManager>.Instance.Compare((string)GameDataManager.GetWeaponArmorType(int.Parse((string)row["weapon_resource"]))["Name"], JobTag.D) == true)
                    {
                        m_DetailLabel[i].GetComponent<UILabel>().text += GameDataManager.GetWeaponArmorType(int.Parse((string)row["weapon_resource"]))["LimitString"] + "\n";
                        m_DetailLabel[i].GetComponent<UILabel>().text += GameDataManager.GetWeaponArmorType(int.Parse((string)row["weapon_resource"]))["StatString"] + "\n";
                        m_DetailLabel[i].GetComponent<UILabel>().text += GameDataManager.GetWeaponArmorType(int.Parse((string)row["weapon_resource"]))["ItemString"];
                    }
                    X = m_DetailLabel[i].GetComponent<UILabel>().localSize.x;
                    Y = m_DetailLabel[i].GetComponent<UILabel>().localSize.y;
                }
                else
                {
                    m_DetailLabel[i].SetActive(false);
                }
            }
        }
        #endregion

        // m_IsActive is set here even though Init never calls Show.
        m_IsActive = true;
        return;
    }
    #endregion
    #region 내부함수
    /**
     * 보유 여부를 확인하고 파츠 색상 설정
     * @method CheckSet     
     * @return {ObscuredBool} ret
     */
    private ObscuredBool CheckSet(ObscuredString mode, ObscuredBool sword, ObscuredString job, ObscuredInt lv, ObscuredBool darkable, ObscuredBool closet)
    {
        ObscuredInt IsContain = 0;
        ObscuredBool ret = false;

        // Mode N compares lv with a level stored in PlayerData for each job and item kind; any job
        // other than K, S, A or W uses the D values.
        if (CSingleton<StringManager>.Instance.Compare((string)mode, "N") == true)
        {
            if (CSingleton<StringManager>.Instance.Compare((string)job, "K") == true)
                IsContain = ((bool)sword == true ? CSingleton<PlayerData>.Instance.KSwordLV : CSingleton<PlayerData>.Instance.KWeaponLV);
            else if (CSingleton<StringManager>.Instance.Compare((string)job, "S") == true)
                IsContain = ((bool)sword == true ? CSingleton<PlayerData>.Instance.SSwordLV : CSingleton<PlayerData>.Instance.SWeaponLV);
            else if (CSingleton<StringManager>.Instance.Compare((string)job, "A") == true)
                IsContain = ((bool)sword == true ? CSingleton<PlayerData>.Instance.ASwordLV : CSingleton<PlayerData>.Instance.AWeaponLV);
            else if (CSingleton<StringManager>.Instance.Compare((string)job, "W") == true)
                IsContain = ((bool)sword == true ? CSingleton<PlayerData>.Instance.WSwordLV : CSingleton<PlayerData>.Instance.WWeaponLV);
            else
                IsContain = ((bool)sword == true ? CSingleton<PlayerData>.Instance.DSwordLV : CSingleton<PlayerData>.Instance.DWeaponLV);

            // In mode N, tinting happens only when darkable is true; swords tint just the two
            // large weapons, and other sets tint the nine body parts.
            if (darkable == true)
            {
                if (sword == true)
                {
                    m_LargeWeapon1.color = (lv >= IsContain ? Color.gray : Color.white);
                    m_LargeWeapon2.color = (lv >= IsContain ? Color.gray : Color.white);
                }
                else
                {
                    m_Head.color = (lv >= IsContain ? Color.gray : Color.white);
                    m_Face1.color = (lv >= IsContain ? Color.gray : Color.white);
                    m_Face2.color = (lv >= IsContain ? Color.gray : Color.white);
                    m_Neck.color = (lv >= IsContain ? Color.gray : Color.white);
                    m_Body.color = (lv >= IsContain ? Color.gray : Color.white);
                    m_Arm1.color = (lv >= IsContain ? Color.gray : Color.white);
                    m_Arm2.color = (lv >= IsContain ? Color.gray : Color.white);
                    m_Leg1.color = (lv >= IsContain ? Color.gray : Color.white);
                    m_Leg2.color = (lv >= IsContain ? Color.gray : Color.white);
                }
            }

            // The result and the tint use one test: lv below the stored level is white and true,
            // otherwise gray and false; e.g. with a stored 3, lv 2 gives true and lv 3 gives
            // false.
            ret = (lv >= IsContain ? false : true);
        }
        else
        {
            // Other modes read a bit mask per job from PlayerData; a job outside K, S, A, W and D
            // leaves the mask at 0.
            if (CSingleton<StringManager>.Instance.Compare((string)job, "K") == true)
                IsContain = ((bool)sword == true ? CSingleton<PlayerData>.Instance.CSwordK : CSingleton<PlayerData>.Instance.CostumeK);
            else if (CSingleton<StringManager>.Instance.Compare((string)job, "S") == true)
                IsContain = ((bool)sword == true ? CSingleton<PlayerData>.Instance.CSwordS : CSingleton<PlayerData>.Instance.CostumeS);
            else if (CSingleton<StringManager>.Instance.Compare((string)job, "A") == true)
                IsContain = ((bool)sword == true ? CSingleton<PlayerData>.Instance.CSwordA : CSingleton<PlayerData>.Instance.CostumeA);
            else if (CSingleton<StringManager>.Instance.Compare((string)job, "W") == true)
                IsContain = ((bool)sword == true ? CSingleton<PlayerData>.Instance.CSwordW : CSingleton<PlayerData>.Instance.CostumeW);
            else if (CSingleton<StringManager>.Instance.Compare((string)job, "D") == true)
                IsContain = ((bool)sword == true ? CSingleton<PlayerData>.Instance.CSwordD : CSingleton<PlayerData>.Instance.CostumeD);

            // The costume looked up at number lv + 2 supplies BIT_NO; e.g. lv 1 looks up number 3,
            // and a set bit counts as owned. Body parts are tinted here regardless of darkable,
            // and a mask of 0 grays everything and returns false.
            ObscuredInt flag = (IsContain & (int)GameDataManager.GetCostumeArmorForClosetByNo((lv + 2)).BIT_NO);
            m_Head.color = (flag > 0 ? Color.white : Color.gray);
            m_Face1.color = (flag > 0 ? Color.white : Color.gray);
            m_Face2.color = (flag > 0 ? Color.white : Color.gray);
            m_Neck.color = (flag > 0 ? Color.white : Color.gray);
            m_Body.color = (flag > 0 ? Color.white : Color.gray);
            m_Arm1.color = (flag > 0 ? Color.white : Color.gray);
            m_Arm2.color = (flag > 0 ? Color.white : Color.gray);
            m_Leg1.color = (flag > 0 ? Color.white : Color.gray);
            m_Leg2.color = (flag > 0 ? Color.white : Color.gray);

            ret = (flag > 0 ? true : false);
        }

        return ret;
    }

    #endregion
    #region 종료함수
    /// <summary>
    /// Show and Hide keep m_IsActive in step with the object's active state.
    /// </summary>
    public void Show()
    {
        m_IsActive = true;
        gameObject.SetActive(true);
    }
    public void Hide()
    {
        m_IsActive = false;
        gameObject.SetActive(false);
    }
    #endregion
}
