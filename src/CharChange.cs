/*
 * Swaps the equipped armor and weapon sprites on a preview character and plays its hit feedback.
 * Change and ReplaceSword map a job code to a slot from 0 to 4. They store the chosen index and
 * flag in PlayerData, write every slot to ObscuredPrefs, then rebuild that slot's character
 * through GameDataManager and copy its PARTS sprites onto the cached SpriteRenderers. Awake must
 * run first, since it publishes the static Instance and caches those renderers. The face sprites
 * stored by Change feed C_Hitface, which P_Hitface runs alongside the red tint of C_RedTimer.
 */
using UnityEngine;
using System.Collections;
using CodeStage.AntiCheat.ObscuredTypes;
using System.Collections.Generic;

public class CharChange : MonoBehaviour
{
    /// <summary>
    /// Returns the component whose Awake ran last; it stays null until one has, so callers reached
    /// before that get null.
    /// </summary>
    public static CharChange Instance
    {
        get
        {
            return instance;
        }
    }

    /// <summary>
    /// Body part objects; each needs a SpriteRenderer, which Awake caches into the matching m_
    /// field.
    /// </summary>
    [SerializeField]
    private GameObject _Head;
    [SerializeField]
    private GameObject _Face;
    [SerializeField]
    private GameObject _Neck;
    [SerializeField]
    private GameObject _Body;
    [SerializeField]
    private GameObject _Arm1;
    [SerializeField]
    private GameObject _Arm2;
    [SerializeField]
    private GameObject _Leg1;
    [SerializeField]
    private GameObject _Leg2;

    /// <summary>
    /// ReplaceSword always sets index 0 and sets index 1 only for job S, so job S needs at least
    /// two entries here.
    /// </summary>
    [SerializeField]
    private GameObject[] _Weapon;
    /// <summary>
    /// Thrown-weapon objects, all given the weapon2 sprite when job A changes weapon.
    /// </summary>
    [SerializeField]
    private GameObject[] _Throw;

    /// <summary>
    /// Set by Change from face1 and face2; null until Change runs, so a hit before then puts a null
    /// sprite on the face.
    /// </summary>
    private Sprite m_HitFace;
    private Sprite m_NormalFace;

    private SpriteRenderer m_Head;
    private SpriteRenderer m_Face;
    private SpriteRenderer m_Neck;
    private SpriteRenderer m_Body;
    private SpriteRenderer m_Arm1;
    private SpriteRenderer m_Arm2;
    private SpriteRenderer m_Leg1;
    private SpriteRenderer m_Leg2;


    /// <summary>
    /// UI preview of the chosen armor; Change switches its atlas and sprite name.
    /// </summary>
    public UISprite m_Character;
    public GameObject m_BaseParent;
    public GameObject m_DiaLock;

    /// <summary>
    /// Multiplies the sprite colors: green and blue drop to 45% while red stays full. OriginColor
    /// is plain white and leaves sprites unchanged.
    /// </summary>
    private Color RedColor = new Color(1, 0.45f, 0.45f, 1);
    private Color OriginColor = new Color(1,1f,1f,1);
   /// <summary>
   /// An unassigned part object throws here; a part without a SpriteRenderer leaves its field null
   /// and fails at first use.
   /// </summary>
   void Awake()
    {
        instance = this;

        m_Head = _Head.GetComponent<SpriteRenderer>();
        m_Face = _Face.GetComponent<SpriteRenderer>();
        m_Neck = _Neck.GetComponent<SpriteRenderer>();
        m_Body = _Body.GetComponent<SpriteRenderer>();
        m_Arm1 = _Arm1.GetComponent<SpriteRenderer>();
        m_Arm2 = _Arm2.GetComponent<SpriteRenderer>();
        m_Leg1 = _Leg1.GetComponent<SpriteRenderer>();
        m_Leg2 = _Leg2.GetComponent<SpriteRenderer>();
    }

