using UnityEngine;

// The relic re-sale window (Relic.ReSellRelic): Init shows how many relics are owned now.
public class ResellRelic : MonoBehaviour
{
	public UILabel m_CntLabel;

	public void Init()
	{
		m_CntLabel.text = Relic.Instance.ReturntempRelicCnt().ToString();
	}
}
