using UnityEngine;

public class LoadingSpinManager : MonoBehaviour {
    // singleton
    static private LoadingSpinManager m_Instance = null;
    static public LoadingSpinManager Instance { get { return m_Instance; } }

    // components
    public UISprite m_SpinIcon;

    // properties
    private CodeStage.AntiCheat.ObscuredTypes.ObscuredFloat m_Speed = 20;
    public CodeStage.AntiCheat.ObscuredTypes.ObscuredBool m_IsActive = false;

    private void Awake()
    {
        // Only the first instance becomes Instance; later copies are kept alive but never
        // registered.
        if (m_Instance == null) m_Instance = this;
        DontDestroyOnLoad(this);

        Hide();
    }

    private void Update()
    {
        // With speed 20 this turns -200 degrees per second about z, independent of frame rate.
        if (m_IsActive) m_SpinIcon.transform.Rotate(0, 0, -10*Time.deltaTime*m_Speed);
    }

    public void Show()
    {
        m_IsActive = true;
        this.gameObject.SetActive(m_IsActive);
    }

    public void Hide()
    {
        m_IsActive = false;
        this.gameObject.SetActive(m_IsActive);
    }
}
