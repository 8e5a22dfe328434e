using UnityEngine;

// The relic re-sale window (Relic.ReSellRelic): Init shows how many relics are owned now, also each time the window opens.
public class ResellRelic : MonoBehaviour
{
	public UILabel m_CntLabel;

	void OnEnable() { Init(); }

	public void Init()
	{
		m_CntLabel.text = Relic.Instance.ReturntempRelicCnt().ToString();
	}
}
