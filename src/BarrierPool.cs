/*
 * Pools copies of the barrier prefab in two lists: Spawn reuses the oldest inactive copy or
 * instantiates one under this object, DeSpawn hides a copy and moves it to the inactive list, and
 * PutBack shifts every active copy back along z by one distance.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The police roadblock pieces: copies of the barrier prefab, made when first needed and reused.
/// </summary>
public class BarrierPool : MonoBehaviour
{
	public GameObject barrier;
	private List<GameObject> activedBarriers = new List<GameObject>();
	private List<GameObject> deactivedBarriers = new List<GameObject>();

	public List<GameObject> GetActiveBarriers()
	{
		return activedBarriers;
	}

	public GameObject Spawn()
	{
		GameObject b;
		if (deactivedBarriers.Count > 0)
		{
			b = deactivedBarriers[0];
			deactivedBarriers.RemoveAt(0);
		}
		else
		{
			b = Instantiate(barrier);
			b.transform.parent = transform;
		}
		b.SetActive(true);
		activedBarriers.Add(b);
		return b;
	}

	public void DeSpawn(GameObject b)
	{
		b.SetActive(false);
		activedBarriers.Remove(b);
		deactivedBarriers.Add(b);
	}

	public void DeSpawnAll()
	{
		// Goes backward because DeSpawn removes from activedBarriers while the loop runs, and a
		// forward loop would skip entries.
		for (int i = activedBarriers.Count - 1; i >= 0; i--)
			DeSpawn(activedBarriers[i]);
	}

	public void PutBack(float dist)
	{
		foreach (GameObject b in activedBarriers)
		{
			b.transform.position = new Vector3(b.transform.position.x, b.transform.position.y, b.transform.position.z - dist);
		}
	}
}
