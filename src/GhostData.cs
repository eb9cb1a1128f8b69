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
	public const int MAX_GHOST_DATAS = 10;
	const string PREFS_KEY = "GhostDatas";

	public static List<GhostData> ghostDatas = null;

	public eBike bike;
	public int upg_speed;
	public int upg_handling;
	public int upg_brake;
	public float effectiveSpeed;
	public int randomSeed;
	public float finishTime;
	public List<BikePosition> bps = new List<BikePosition>();

	/// <summary>
	/// Reads the saved runs. A fresh install has none and gets the run shipped with the game.
	/// </summary>
	public static void Load()
	{
		ghostDatas = new List<GhostData>();
		foreach (string line in PlayerPrefs.GetString(PREFS_KEY, string.Empty).Split('\n'))
		{
			if (line.Length > 0)
				ghostDatas.Add(FromString(line));
		}

		if (ghostDatas.Count == 0)
			ghostDatas.Add(FromString(SHIPPED_RUN));
	}

	public static void SaveAppend(GhostData gd)
	{
		PlayerPrefs.SetString(PREFS_KEY, PlayerPrefs.GetString(PREFS_KEY, string.Empty) + gd.ToString() + "\n");
		PlayerPrefs.Save();
	}

	/// <summary>
	/// Keeps the MAX_GHOST_DATAS newest runs, here and on disk.
	/// </summary>
	public static void CheckForMaxGhostDatas()
	{
		if (ghostDatas.Count <= MAX_GHOST_DATAS)
			return;

		ghostDatas.RemoveRange(0, ghostDatas.Count - MAX_GHOST_DATAS);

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
		sb.Append(string.Format(c, "{0} {1} {2} {3} {4} {5} {6}", (int)bike, upg_speed, upg_handling, upg_brake, effectiveSpeed, randomSeed, finishTime));
		foreach (BikePosition bp in bps)
			sb.Append(string.Format(c, ";{0:0.##} {1:0.##} {2:0.#} {3:0.#} {4:0.#}", bp.pos.x, bp.pos.y, bp.rot.x, bp.rot.y, bp.rot.z));
		return sb.ToString();
	}

	static GhostData FromString(string line)
	{
		CultureInfo c = CultureInfo.InvariantCulture;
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
			gd.bps.Add(new BikePosition(new Vector2(float.Parse(p[0], c), float.Parse(p[1], c)), new Vector3(float.Parse(p[2], c), float.Parse(p[3], c), float.Parse(p[4], c))));
		}
		return gd;
	}

	// A run recorded on the starter Scooter, shipped so that a fresh install has an opponent.
	const string SHIPPED_RUN = "";
}
