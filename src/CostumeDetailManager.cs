/*
 * Shows one costume's detail panel through a singleton that Awake registers and then hides.
 * SetCostume looks up the sword or armor costume by NO, fills the title and comment, and fills
 * m_Sprites from the '/'-separated PATH parts before repositioning the grid.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

public class CostumeDetailManager : MonoBehaviour
{
    private static CostumeDetailManager m_Instance = null;
    public static CostumeDetailManager Instance
    {
        get { return m_Instance; }
    }

    public UILabel m_TitleLabe;
    public UILabel m_CommentLabel;
    public UISprite m_Dark;
    public UIGrid m_Grid;
    public UISprite[] m_Sprites;

    private ObscuredBool m_Special = false;

    private void Awake()
    {
        m_Instance = this;

        Hide();
    }

    public void SetCostume(ObscuredString type, ObscuredInt idx, ObscuredBool flag, bool special = false)
    {
        // Must be set before Show, which reads it to place the panel and set the backdrop alpha.
        m_Special = special;

        Show();

        SoundGM.Instance.CallSound_1();

        // This value is replaced by one of the lookups below.
        Costume c = new Costume();

        if (StringManager.Instance.Compare(type, "S"))
            c = GameDataManager.GetCostumeSwordForClosetByNo(idx);
        else
            c = GameDataManager.GetCostumeArmorForClosetByNo(idx);

        m_TitleLabe.text = c.NAME;

        if (!flag)
        {
            if (!special)
                m_CommentLabel.text = string.Empty;
            else
                m_CommentLabel.text = c.ABILITY;
        }
        else
        {
            m_CommentLabel.text = StringManager.Instance.GetString("str_shop_package_comment1");
        }

        // A costume NO below 3 always shows its ability, overriding the choice above.
        if (c.NO < 3)
            m_CommentLabel.text = c.ABILITY;

        // PATH needs at least as many parts as there are sprites, or the indexing below throws.
        string[] spriteNames = c.PATH.ToString().Split('/');

        for (int i = 0; i < m_Sprites.Length; i++)
        {
            m_Sprites[i].atlas = StringManager.Instance.Compare(type, "S") ? DataManager.Instance.m_ShopSwordAtlas : DataManager.Instance.m_ShopArmorAtlas;
            m_Sprites[i].spriteName = spriteNames[i].ToString();
            m_Sprites[i].MakePixelPerfect();

            m_Sprites[i].transform.localScale = StringManager.Instance.Compare(type, "S") ? new Vector3(0.5f, 0.5f, 0) : new Vector3(0.8f, 0.8f, 0);
        }

        // Runs after MakePixelPerfect has changed the sprite sizes, so the grid lays them out
        // again.
        m_Grid.Reposition();
    }

    public void Show()
    {
        gameObject.SetActive(true);

        transform.localPosition = !m_Special ? new Vector3(0, 155, 0) : new Vector3(0, 515, 0);

        m_Dark.width = 850;
        // 160/255 is about 0.63 for the special layout; 1/255 is nearly transparent.
        m_Dark.alpha = m_Special ? 160 / 255.0f : 1 / 255.0f;
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }
}