    /// <summary>
    /// Equips armor idx for the job's slot. With flag true, idx indexes the closet costume list and
    /// the shop atlas is used. With false, regular armor is looked up by job and idx. flag defaults
    /// to false.
    /// </summary>
    public void Change(ObscuredString job, ObscuredInt idx, ObscuredBool flag = default)
    {
        ObscuredInt slot = 0;
        Character data;

        // Triggers the job's weapon effect before any slot bookkeeping.
        MemoryPool.Instance.CallWeaponEffect(job);

        // Job codes map K to 0, S to 1, A to 2, W to 3 and D to 4; any other code keeps slot 0 and
        // is handled like K.
        if (CSingleton<StringManager>.Instance.Compare(job,"K"))
        {
            slot = 0;
        }
        else if (CSingleton<StringManager>.Instance.Compare(job, "S"))
        {
            slot = 1;
        }
        else if (CSingleton<StringManager>.Instance.Compare(job, "A"))
        {
            slot = 2;
        }
        else if (CSingleton<StringManager>.Instance.Compare(job, "W"))
        {
            slot = 3;
        }
        else if (CSingleton<StringManager>.Instance.Compare(job, "D"))
        {
            slot = 4;
        }

        CSingleton<PlayerData>.Instance.NowArmorIdx[slot] = idx;
        CSingleton<PlayerData>.Instance.NowArmorFlag[slot] = flag;

        // Writes every slot, not only the changed one, so the stored prefs mirror the whole
        // PlayerData arrays; each key is a prefix joined with the slot number.
        for (int i = 0; i < CSingleton<PlayerData>.Instance.NowArmorIdx.Length; i++)
        {
            string key = "NowArmorIdx";
            key = CSingleton<StringManager>.Instance.Concat(key , i.ToString());
            ObscuredPrefs.SetInt(key, CSingleton<PlayerData>.Instance.NowArmorIdx[i]);

            key = "NowArmorFlag";
            key = CSingleton<StringManager>.Instance.Concat(key, i.ToString());
            ObscuredPrefs.SetBool(key, CSingleton<PlayerData>.Instance.NowArmorFlag[i]);
        }
        // The rebuild runs after PlayerData is updated, and data is read only afterwards, so the
        // parts below come from the refreshed entry.
        GameDataManager.ResetCurrentCharacters(slot);
        data = GameDataManager.GetCurrentCharacters()[slot];

        // Set before spriteName so that the name below refers to the atlas matching flag.
        m_Character.atlas = flag ? CSingleton<DataManager>.Instance.m_ShopArmorAtlas : CSingleton<DataManager>.Instance.m_NormalArmorAtlas;

        if (flag)
        {
            // PATH holds one sprite name per job, separated by '/', and the segment is picked by
            // slot. For example, a/b/c/d/e with job A (slot 2) gives c, so PATH needs at least
            // slot+1 segments.
            string[] path = GameDataManager.GetCostumeArmorListForCloset()[idx].PATH.ToString().Split('/');
            m_Character.spriteName = path[slot];
        }
        else
        {
            m_Character.spriteName = CSingleton<ArmorDataManager>.Instance.Get_SpriteName(job, idx).ToString();
        }
        

        // Scale is applied after MakePixelPerfect, leaving the preview at 90% of its pixel-perfect
        // size with z scale 0.
        m_Character.MakePixelPerfect();
        m_Character.transform.localScale = new Vector3(0.9f, 0.9f, 0);
        // face2 is shown as the normal face; face1 is kept as the hit face for C_Hitface.
        m_Head.sprite = data.PARTS["head"];
        m_Face.sprite = data.PARTS["face2"];
        m_Body.sprite = data.PARTS["body"];
        m_Neck.sprite = data.PARTS["neck"];
        m_Arm1.sprite = data.PARTS["arm1"];
        m_Arm2.sprite = data.PARTS["arm2"];
        m_Leg1.sprite = data.PARTS["leg1"];
        m_Leg2.sprite = data.PARTS["leg2"];

        m_NormalFace = data.PARTS["face2"];
        m_HitFace = data.PARTS["face1"];
    }

    private static CharChange instance = null;

    /// <summary>
    /// Shows the lock overlay and also stops a running C_Img_Hit_Red by its name.
    /// </summary>
    public void LockSkillimg()
    {
        m_DiaLock.SetActive(true);
        StopCoroutine("C_Img_Hit_Red");
    }

    public void UnlockSkillimg()
    {
        m_DiaLock.SetActive(false);
    }

    /// <summary>
    /// Applies one color to all eight parts: true gives RedColor, false restores OriginColor.
    /// </summary>
    public void Img_Hit_Red(ObscuredBool _red)
    {
        Color _color = _red ? RedColor : OriginColor;

        m_Head.color = _color;
        m_Face.color = _color;
        m_Neck.color = _color;
        m_Body.color = _color;
        m_Arm1.color = _color;
        m_Arm2.color = _color;
        m_Leg1.color = _color;
        m_Leg2.color = _color;
    }

