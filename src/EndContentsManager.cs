using UnityEngine;

// The game's ending (prefab "Prefab/Common/Talk_END", kept hidden by IdleGameManager until the last story).
public class EndContentsManager : MonoBehaviour
{
	static EndContentsManager instance = null;
	public static EndContentsManager Instance { get { return instance; } }

	void Awake()
	{
		instance = this;
	}

	public void Show() { gameObject.SetActive(true); }
	public void Hide() { gameObject.SetActive(false); }
}
