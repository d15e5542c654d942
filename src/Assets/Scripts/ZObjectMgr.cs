/*
 * Keeps pools of inactive prefab copies by name and hands them out round robin. AddNewObject for a
 * name must come before Spawn2D for that name. Spawn2D moves a copy to the given place, keeping
 * its z, and reactivates it. ResetAll deactivates every copy.
 */
using System.Collections.Generic;
using UnityEngine;

public class ZObjectMgr : ZSingleton<ZObjectMgr>
{
	public List<GameObject> m_listPrefabs = new List<GameObject>();

	Dictionary<string, List<GameObject>> m_pools = new Dictionary<string, List<GameObject>>();
	Dictionary<string, int> m_nextIndex = new Dictionary<string, int>();

	public void AddNewObject(string name, uint count, GameObject root)
	{
		GameObject prefab = m_listPrefabs.Find(p => p.name == name);

		if(!m_pools.ContainsKey(name))
		{
			m_pools[name] = new List<GameObject>();
			m_nextIndex[name] = 0;
		}

		for(uint i = 0; i < count; i++)
		{
			GameObject copy = Instantiate(prefab, root.transform);
			copy.SetActive(false);
			m_pools[name].Add(copy);
		}
	}

	public GameObject Spawn2D(string name, Vector2 position)
	{
		List<GameObject> pool = m_pools[name];
		GameObject spawned = pool[m_nextIndex[name]];
		// With three copies, spawns take indices 0, 1, 2, 0, so the oldest copy is reused even if
		// it is still active.
		m_nextIndex[name] = (m_nextIndex[name] + 1) % pool.Count;

		spawned.SetActive(false);
		spawned.transform.position = new Vector3(position.x, position.y, spawned.transform.position.z);
		spawned.SetActive(true);
		return spawned;
	}

	public void ResetAll()
	{
		foreach(List<GameObject> pool in m_pools.Values)
		{
			foreach(GameObject pooled in pool)
				pooled.SetActive(false);
		}
	}
}
