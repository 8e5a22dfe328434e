/*
 * Shows the currently equipped armor and sword sprite for each of five code slots. The static
 * Instance is set by the first Start, which also hides the panel, so Show must be called to
 * display it. For each slot, the player's flag chooses both the atlas and where the sprite name
 * comes from: the costume list's split PATH or the basic item data. The grid is repositioned after
 * all sprites are resized.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class CharacterInfoManager : MonoBehaviour
{
    private static CharacterInfoManager m_Instance = null;
    public static CharacterInfoManager Instance
    {
        get
        {
            return m_Instance;
        }
    }

    public UIGrid m_Grid;
    public UISprite[] m_ArmorList;
    public UISprite[] m_SwordList;

    private ObscuredString[] m_Jobs = { "K", "S", "A", "W", "D" };

    // Use this for initialization
    void Start()
    {
        // Only the first instance to run Start is kept; later instances leave it unchanged.
        if (m_Instance == null)
            m_Instance = this;

        Hide();
    }

    public void Show()
    {
        this.gameObject.SetActive(true);

        // This runs on every Show, before the sprites are read.
        FreeCheck.Instance.FreeAArmor();

        // set Armor
        for (ObscuredInt ii = 0; ii < m_Jobs.Length; ++ii)
        {
            // A true flag selects the shop atlas and a costume sprite, and a false flag selects
            // the normal atlas and a basic sprite; both branches below follow the same flag.
            m_ArmorList[ii].atlas = CSingleton<PlayerData>.Instance.NowArmorFlag[ii] ? CSingleton<DataManager>.Instance.m_ShopArmorAtlas : CSingleton<DataManager>.Instance.m_NormalArmorAtlas;
            if (CSingleton<PlayerData>.Instance.NowArmorFlag[ii])
            {
                // NowArmorIdx indexes the costume list here. The slot takes the part of the
                // '/'-split PATH at its own index, so the PATH needs at least ii+1 parts.
                string[] cstSplit = GameDataManager.GetCostumeArmorListForCloset()[CSingleton<PlayerData>.Instance.NowArmorIdx[ii]].PATH.ToString().Split('/');
                m_ArmorList[ii].spriteName = cstSplit[ii];
            }
            else
            {
                m_ArmorList[ii].spriteName = CSingleton<ArmorDataManager>.Instance.Get_SpriteName(m_Jobs[ii], CSingleton<PlayerData>.Instance.NowArmorIdx[ii]).ToString();
            }
            m_ArmorList[ii].MakePixelPerfect();
        }

        // set sword
        for (ObscuredInt ii = 0; ii < m_Jobs.Length; ++ii)
        {
            m_SwordList[ii].atlas = CSingleton<PlayerData>.Instance.NowSwordFlag[ii] ? CSingleton<DataManager>.Instance.m_ShopSwordAtlas : CSingleton<DataManager>.Instance.m_NormalSwordAtlas;
            if (CSingleton<PlayerData>.Instance.NowSwordFlag[ii])
            {
                string[] cstSplit = GameDataManager.GetCostumeSwordListForCloset()[CSingleton<PlayerData>.Instance.NowSwordIdx[ii]].PATH.ToString().Split('/');
                m_SwordList[ii].spriteName = cstSplit[ii];
            }
            else
            {
                // For a false flag, NowSwordIdx is used as the basic item index.
                m_SwordList[ii].spriteName = CSingleton<SwordDataManager>.Instance.Get_SpriteName(m_Jobs[ii], CSingleton<PlayerData>.Instance.NowSwordIdx[ii]).ToString();
            }
            m_SwordList[ii].MakePixelPerfect();
            // The scale is applied after MakePixelPerfect, so each sword is shown at half its
            // native size.
            m_SwordList[ii].transform.localScale = new Vector3(0.5f, 0.5f, 0.0f);
        }

        // The grid is repositioned last so it lays out the resized sprites.
        m_Grid.Reposition();
    }

    public void Hide()
    {
        this.gameObject.SetActive(false);
    }

    public void OnClickTab()
    {
        SoundGM.Instance.CallSound_1();
    }
}
