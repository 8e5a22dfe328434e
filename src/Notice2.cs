using UnityEngine;

// The two offer windows shown when a monthly pack has run out.
public class Notice2 : CSingleton<Notice2>
{
	public GameObject m_Window1;
	public GameObject m_Window2;

	void Awake()
	{
		Btn_Close();
	}

	public void Window_1_Open() { m_Window1.SetActive(true); }
	public void Window_2_Open() { m_Window2.SetActive(true); }

	public void Btn_Close()
	{
		m_Window1.SetActive(false);
		m_Window2.SetActive(false);
	}
}
