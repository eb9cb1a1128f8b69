using UnityEngine;

// Where a recorded bike was (x and z on the road) and how it was turned.
public class BikePosition
{
	public Vector2 pos;
	public Vector3 rot;

	public BikePosition(Vector2 pos, Vector3 rot)
	{
		this.pos = pos;
		this.rot = rot;
	}
}
