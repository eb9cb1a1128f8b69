using UnityEngine;

/// <summary>
/// The race's own random numbers. The same seed gives the same sequence on every device, so a
/// multiplayer race started with a ghost's seed meets the ghost's traffic again.
/// </summary>
public class ZZRandom
{
	private int seed;
	private uint state;

	public ZZRandom(int seed)
	{
		this.seed = seed;
		state = (uint)seed;
	}

	public int GetSeed()
	{
		return seed;
	}

	// 0 <= Value() < 1
	public float Value()
	{
		state = state * 1664525u + 1013904223u;
		return (state >> 8) / 16777216f;
	}

	// min <= Range(min, max) < max
	public float Range(float min, float max)
	{
		return min + (max - min) * Value();
	}
}
