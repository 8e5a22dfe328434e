/*
 * Lets the player pick a display language from a panel of buttons. Show reads the saved choice and
 * highlights its background. A button's name is read as a SystemLanguage code, and choosing a
 * different code opens a yes/no popup. Only a yes moves the highlight, saves the code, sets the
 * localization language and reloads the scene.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.SceneManagement;

public class LanguageManager : MonoBehaviour
{
    private static LanguageManager m_Instance = null;
    public static LanguageManager Instance
    {
        get
        {
            return m_Instance;
        }
    }

    /// <summary>
    /// Highlight backgrounds, paired by index with m_Codes; it must not be longer than the fifteen
    /// codes, or the loops index past m_Codes.
    /// </summary>
    public GameObject[] m_BackImgs;

    /// <summary>
    /// Holds a SystemLanguage code, not a position in m_Codes, so it compares directly with the
    /// m_Codes entries and with button values.
    /// </summary>
    private ObscuredInt m_SelectedCode = 0;

    /// <summary>
    /// Entry i decides whether background i is lit, so this order must match the order of
    /// m_BackImgs.
    /// </summary>
    private ObscuredInt[] m_Codes = {(int)SystemLanguage.ChineseSimplified,
                                         (int)SystemLanguage.ChineseTraditional,
                                         (int)SystemLanguage.English,
                                         (int)SystemLanguage.Spanish,
                                         (int)SystemLanguage.Indonesian,
                                         (int)SystemLanguage.Russian,
                                         (int)SystemLanguage.Portuguese,
                                         (int)SystemLanguage.French,
                                         (int)SystemLanguage.Japanese,
                                         (int)SystemLanguage.German,
                                         (int)SystemLanguage.Korean,
                                         (int)SystemLanguage.Turkish,
                                         (int)SystemLanguage.Vietnamese,
                                         (int)SystemLanguage.Italian,
                                         (int)SystemLanguage.Thai};

    void Awake()
    {
        // Only the first instance becomes the static one; later copies are not reachable through
        // Instance.
        if (m_Instance == null)
        {
            m_Instance = this;
        }

        Hide();
    }

    public void Show()
    {
        gameObject.SetActive(true);

        // Reads storage on every open, so the highlight follows the last confirmed choice.
        m_SelectedCode = ObscuredPrefs.GetInt("language_idx");

        for (ObscuredInt i = 0; i < m_BackImgs.Length; ++i)
        {
            m_BackImgs[i].SetActive(m_SelectedCode == m_Codes[i]);
        }
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    public void OnClickBtn(GameObject obj)
    {
        // The clicked button's name must be the numeric SystemLanguage code of its language.
        ObscuredInt code = CSingleton<StringManager>.Instance.StringToInteger(obj.name);
        ShowTab(code);
    }

    void ShowTab(ObscuredInt code)
    {
        SoundGM.Instance.CallSound_1();

        // This starting value is always replaced by the switch below.
        SystemLanguage sl = Application.systemLanguage;

        switch((int)code)
        {
            case (int)SystemLanguage.Korean: sl = SystemLanguage.Korean; break;
            case (int)SystemLanguage.English: sl = SystemLanguage.English; break;
            case (int)SystemLanguage.ChineseSimplified: sl = SystemLanguage.ChineseSimplified; break;
            case (int)SystemLanguage.ChineseTraditional: sl = SystemLanguage.ChineseTraditional; break;
            case (int)SystemLanguage.Japanese: sl = SystemLanguage.Japanese; break;
            case (int)SystemLanguage.French: sl = SystemLanguage.French; break;
            case (int)SystemLanguage.German: sl = SystemLanguage.German; break;
            case (int)SystemLanguage.Indonesian: sl = SystemLanguage.Indonesian; break;
            case (int)SystemLanguage.Italian: sl = SystemLanguage.Italian; break;
            case (int)SystemLanguage.Portuguese: sl = SystemLanguage.Portuguese; break;
            case (int)SystemLanguage.Russian: sl = SystemLanguage.Russian; break;
            case (int)SystemLanguage.Spanish: sl = SystemLanguage.Spanish; break;
            case (int)SystemLanguage.Thai: sl = SystemLanguage.Thai; break;
            case (int)SystemLanguage.Turkish: sl = SystemLanguage.Turkish; break;
            case (int)SystemLanguage.Vietnamese: sl = SystemLanguage.Vietnamese; break;
            // Any code outside the fifteen, such as one from a misnamed button, falls back to
            // English.
            default: sl = SystemLanguage.English; break;
        }

        // Picking the language already selected only plays the sound; no popup appears.
        if(m_SelectedCode != code)
        {
            IdleGameManager.Instance.cpopup.SetBtnLabel(
                CSingleton<StringManager>.Instance.GetString("popup_btn_yes"),
                CSingleton<StringManager>.Instance.GetString("popup_btn_no"),
                string.Empty);

            IdleGameManager.Instance.cpopup.Init(CPopup.TYPE.SELECT, CSingleton<StringManager>.Instance.GetString("popup_title_alert"), CSingleton<StringManager>.Instance.GetString("str_option_language_change"), () =>
                {
                    // Confirm path: hide the popup, then apply the choice in order: highlight,
                    // field, saved value, localization, reload.
                    IdleGameManager.Instance.cpopup.Hide();

                    for (ObscuredInt i = 0; i < m_BackImgs.Length; ++i)
                    {
                        m_BackImgs[i].SetActive(code == m_Codes[i]);
                    }

                    m_SelectedCode = code;
                    ObscuredPrefs.SetInt("language_idx", code);

                    // NGUI localization takes the enum name, so SystemLanguage.Korean becomes
                    // "Korean".
                    Localization.language = sl.ToString();

                    // The new code was saved above, so it persists through this reload.
                    SceneManager.LoadScene("TempScene");
                },
                () =>
                {
                    IdleGameManager.Instance.cpopup.Hide();
                },
                null,
                () =>
                {
                    IdleGameManager.Instance.cpopup.Hide();
                });
        }
    }
}
