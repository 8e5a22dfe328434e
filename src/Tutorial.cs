using UnityEngine;

// The new-player tutorial: steps PlayerData.NewTuto 0..12, one text each; step 13 and on means done.
public class Tutorial : CSingleton<Tutorial>
{
	public GameObject m_Window;
	public UILabel m_Label;

	public void CustomStart()
	{
		int step = PlayerData.Instance.NewTuto;
		m_Window.SetActive(step < 13);
		if (step < 13) m_Label.text = StringManager.Instance.GetString("str_tuto_" + step);
	}

	public void Btn_Next()
	{
		PlayerData.Instance.NewTuto += 1;
		CustomStart();
	}
}
