/*
 * Awake records the instance and hides the popup; Init stores the dungeon type, sets its title and
 * shows it; Hide closes it.
 */
using UnityEngine;

// The dungeon detail popup (prefab "Prefab/Dungeon/pop_dungeon_detail") for the idle-king dungeon or a tournament.
public class DungeonDetailManager : MonoBehaviour
{
	public enum DungeonType { BANGCHIKING, TOURNAMENT_N, TOURNAMENT_C }

	static DungeonDetailManager instance = null;
	public static DungeonDetailManager Instance { get { return instance; } }

	public UILabel m_Title;
	public DungeonType m_Type;

	void Awake()
	{
		instance = this;
		gameObject.SetActive(false);
	}

	public void Init(DungeonType type)
	{
		m_Type = type;
		// The string key uses the lowercased enum name, so TOURNAMENT_N reads
		// "str_dungeon_detail_tournament_n".
		m_Title.text = StringManager.Instance.GetString("str_dungeon_detail_" + type.ToString().ToLower());
		gameObject.SetActive(true);
	}

	public void Hide() { gameObject.SetActive(false); }
}
