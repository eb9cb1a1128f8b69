using System.Collections.Generic;

// Police chase tuning, one entry a police level; levels past the end use the last entry.
public static class BalanceTheGame
{
	// How hard police cars swerve towards the bike.
	public static List<float> policeAggresivity = new List<float>() { 0.5f, 0.6f, 0.7f, 0.8f, 0.9f, 1.0f, 1.1f, 1.2f, 1.3f };

	// Every n-th car spawned is a police car.
	public static List<int> policeDensity = new List<int>() { 8, 7, 6, 5, 5, 4, 4, 3, 3 };
}
