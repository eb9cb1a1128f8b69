using UnityEngine;

/// <summary>
/// Police roadblocks: SpawnRoadblock puts a barrier in every lane but one, and OnDistanceTake
/// returns the barriers the bike has passed. Lanes are where the car generators stand.
/// </summary>
public class BarrierGenerator : MonoBehaviour
{
	public static BarrierGenerator Instance;

	public BarrierPool barrierpool;
	public float RemoveDistance = 40;

	void Awake()
	{
		Instance = this;
	}

	void OnDestroy()
	{
		Instance = null;
	}

	// distance in meter, counted like BikeController.GetDistance
	public void SpawnRoadblock(float distance)
	{
		CarGenerator[] lanes = FindObjectsOfType<CarGenerator>();
		int gap = (int)GameLogic.Instance.zzRandom.Range(0, lanes.Length);
		for (int i = 0; i < lanes.Length; i++)
		{
			if (i == gap)
				continue;

			GameObject b = barrierpool.Spawn();
			b.transform.position = new Vector3(lanes[i].transform.position.x, 0, distance - BikeController.Instance.PlusDistance);
		}
	}

	public void OnDistanceTake(float distance)
	{
		var barriers = barrierpool.GetActiveBarriers();
		for (int i = barriers.Count - 1; i >= 0; i--)
		{
			if (barriers[i].transform.position.z + BikeController.Instance.PlusDistance + RemoveDistance < distance)
				barrierpool.DeSpawn(barriers[i]);
		}
	}

	public void Restart()
	{
		barrierpool.DeSpawnAll();
	}
}
