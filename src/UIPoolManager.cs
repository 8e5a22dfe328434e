/*
 * Keeps pools of UI objects keyed by an integer. CreatePool makes a holder object under this one,
 * places it according to its name and fills a queue with inactive copies of a prefab. ReuseObject
 * takes the front copy, puts it back at the end and shows it with new text and position, so the
 * copies are used in turn.
 */
using UnityEngine;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;

public class UIPoolManager : MonoBehaviour {
	 
	private static UIPoolManager m_Instance;
	private Dictionary<int, Queue<ObjectInstance>> poolDictionary = new Dictionary<int, Queue<ObjectInstance>>();
	
	public static UIPoolManager Instance 
	{
		get 
		{
			// Found once in the scene and then cached. It is null if the scene has no
			// UIPoolManager.
			if ( m_Instance == null )
			{
				m_Instance = FindObjectOfType(typeof(UIPoolManager)) as UIPoolManager;
			}			
			
			return m_Instance;
		}
	}

	public void CreatePool(int key, GameObject prefab, int poolSize)
	{
        //UI트렌스폼
        GameObject empty = new GameObject((ObscuredString)StringManager.Instance.Concat(prefab.name, " pool"));
		empty.transform.parent = this.transform;
		empty.transform.localScale = Vector3.one;

		float posx = 0;
		// Order matters: D2 and H2 are checked before D and H, because a name that contains D2
		// also contains D. For example, a prefab named D2Font gives the holder name "D2Font pool",
		// which matches D2 and gets x 30.
		if (empty.transform.name.Contains ("G"))
			posx = 30;
		else if (empty.transform.name.Contains ("D2"))
			posx = 30;	
		else if (empty.transform.name.Contains ("H2"))
			posx = 170;	
		else if (empty.transform.name.Contains ("D"))
			posx = 170;
		else if (empty.transform.name.Contains ("H"))
			posx = 300;	
		empty.transform.localPosition = new Vector3(posx, 50, 0);

        //풀매니저 생성
        if (!poolDictionary.ContainsKey(key)) {
			poolDictionary.Add(key, new Queue<ObjectInstance>());
			
			for(int i=0; i<poolSize; i++) {
				ObjectInstance newObject = new ObjectInstance(Instantiate(prefab) );
				poolDictionary[key].Enqueue(newObject);
				newObject.SetParent(empty.transform);
				newObject.SetScale();
			}
		}
	}	

	public void ReuseObject (int key, Vector3 position, string text) //pop
	{		
		if ( poolDictionary.ContainsKey(key) ) 
		{
			// Dequeue followed by Enqueue rotates the queue. With 10 copies the eleventh call
			// reuses the first copy, even if it is still active. If the queue is empty, Dequeue
			// throws.
			ObjectInstance objectToReuse = poolDictionary[key].Dequeue();
			poolDictionary[key].Enqueue(objectToReuse);
            objectToReuse.Reuse(position, text);
		}
	}

    public class ObjectInstance {
        GameObject gameObject;
        Transform transform;
        bool hasComponent;
        UILabel m_ValueLabel;

        /// <summary>
        /// Copies start inactive. The label is looked up once here and used again on each Reuse.
        /// </summary>
        public ObjectInstance(GameObject objectInstance) {
            gameObject = objectInstance;
            transform = gameObject.transform;
            gameObject.SetActive(false);

            if (gameObject.GetComponent<UILabel> ()) {
				hasComponent = true;
				m_ValueLabel = gameObject.GetComponent<UILabel> ();
			}
        }

        public void Reuse (Vector3 position, string text)
        {
			if (hasComponent) {
				m_ValueLabel.text = text;
			}
            
            gameObject.SetActive(true);
            // This is a local position, so it is relative to the pool holder set by SetParent.
            transform.localPosition = position;
        }

        public void SetParent(Transform parent)
        {
            transform.parent = parent;
        }

		public void SetScale()
		{
			transform.localScale = Vector3.one;
		}
    }

}
