using System.Collections.Generic;
using UnityEngine;

// World-space drops (materials, coins, gems, honor, keys): copies of a prefab made once and shown in turn.
public class PoolManager : CSingleton<PoolManager>
{
	Dictionary<int, Queue<GameObject>> m_Pools = new Dictionary<int, Queue<GameObject>>();

	public void CreatePool(int key, GameObject prefab, int size)
	{
		if (m_Pools.ContainsKey(key)) return;
		Queue<GameObject> pool = new Queue<GameObject>();
		for (int i = 0; i < size; i++)
		{
			GameObject go = Instantiate(prefab, transform);
			go.SetActive(false);
			pool.Enqueue(go);
		}
		m_Pools.Add(key, pool);
	}

	// The oldest copy is shown again at pos.
	public GameObject ReuseObject(int key, Vector3 pos)
	{
		Queue<GameObject> pool;
		if (!m_Pools.TryGetValue(key, out pool) || pool.Count == 0) return null;
		GameObject go = pool.Dequeue();
		pool.Enqueue(go);
		go.SetActive(false);
		go.transform.position = pos;
		go.SetActive(true);
		return go;
	}
}