    /// <summary>
    /// Red flash over the whole body lasting 0.4 seconds.
    /// </summary>
    IEnumerator C_RedTimer()
    {
        Img_Hit_Red(true);

        yield return new WaitForSeconds(0.4f);

        Img_Hit_Red(false);
    }

    /// <summary>
    /// Tints the given object's UISprite for one second with a slightly paler red than RedColor,
    /// then resets it to white; the object must carry a UISprite.
    /// </summary>
    IEnumerator C_Img_Hit_Red(GameObject _obj)
    {
        _obj.GetComponent<UISprite>().color = new Color(1,0.55f,0.55f,1);

        yield return new WaitForSeconds(1);

        _obj.GetComponent<UISprite>().color = new Color(1, 1f, 1f, 1);
    }

    /// <summary>
    /// Runs the face swap and the body tint at the same time. The tint clears after 0.4 s, while
    /// the hit face stays 0.6 s, or 1.1 s when die is true.
    /// </summary>
    public void P_Hitface(ObscuredBool die)
    {
        StartCoroutine(C_Hitface(die));
        StartCoroutine(C_RedTimer());
    }

    IEnumerator C_Hitface(ObscuredBool die)
    {
        m_Face.sprite = m_HitFace;

        yield return new WaitForSeconds(die ? 1.1f : 0.6f);

        m_Face.sprite = m_NormalFace;
    }

    /// <summary>
    /// Equips weapon idx for the job's slot and updates the weapon renderers; unlike Change, it
    /// neither triggers the weapon effect nor touches the preview atlas.
    /// </summary>
    public void ReplaceSword(ObscuredString job, ObscuredInt idx, ObscuredBool flag)
    {
        ObscuredInt slot = 0;
        Character data;

        // Slot mapping matches Change except that K has no branch; K and unknown codes both fall
        // to slot 0.
        if (CSingleton<StringManager>.Instance.Compare(job, "S"))
        {
            slot = 1;
        }
        else if (CSingleton<StringManager>.Instance.Compare(job, "A"))
        {
            slot = 2;
        }
        else if (CSingleton<StringManager>.Instance.Compare(job, "W"))
        {
            slot = 3;
        }
        else if (CSingleton<StringManager>.Instance.Compare(job, "D"))
        {
            slot = 4;
        }

        CSingleton<PlayerData>.Instance.NowSwordIdx[slot] = idx;
        CSingleton<PlayerData>.Instance.NowSwordFlag[slot] = flag;

        // The loop bound comes from NowArmorIdx, so NowSwordIdx and NowSwordFlag must be at least
        // that long.
        for (int i = 0; i < CSingleton<PlayerData>.Instance.NowArmorIdx.Length; i++)
        {
            string key = "NowSwordIdx";
            key = CSingleton<StringManager>.Instance.Concat(key, i.ToString());
            ObscuredPrefs.SetInt(key, CSingleton<PlayerData>.Instance.NowSwordIdx[i]);

            key = "NowSwordFlag";
            key = CSingleton<StringManager>.Instance.Concat(key, i.ToString());
            ObscuredPrefs.SetBool(key, CSingleton<PlayerData>.Instance.NowSwordFlag[i]);
        }

        GameDataManager.ResetCurrentCharacters(slot);
        data = GameDataManager.GetCurrentCharacters()[slot];

        // Every job gets weapon1 on the primary weapon; K, W and D change nothing else.
        _Weapon[0].GetComponent<SpriteRenderer>().sprite = data.PARTS["weapon1"];

        if (CSingleton<StringManager>.Instance.Compare(job, "S"))
        {
            // At SSwordLV 0 the second weapon shows weapon2; at any other level it repeats
            // weapon1.
            if (CSingleton<PlayerData>.Instance.SSwordLV == 0)
            {
                _Weapon[1].GetComponent<SpriteRenderer>().sprite = data.PARTS["weapon2"];
            }
            else
            {
                _Weapon[1].GetComponent<SpriteRenderer>().sprite = data.PARTS["weapon1"];
            }
        }
        else if (CSingleton<StringManager>.Instance.Compare(job, "A"))
        {
            // Every thrown object shares weapon2, so projectiles match the equipped weapon.
            for (int i = 0; i < _Throw.Length; i++)
            {
                _Throw[i].GetComponent<SpriteRenderer>().sprite = data.PARTS["weapon2"];
            }
        }
    }
}
