using UnityEngine;

// The game's ending (prefab "Prefab/Common/Talk_END", kept hidden by IdleGameManager until the last story): its text on a label, and a close.
public class EndContentsManager : MonoBehaviour
{
	static EndContentsManager instance = null;
	public static EndContentsManager Instance { get { return instance; } }

	public UILabel m_EndingLabel;

	void Awake()
	{
		instance = this;
	}

	public void Show()
	{
		m_EndingLabel.text = CSingleton<StringManager>.Instance.GetString("popup_story_book_ending");
		gameObject.SetActive(true);
	}

	public void Hide() { gameObject.SetActive(false); }
}
