/*
 * Builds five UI pools at start, keyed 1 to 5, from the font prefabs set in the Inspector.
 * UIPoolManager.ReuseObject later draws from these pools by the same keys.
 */
using UnityEngine;

public class UIChildManager : MonoBehaviour {

	public GameObject m_GFonts;
	public GameObject m_DFonts;
	public GameObject m_D2Fonts;
	public GameObject m_HFonts;
	public GameObject m_H2Fonts;


	// Use this for initialization
	void Start () {
		// Three pools hold 10 objects each and the two H pools hold 2. Once every copy in a pool
		// is in use, the oldest copy is reused.
		UIPoolManager.Instance.CreatePool(1, m_GFonts, 10);
		UIPoolManager.Instance.CreatePool(2, m_DFonts, 10);	
		UIPoolManager.Instance.CreatePool(3, m_D2Fonts, 10);		
		UIPoolManager.Instance.CreatePool(4, m_HFonts, 2);
		UIPoolManager.Instance.CreatePool(5, m_H2Fonts, 2);
	}
}
