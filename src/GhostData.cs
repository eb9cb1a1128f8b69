/*
 * Holds recorded runs in a static list that is loaded on demand. ToString and FromString move them
 * to and from one PlayerPrefs string, one run per line. Load rebuilds the list from that string,
 * and SaveAppend adds a run's line to the stored string without touching the list.
 * CheckForMaxGhostDatas trims the list from the front and then rewrites the whole string from it.
 * Both directions use the invariant culture, so the numbers read back the same whatever the
 * device's locale.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

/// <summary>
/// A recorded multiplayer run: the bike and its upgrades, the traffic's random seed, the finish
/// time and the rider's position every BikeController.recordTime seconds. Runs are kept in
/// PlayerPrefs, one a line: "bike upg_speed upg_handling upg_brake effectiveSpeed randomSeed
/// finishTime" and then ";x z rx ry rz" for each position.
/// </summary>
public class GhostData
{
	/// <summary>
	/// Upper bound on kept runs. It is applied only when CheckForMaxGhostDatas runs; SaveAppend
	/// alone can store more.
	/// </summary>
	public const int MAX_GHOST_DATAS = 10;
	const string PREFS_KEY = "GhostDatas";

	/// <summary>
	/// Null until Load first runs; FindSuitableGhostData loads it on demand.
	/// </summary>
	public static List<GhostData> ghostDatas = null;

	public eBike bike;
	public int upg_speed;
	public int upg_handling;
	public int upg_brake;
	/// <summary>
	/// Compared with the player's bike speed when an opponent is picked; the run closest in speed
	/// is chosen.
	/// </summary>
	public float effectiveSpeed;
	public int randomSeed;
	public float finishTime;
	/// <summary>
	/// One entry per recording step, in order from the start of the run.
	/// </summary>
	public List<BikePosition> bps = new List<BikePosition>();

	/// <summary>
	/// Reads the saved runs. A fresh install has none and gets the run shipped with the game.
	/// </summary>
	public static void Load()
	{
		ghostDatas = new List<GhostData>();
		// Splitting an empty string gives one empty line, and the trailing \n written by
		// SaveAppend gives another at the end; the length check skips both.
		foreach (string line in PlayerPrefs.GetString(PREFS_KEY, string.Empty).Split('\n'))
		{
			if (line.Length > 0)
				ghostDatas.Add(FromString(line));
		}

		// The shipped run is only added to the list here and is not written to PlayerPrefs, so it
		// is read again on each Load while no run is saved.
		if (ghostDatas.Count == 0)
			ghostDatas.Add(FromString(SHIPPED_RUN));
	}

	public static void SaveAppend(GhostData gd)
	{
		// Reads the stored string and writes it back with one more line. ghostDatas is not
		// changed, so a caller that needs the run in the list adds it there too.
		PlayerPrefs.SetString(PREFS_KEY, PlayerPrefs.GetString(PREFS_KEY, string.Empty) + gd.ToString() + "\n");
		PlayerPrefs.Save();
	}

	/// <summary>
	/// Keeps the MAX_GHOST_DATAS newest runs, here and on disk.
	/// </summary>
	public static void CheckForMaxGhostDatas()
	{
		// Nothing happens at MAX_GHOST_DATAS runs or fewer, so PlayerPrefs is only rewritten when
		// the list is too long.
		if (ghostDatas.Count <= MAX_GHOST_DATAS)
			return;

		// Runs are stored in the order they were appended, so the front holds the oldest: with 13
		// runs the first 3 are dropped.
		ghostDatas.RemoveRange(0, ghostDatas.Count - MAX_GHOST_DATAS);

		// Replaces the stored string with exactly the runs left in the list, one line each.
		StringBuilder sb = new StringBuilder();
		foreach (GhostData gd in ghostDatas)
			sb.Append(gd.ToString()).Append('\n');
		PlayerPrefs.SetString(PREFS_KEY, sb.ToString());
		PlayerPrefs.Save();
	}

	public override string ToString()
	{
		CultureInfo c = CultureInfo.InvariantCulture;
		StringBuilder sb = new StringBuilder();
		// Header fields use the default number format, so effectiveSpeed and finishTime keep all
		// their digits.
		sb.Append(string.Format(c, "{0} {1} {2} {3} {4} {5} {6}", (int)bike, upg_speed, upg_handling, upg_brake, effectiveSpeed, randomSeed, finishTime));
		// Positions keep up to two decimals and rotations one, with trailing zeros dropped: an x
		// of 3.14159 is written 3.14, a rotation of 87.26 is written 87.3, and 5 is written 5.
		foreach (BikePosition bp in bps)
			sb.Append(string.Format(c, ";{0:0.##} {1:0.##} {2:0.#} {3:0.#} {4:0.#}", bp.pos.x, bp.pos.y, bp.rot.x, bp.rot.y, bp.rot.z));
		return sb.ToString();
	}

	/// <summary>
	/// Expects exactly the layout ToString writes: seven space-separated header fields before the
	/// first ';', then five numbers in each ';' part. Every field is parsed without a check, in the
	/// order ToString wrote them.
	/// </summary>
	static GhostData FromString(string line)
	{
		CultureInfo c = CultureInfo.InvariantCulture;
		// Part 0 is the header and each later part is one position, so a run with no positions is
		// a header alone.
		string[] parts = line.Split(';');
		string[] h = parts[0].Split(' ');

		GhostData gd = new GhostData();
		gd.bike = (eBike)int.Parse(h[0], c);
		gd.upg_speed = int.Parse(h[1], c);
		gd.upg_handling = int.Parse(h[2], c);
		gd.upg_brake = int.Parse(h[3], c);
		gd.effectiveSpeed = float.Parse(h[4], c);
		gd.randomSeed = int.Parse(h[5], c);
		gd.finishTime = float.Parse(h[6], c);
		for (int i = 1; i < parts.Length; i++)
		{
			string[] p = parts[i].Split(' ');
			// The first two numbers become the road position (x, z) and the last three become the
			// rotation angles.
			gd.bps.Add(new BikePosition(new Vector2(float.Parse(p[0], c), float.Parse(p[1], c)), new Vector3(float.Parse(p[2], c), float.Parse(p[3], c), float.Parse(p[4], c))));
		}
		return gd;
	}

	// A run recorded by the game on the starter Scooter, shipped so that a fresh install has an
	// opponent.
	const string SHIPPED_RUN = "0 0 0 0 62 20161115 84.770294"
		+ ";0 0.34 0 0 0;0 0.67 0 0 0;0 1.01 0 0 0;0 1.34 0 0 0;0 5.36 0 0 0;0 10.39 0 0 0;0 15.41 0 0 0;0 20.43 0 0 0;0 25.46 0 0 0;0 30.48 0 0 0;0 35.51 0 0 0;0 40.53 0 0 0;0 45.56 0 0 0;0 50.58 0 0 0;0 55.61 0 0 0;0 60.64 0 0 0"
		+ ";0 65.94 0 0 0;0 71.71 0 0 0;0 77.94 0 0 0;0 84.64 0 0 0;0 91.81 0 0 0;0 99.43 0 0 0;0 107.49 0 0 0;0 115.94 0 0 0;0 124.81 0 0 0;0 134.08 0 0 0;0 143.76 0 0 0;0 153.85 0 0 0;0 164.34 0 0 0;0 175.24 0 0 0;0 186.54 0 0 0;0 198.24 0 0 0"
		+ ";0 210.29 0 0 0;0 222.69 0 0 0;0 235.44 0 0 0;0 248.54 0 0 0;0 261.98 0 0 0;0 275.78 0 0 0;0 289.92 0 0 0;0 304.41 0 0 0;0 319.25 0 0 0;0 334.44 0 0 0;0 349.91 0 0 0;0 365.41 0 0 0;0 380.91 0 0 0;0 396.41 0 0 0;0 411.91 0 0 0;0 427.41 0 0 0"
		+ ";0 442.91 0 0 0;0 458.41 0 0 0;0 473.91 0 0 0;0 489.41 0 0 0;0 504.91 0 0 0;0 520.41 0 0 0;0 535.91 0 0 0;0 551.41 0 0 0;0 566.91 0 0 0;0 582.41 0 0 0;0 597.91 0 0 0;0 613.41 0 0 0;0 628.91 0 0 0;0 644.41 0 0 0;0 659.91 0 0 0;0 675.41 0 0 0"
		+ ";0 690.91 0 0 0;0 706.41 0 0 0;0 721.91 0 0 0;0 737.41 0 0 0;0 752.91 0 0 0;0 768.41 0 0 0;0 783.91 0 0 0;0 799.41 0 0 0;0 814.91 0 0 0;0 830.41 0 0 0;0 845.91 0 0 0;0 861.41 0 0 0;0 876.91 0 0 0;0 892.41 0 0 0;0 907.91 0 0 0;0 923.41 0 0 0"
		+ ";0 938.91 0 0 0;0 954.41 0 0 0;0 969.91 0 0 0;0 985.41 0 0 0;0 1000.91 0 0 0;0 1016.41 0 0 0;0 1031.91 0 0 0;0 1047.41 0 0 0;0 1062.91 0 0 0;0 1078.41 0 0 0;0 1093.91 0 0 0;0 1109.41 0 0 0;0 1124.91 0 0 0;0 1140.41 0 0 0;0 1155.91 0 0 0;0 1171.41 0 0 0"
		+ ";0 1186.91 0 0 0;0 1202.41 0 0 0;0 1217.91 0 0 0;0 1233.41 0 0 0;0 1248.91 0 0 0;0 1264.41 0 0 0;0 1279.91 0 0 0;0 1295.41 0 0 0;0 1310.91 0 0 0;0 1326.41 0 0 0;0 1341.91 0 0 0;0 1357.41 0 0 0;0 1372.91 0 0 0;0 1388.41 0 0 0;0 1403.91 0 0 0;0 1419.41 0 0 0"
		+ ";0 1434.91 0 0 0;0 1450.41 0 0 0;0 1465.91 0 0 0;0 1481.41 0 0 0;0 1496.91 0 0 0;0 1512.41 0 0 0;0 1527.91 0 0 0;0 1543.41 0 0 0;0 1558.91 0 0 0;0 1574.41 0 0 0;0 1589.91 0 0 0;0 1605.41 0 0 0;0 1620.91 0 0 0;0 1636.41 0 0 0;0 1651.91 0 0 0;0 1667.4 0 0 0"
		+ ";0 1682.9 0 0 0;0 1698.4 0 0 0;0 1713.9 0 0 0;0 1729.4 0 0 0;0 1744.9 0 0 0;0 1760.4 0 0 0;0 1775.9 0 0 0;0 1791.4 0 0 0;0 1806.9 0 0 0;0 1822.4 0 0 0;0 1837.9 0 0 0;0 1853.4 0 0 0;0 1868.9 0 0 0;0 1884.4 0 0 0;0 1899.9 0 0 0;0 1915.4 0 0 0"
		+ ";0 1930.9 0 0 0;0 1946.4 0 0 0;0 1961.9 0 0 0;0 1977.4 0 0 0;0 1992.9 0 0 0;0 2008.4 0 0 0;0 2023.9 0 0 0;0 2039.4 0 0 0;0 2054.9 0 0 0;0 2070.4 0 0 0;0 2085.91 0 0 0;0 2101.41 0 0 0;0 2116.91 0 0 0;0 2132.41 0 0 0;0 2147.91 0 0 0;0 2163.41 0 0 0"
		+ ";0 2178.92 0 0 0;0 2194.42 0 0 0;0 2209.92 0 0 0;0 2225.42 0 0 0;0 2240.92 0 0 0;0 2256.42 0 0 0;0 2271.93 0 0 0;0 2287.43 0 0 0;0 2302.93 0 0 0;0 2318.43 0 0 0;0 2333.93 0 0 0;0 2349.44 0 0 0;0 2364.94 0 0 0;0 2380.44 0 0 0;0 2395.94 0 0 0;0 2411.44 0 0 0"
		+ ";0 2426.94 0 0 0;0 2442.45 0 0 0;0 2457.95 0 0 0;0 2473.45 0 0 0;0 2488.95 0 0 0;0 2504.45 0 0 0;0 2519.95 0 0 0;0 2535.46 0 0 0;0 2550.96 0 0 0;0 2566.46 0 0 0;0 2581.96 0 0 0;0 2597.46 0 0 0;0 2612.96 0 0 0;0 2628.47 0 0 0;0 2643.97 0 0 0;0 2659.47 0 0 0"
		+ ";0 2674.97 0 0 0;0 2690.47 0 0 0;0 2705.97 0 0 0;0 2721.48 0 0 0;0 2736.98 0 0 0;0 2752.48 0 0 0;0 2767.98 0 0 0;0 2783.48 0 0 0;0 2798.98 0 0 0;0 2814.49 0 0 0;0 2829.99 0 0 0;0 2845.49 0 0 0;0 2860.99 0 0 0;0 2876.49 0 0 0;0 2891.99 0 0 0;0 2907.5 0 0 0"
		+ ";0 2923 0 0 0;0 2938.5 0 0 0;0 2954 0 0 0;0 2969.5 0 0 0;0 2985.01 0 0 0;0 3000.51 0 0 0;0 3016.01 0 0 0;0 3031.51 0 0 0;0 3047.01 0 0 0;0 3062.51 0 0 0;0 3078.02 0 0 0;0 3093.52 0 0 0;0 3109.02 0 0 0;0 3124.52 0 0 0;0 3140.02 0 0 0;0 3155.52 0 0 0"
		+ ";0 3171.03 0 0 0;0 3186.53 0 0 0;0 3202.03 0 0 0;0 3217.53 0 0 0;0 3233.03 0 0 0;0 3248.53 0 0 0;0 3264.04 0 0 0;0 3279.54 0 0 0;0 3295.04 0 0 0;0 3310.54 0 0 0;0 3326.04 0 0 0;0 3341.54 0 0 0;0 3357.05 0 0 0;0 3372.55 0 0 0;0 3388.05 0 0 0;0 3403.55 0 0 0"
		+ ";0 3419.05 0 0 0;0 3434.55 0 0 0;0 3450.06 0 0 0;0 3465.56 0 0 0;0 3481.06 0 0 0;0 3496.56 0 0 0;0 3512.06 0 0 0;0 3527.56 0 0 0;0 3543.07 0 0 0;0 3558.57 0 0 0;0 3574.07 0 0 0;0 3589.57 0 0 0;0 3605.07 0 0 0;0 3620.58 0 0 0;0 3636.08 0 0 0;0 3651.58 0 0 0"
		+ ";0 3667.08 0 0 0;0 3682.58 0 0 0;0 3698.08 0 0 0;0 3713.59 0 0 0;0 3729.09 0 0 0;0 3744.59 0 0 0;0 3760.09 0 0 0;0 3775.59 0 0 0;0 3791.09 0 0 0;0 3806.6 0 0 0;0 3822.1 0 0 0;0 3837.6 0 0 0;0 3853.1 0 0 0;0 3868.6 0 0 0;0 3884.1 0 0 0;0 3899.61 0 0 0"
		+ ";0 3915.11 0 0 0;0 3930.61 0 0 0;0 3946.11 0 0 0;0 3961.61 0 0 0;0 3977.11 0 0 0;0 3992.62 0 0 0;0 4008.12 0 0 0;0 4023.62 0 0 0;0 4039.12 0 0 0;0 4054.62 0 0 0;0 4070.12 0 0 0;0 4085.63 0 0 0;0 4101.13 0 0 0;0 4116.63 0 0 0;0 4132.12 0 0 0;0 4147.62 0 0 0"
		+ ";0 4163.12 0 0 0;0 4178.62 0 0 0;0 4194.12 0 0 0;0 4209.61 0 0 0;0 4225.11 0 0 0;0 4240.61 0 0 0;0 4256.11 0 0 0;0 4271.61 0 0 0;0 4287.1 0 0 0;0 4302.6 0 0 0;0 4318.1 0 0 0;0 4333.6 0 0 0;0 4349.1 0 0 0;0 4364.59 0 0 0;0 4380.09 0 0 0;0 4395.59 0 0 0"
		+ ";0 4411.09 0 0 0;0 4426.59 0 0 0;0 4442.08 0 0 0;0 4457.58 0 0 0;0 4473.08 0 0 0;0 4488.58 0 0 0;0 4504.08 0 0 0;0 4519.57 0 0 0;0 4535.07 0 0 0;0 4550.57 0 0 0;0 4566.07 0 0 0;0 4581.57 0 0 0;0 4597.06 0 0 0;0 4612.56 0 0 0;0 4628.06 0 0 0;0 4643.56 0 0 0"
		+ ";0 4659.06 0 0 0;0 4674.55 0 0 0;0 4690.05 0 0 0;0 4705.55 0 0 0;0 4721.05 0 0 0;0 4736.55 0 0 0;0 4752.04 0 0 0;0 4767.54 0 0 0;0 4783.04 0 0 0;0 4798.54 0 0 0;0 4814.04 0 0 0;0 4829.54 0 0 0;0 4845.03 0 0 0;0 4860.53 0 0 0;0 4876.03 0 0 0;0 4891.53 0 0 0"
		+ ";0 4907.03 0 0 0;0 4922.52 0 0 0;0 4938.02 0 0 0;0 4953.52 0 0 0;0 4969.02 0 0 0;0 4984.52 0 0 0;0 5000.01 0 0 0;0 5014.48 0 0 0";
}
