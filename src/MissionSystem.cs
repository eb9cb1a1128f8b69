/*
 * Tracks the player's mission progress across a fixed ladder of levels. The static constructor
 * builds the level table, and each level holds up to three missions whose progress lives in the
 * three-slot static array missionParams, indexed by mission slot. OnResetLastMatchData snapshots
 * progress before a match. OnEvent adds to progress during play, filtered by the ride state in
 * ingameParams. OnMatchFinished moves to the next level once every mission has reached its target,
 * and OnMatchCanceled restores the snapshot. The Mission string methods and ToStringParamProgress
 * turn targets and progress into localized UI text.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using eType = MissionSystem.Mission.eType;

/// <summary>
/// Derives from MonoBehaviour, but every member below is static, so all callers share the state and
/// no instance is needed.
/// </summary>
public class MissionSystem : MonoBehaviour
{
	/// <summary>
	/// One goal within a level: an event type, the target amount paramReach, and optional
	/// conditions that restrict when OnEvent may count progress toward it.
	/// </summary>
	public class Mission
	{
		public enum eType
		{
			driveDistance = 0,
			wheelieTime = 1,
			highSpeedTime = 2,
			oppositeLaneTime = 3,
			nearMissCars = 4,
			nearMissTaxi = 5,
			nearMissPolice = 6,
			nearMissBus = 7,
			nearMissFireTruck = 8,
			nearMissAmbulance = 9,
			nearMissSportcar = 10,
			nearMissRedCars = 11,
			nearMissGreyCars = 12,
			nearMissWhiteCars = 13,
			nearMissBlueCars = 14,
			overTakeCars = 15,
			overTakeTaxi = 16,
			overTakePolice = 17,
			overTakeBus = 18,
			overTakeFireTruck = 19,
			overTakeAmbulance = 20,
			overTakeSportcar = 21,
			overTakeRedCars = 22,
			overTakeGreyCars = 23,
			overTakeWhiteCars = 24,
			overTakeBlueCars = 25,
			combo = 26,
			score = 27,
			reachPoliceLevel = 28,
			nomission = 29
		}

		public eType type;

		/// <summary>
		/// Target amount compared against missionParams. For driveDistance it is divided by 1000
		/// for display, so 1000 shows as 1 with the distance unit. For the time types it is shown
		/// as seconds.
		/// </summary>
		public float paramReach;

		/// <summary>
		/// When true the target must be reached within a single match. OnResetLastMatchData clears
		/// unfinished progress for such missions, and GetActualLevelProgress ignores them until
		/// they are complete.
		/// </summary>
		public bool isOneMatch;

		/// <summary>
		/// Lower edge of the distance window. It is only checked when maxDistance is above zero,
		/// and zero here means no lower edge.
		/// </summary>
		public int minDistance;

		/// <summary>
		/// Upper edge of the distance window, compared against ingameParams.distance. For example,
		/// 1000 and 4000 count events only while the distance is between 1000 and 4000, and
		/// ToString shows them as 1 and 4.
		/// </summary>
		public int maxDistance;

		public bool isOnlyWheelie;

		public bool isOnlyOpposingLane;

		/// <summary>
		/// Zero or below (default -1) means no limit. A positive value counts events only while
		/// ingameParams.time is below it.
		/// </summary>
		public float timeLimit;

		/// <summary>
		/// When true, OnEvent counts progress only while User.GameMode is Police.
		/// </summary>
		public bool isPoliceChase;

		/// <summary>
		/// Optional arguments default to no distance window, no wheelie or lane condition, no time
		/// limit and no police chase.
		/// </summary>
		public Mission(eType type, float paramReach, bool isOne, int minDist = 0, int maxDist = 0, bool isOnlyWh = false, bool isOnlyOpp = false, float timeLimit = -1f, bool isPoliceChase = false)
		{
			this.type = type;
			this.paramReach = paramReach;
			isOneMatch = isOne;
			minDistance = minDist;
			maxDistance = maxDist;
			isOnlyWheelie = isOnlyWh;
			isOnlyOpposingLane = isOnlyOpp;
			this.timeLimit = timeLimit;
			this.isPoliceChase = isPoliceChase;
		}

		/// <summary>
		/// Builds the full description: the switch picks a localized template and fills it with the
		/// formatted target. Each set condition then appends a space and its own localized suffix,
		/// in the fixed order distance, wheelie, oncoming, one ride, police chase, time limit.
		/// </summary>
		public override string ToString()
		{
			string text = string.Empty;
			string paramText = ToStringParam(paramReach);
			switch (type)
			{
			case eType.driveDistance:
				text += string.Format(Localization.Localize("MISSION_drive_distance"), paramText);
				break;
			case eType.reachPoliceLevel:
				text += string.Format(Localization.Localize("MISSION_pursuit"), paramText);
				break;
			case eType.wheelieTime:
				text += string.Format(Localization.Localize("MISSION_wheelieTime"), paramText);
				break;
			case eType.highSpeedTime:
				text += string.Format(Localization.Localize("MISSION_highSpeedTime"), paramText);
				break;
			case eType.oppositeLaneTime:
				text += string.Format(Localization.Localize("MISSION_oppositeLaneTime"), paramText);
				break;
			case eType.nearMissCars:
				text += string.Format(Localization.Localize("MISSION_nearMissCars"), paramText);
				break;
			case eType.nearMissTaxi:
				text += string.Format(Localization.Localize("MISSION_nearMissTaxi"), paramText);
				break;
			case eType.overTakeTaxi:
				text += string.Format(Localization.Localize("MISSION_overTakeTaxi"), paramText);
				break;
			case eType.nearMissPolice:
				text += string.Format(Localization.Localize("MISSION_nearMissPolice"), paramText);
				break;
			case eType.nearMissBus:
				// The template key depends on whether the target is above one.
				if (paramReach > 1f)
				{
					text += string.Format(Localization.Localize("MISSION_nearMissBus1"), paramText);
				}
				else
				{
					text += string.Format(Localization.Localize("MISSION_nearMissBus2"), paramText);
				}
				break;
			case eType.overTakeCars:
				text += string.Format(Localization.Localize("MISSION_overTakeCars"), paramText);
				break;
			case eType.overTakeAmbulance:
				text += string.Format(Localization.Localize("MISSION_overTakeAmbulance"), paramText);
				break;
			case eType.overTakeBus:
				if (paramReach > 1f)
				{
					text += string.Format(Localization.Localize("MISSION_overTakeBus1"), paramText);
				}
				else
				{
					text += string.Format(Localization.Localize("MISSION_overTakeBus2"), paramText);
				}
				break;
			case eType.nearMissBlueCars:
				text += string.Format(Localization.Localize("MISSION_nearMissBlueCars"), paramText);
				break;
			case eType.overTakeBlueCars:
				text += string.Format(Localization.Localize("MISSION_overTakeBlueCars"), paramText);
				break;
			case eType.overTakeRedCars:
				text += string.Format(Localization.Localize("MISSION_overTakeRedCars"), paramText);
				break;
			case eType.overTakePolice:
				text += string.Format(Localization.Localize("MISSION_overTakePolice"), paramText);
				break;
			case eType.nearMissAmbulance:
				text += string.Format(Localization.Localize("MISSION_nearMissAmbulance"), paramText);
				break;
			case eType.combo:
				text += string.Format(Localization.Localize("MISSION_combo"), paramText);
				break;
			case eType.overTakeSportcar:
				text += string.Format(Localization.Localize("MISSION_overTakeSportcar"), paramText);
				break;
			case eType.overTakeFireTruck:
				text += string.Format(Localization.Localize("MISSION_overTakeFireTruck"), paramText);
				break;
			case eType.nearMissGreyCars:
				text += string.Format(Localization.Localize("MISSION_nearMissGreyCars"), paramText);
				break;
			case eType.nearMissRedCars:
				text += string.Format(Localization.Localize("MISSION_nearMissRedCars"), paramText);
				break;
			case eType.score:
				text += string.Format(Localization.Localize("MISSION_score"), paramText);
				break;
			// nomission uses its text without formatting, so paramText is not shown.
			case eType.nomission:
				text += Localization.Localize("MISSION_coming_soon");
				break;
			}
			// Distances are divided by 1000. For example, min 2000 and max 5000 use the between
			// template with 2 and 5, while min 0 and max 2500 use the within template with 2.5.
			if (maxDistance > 0)
			{
				if (minDistance > 0)
				{
					text = text + " " + string.Format(Localization.Localize("MISSION_param_between"), Util.FormatFloat(minDistance / 1000f), Util.FormatFloat(maxDistance / 1000f));
				}
				else
				{
					text = text + " " + string.Format(Localization.Localize("MISSION_param_within"), Util.FormatFloat(maxDistance / 1000f));
				}
			}
			if (isOnlyWheelie)
			{
				text = text + " " + Localization.Localize("MISSION_param_with_wheelie");
			}
			if (isOnlyOpposingLane)
			{
				text = text + " " + Localization.Localize("MISSION_param_oncoming");
			}
			if (isOneMatch)
			{
				text = text + " " + Localization.Localize("MISSION_param_oneride");
			}
			if (isPoliceChase)
			{
				text = text + " " + Localization.Localize("MISSION_policechase");
			}
			if (timeLimit > 0f)
			{
				// The time limit is cast to int, so a fraction is dropped (12.7 shows as 12).
				text = text + " " + string.Format(Localization.Localize("MISSION_param_timelimit"), (int)timeLimit);
			}
			return text;
		}

		/// <summary>
		/// Formats a value in this mission's unit: distance divided by 1000 with the distance
		/// label, seconds for the three time types, cash formatting for score, and a truncated
		/// integer for everything else.
		/// </summary>
		public string ToStringParam(float param)
		{
			switch (type)
			{
			case eType.driveDistance:
				return Util.FormatFloat(param / 1000f) + " " + Localization.Localize("MISSION_param_distance");
			case eType.wheelieTime:
			case eType.highSpeedTime:
			case eType.oppositeLaneTime:
				return Util.FormatFloat(param) + " " + Localization.Localize("MISSION_param_timelimit_sec");
			case eType.score:
				return Util.FormatCash((int)param);
			default:
				// The cast to int drops any fraction, so 4.9 renders as "4".
				return (int)param + string.Empty;
			}
		}

		/// <summary>
		/// Localized short label per type. Types without a case, nomission among them, return an
		/// empty string.
		/// </summary>
		public string ToStringShortName()
		{
			switch (type)
			{
			case eType.driveDistance:
				return Localization.Localize("MISSION_short_driveDistance");
			case eType.wheelieTime:
				return Localization.Localize("MISSION_short_wheelieTime");
			case eType.highSpeedTime:
				return Localization.Localize("MISSION_short_highSpeedTime");
			case eType.oppositeLaneTime:
				return Localization.Localize("MISSION_short_oppositeLaneTime");
			case eType.nearMissCars:
				return Localization.Localize("MISSION_short_nearMissCars");
			case eType.nearMissTaxi:
				return Localization.Localize("MISSION_short_nearMissTaxi");
			case eType.overTakeTaxi:
				return Localization.Localize("MISSION_short_overTakeTaxi");
			case eType.nearMissPolice:
				return Localization.Localize("MISSION_short_nearMissPolice");
			case eType.nearMissBus:
				return Localization.Localize("MISSION_short_nearMissBus");
			case eType.overTakeCars:
				return Localization.Localize("MISSION_short_overTakeCars");
			case eType.overTakeAmbulance:
				return Localization.Localize("MISSION_short_overTakeAmbulance");
			case eType.overTakeBus:
				return Localization.Localize("MISSION_short_overTakeBus");
			case eType.nearMissBlueCars:
				return Localization.Localize("MISSION_short_nearMissBlueCars");
			case eType.overTakeBlueCars:
				return Localization.Localize("MISSION_short_overTakeBlueCars");
			case eType.overTakeRedCars:
				return Localization.Localize("MISSION_short_overTakeRedCars");
			case eType.overTakePolice:
				return Localization.Localize("MISSION_short_overTakePolice");
			case eType.nearMissAmbulance:
				return Localization.Localize("MISSION_short_nearMissAmbulance");
			case eType.combo:
				return Localization.Localize("MISSION_short_combo");
			case eType.overTakeSportcar:
				return Localization.Localize("MISSION_short_overTakeSportcar");
			case eType.overTakeFireTruck:
				return Localization.Localize("MISSION_short_overTakeFireTruck");
			case eType.nearMissGreyCars:
				return Localization.Localize("MISSION_short_nearMissGreyCars");
			case eType.nearMissRedCars:
				return Localization.Localize("MISSION_short_nearMissRedCars");
			case eType.reachPoliceLevel:
				return Localization.Localize("MISSION_short_pursuit_level");
			case eType.score:
				return Localization.Localize("MISSION_short_score");
			default:
				return string.Empty;
			}
		}

		/// <summary>
		/// Short condition tags in fixed English text, not passed through Localization. The result
		/// is empty when neither flag is set.
		/// </summary>
		public string ToStringShortExtra()
		{
			string text = string.Empty;
			if (isOnlyWheelie)
			{
				text += "only wheelie";
			}
			if (isOnlyOpposingLane)
			{
				text += "in oncoming tr.";
			}
			return text;
		}
	}

	/// <summary>
	/// One rung of the ladder: its missions plus two cash values that are only stored here.
	/// </summary>
	public class Level
	{
		public List<Mission> missions;

		public int cashReward;

		public int cashMultiplier;

		public Level(int cashMul, int cashReward, List<Mission> missions)
		{
			this.missions = missions;
			this.cashReward = cashReward;
			cashMultiplier = cashMul;
		}
	}

	/// <summary>
	/// Current ride state that OnEvent checks mission conditions against. It is replaced wholesale
	/// by SetIngameParams and reset to defaults by OnResetLastMatchData.
	/// </summary>
	public class IngameParams
	{
		public float distance;

		public bool isWheelie;

		public bool isOpposingLane;

		public float time;
	}

	/// <summary>
	/// Copy of missionParams taken by OnResetLastMatchData. OnMatchCanceled restores it and
	/// IsMissionFinishedBeforeMatch reads it.
	/// </summary>
	public static float[] missionParamsBeforeMatch;

	/// <summary>
	/// Progress per mission slot of the current level. It is fixed at three slots, so a level with
	/// more missions would index past its end.
	/// </summary>
	public static float[] missionParams;

	/// <summary>
	/// Level progress captured by OnResetLastMatchData after the one-match reset, for comparison
	/// with progress after the match.
	/// </summary>
	public static float progressBeforeMatch;

	public static int levelBeforeMatch;

	/// <summary>
	/// Set to true by OnMatchFinished when a level is gained.
	/// </summary>
	public static bool needToHandleLevelUp;

	public static IngameParams ingameParams;

	/// <summary>
	/// Scratch fields for ToStringParamProgress.
	/// </summary>
	private static float par;

	private static float parMax;

	private static string progressText;

	private static string goalText;

	private static string unitText;

	/// <summary>
	/// Cached display values for ToStringParamProgress. -1 means nothing has been shown yet, and
	/// OnResetLastMatchData sets them back to -1.
	/// </summary>
	private static float lastDistance;

	private static float lastScore;

	private static List<Level> missionLevels;

	/// <summary>
	/// Initializes the shared state and builds the level table, where a level's list index is its
	/// level number. Level 0 has two missions and every later level has three.
	/// </summary>
	static MissionSystem()
	{
		missionParamsBeforeMatch = new float[3];
		missionParams = new float[3];
		progressBeforeMatch = 0f;
		levelBeforeMatch = 0;
		needToHandleLevelUp = false;
		ingameParams = new IngameParams();
		par = 0f;
		parMax = 0f;
		progressText = string.Empty;
		goalText = string.Empty;
		unitText = string.Empty;
		lastDistance = -1f;
		lastScore = -1f;
		List<Level> levels = new List<Level>();
		levels.Add(new Level(10, 100, new List<Mission>
		{
			new Mission(eType.driveDistance, 1000f, false),
			new Mission(eType.overTakeCars, 4f, true)
		}));
		levels.Add(new Level(10, 250, new List<Mission>
		{
			new Mission(eType.overTakeCars, 15f, false),
			new Mission(eType.highSpeedTime, 7f, false),
			new Mission(eType.driveDistance, 2000f, false)
		}));
		levels.Add(new Level(10, 350, new List<Mission>
		{
			new Mission(eType.nearMissCars, 1f, false),
			new Mission(eType.wheelieTime, 5f, false),
			new Mission(eType.score, 7500f, true)
		}));
		levels.Add(new Level(10, 500, new List<Mission>
		{
			new Mission(eType.overTakeTaxi, 2f, false),
			new Mission(eType.nearMissBus, 1f, false),
			new Mission(eType.driveDistance, 2500f, false)
		}));
		levels.Add(new Level(10, 750, new List<Mission>
		{
			new Mission(eType.highSpeedTime, 50f, false),
			new Mission(eType.driveDistance, 10000f, false),
			new Mission(eType.overTakeTaxi, 3f, true)
		}));
		levels.Add(new Level(10, 1000, new List<Mission>
		{
			new Mission(eType.oppositeLaneTime, 10f, false),
			new Mission(eType.score, 15000f, true),
			new Mission(eType.driveDistance, 200f, false, 0, 0, false, true)
		}));
		levels.Add(new Level(10, 1500, new List<Mission>
		{
			new Mission(eType.highSpeedTime, 10f, false, 0, 0, false, true),
			new Mission(eType.nearMissCars, 2f, false, 1000, 4000),
			new Mission(eType.overTakeSportcar, 5f, false)
		}));
		levels.Add(new Level(10, 2000, new List<Mission>
		{
			new Mission(eType.wheelieTime, 60f, false),
			new Mission(eType.nearMissBus, 7f, false),
			new Mission(eType.overTakeCars, 10f, true, 0, 0, false, false, -1f, true)
		}));
		levels.Add(new Level(10, 2500, new List<Mission>
		{
			new Mission(eType.score, 200000f, false),
			new Mission(eType.oppositeLaneTime, 25f, false),
			new Mission(eType.driveDistance, 3000f, true)
		}));
		levels.Add(new Level(10, 3000, new List<Mission>
		{
			new Mission(eType.overTakeBlueCars, 30f, false),
			new Mission(eType.combo, 4f, false, 0, 0, false, false, -1f, true),
			new Mission(eType.nearMissBus, 3f, false, 0, 0, true)
		}));
		levels.Add(new Level(10, 3500, new List<Mission>
		{
			new Mission(eType.reachPoliceLevel, 2f, true),
			new Mission(eType.nearMissCars, 7f, false, 0, 0, false, true),
			new Mission(eType.score, 50000f, true)
		}));
		levels.Add(new Level(10, 4000, new List<Mission>
		{
			new Mission(eType.wheelieTime, 100f, false),
			new Mission(eType.overTakeFireTruck, 7f, false, 0, 0, true),
			new Mission(eType.highSpeedTime, 30f, true, 0, 0, false, true)
		}));
		levels.Add(new Level(10, 4500, new List<Mission>
		{
			new Mission(eType.driveDistance, 60000f, false),
			new Mission(eType.combo, 15f, true),
			new Mission(eType.wheelieTime, 8f, true, 1000, 2500)
		}));
		levels.Add(new Level(10, 5000, new List<Mission>
		{
			new Mission(eType.score, 100000f, true),
			new Mission(eType.nearMissBus, 6f, false, 0, 0, false, true),
			new Mission(eType.oppositeLaneTime, 20f, true)
		}));
		levels.Add(new Level(10, 5500, new List<Mission>
		{
			new Mission(eType.nearMissPolice, 15f, false, 0, 0, true),
			new Mission(eType.combo, 10f, true, 2000, 2500),
			new Mission(eType.reachPoliceLevel, 3f, true)
		}));
		levels.Add(new Level(10, 6000, new List<Mission>
		{
			new Mission(eType.score, 500000f, false),
			new Mission(eType.nearMissCars, 75f, false),
			new Mission(eType.highSpeedTime, 50f, true)
		}));
		levels.Add(new Level(10, 6500, new List<Mission>
		{
			new Mission(eType.oppositeLaneTime, 350f, false),
			new Mission(eType.driveDistance, 9000f, true),
			new Mission(eType.reachPoliceLevel, 4f, true)
		}));
		levels.Add(new Level(10, 7000, new List<Mission>
		{
			new Mission(eType.overTakeCars, 1000f, false),
			new Mission(eType.nearMissAmbulance, 10f, false, 3000, 5000),
			new Mission(eType.nearMissBus, 30f, false, 0, 0, false, true)
		}));
		levels.Add(new Level(10, 7500, new List<Mission>
		{
			new Mission(eType.nearMissTaxi, 35f, false, 0, 0, true),
			new Mission(eType.driveDistance, 300000f, false),
			new Mission(eType.score, 300000f, true)
		}));
		levels.Add(new Level(10, 8000, new List<Mission>
		{
			new Mission(eType.score, 1.5E+06f, false),
			new Mission(eType.driveDistance, 12000f, true),
			new Mission(eType.nearMissCars, 20f, true, 2000, 6000)
		}));
		levels.Add(new Level(10, 8500, new List<Mission>
		{
			new Mission(eType.highSpeedTime, 30f, true, 0, 0, false, false, -1f, true),
			new Mission(eType.reachPoliceLevel, 5f, true),
			new Mission(eType.nearMissBus, 10f, true, 0, 0, true)
		}));
		levels.Add(new Level(10, 9000, new List<Mission>
		{
			new Mission(eType.highSpeedTime, 500f, false, 0, 0, false, false, -1f, true),
			new Mission(eType.reachPoliceLevel, 6f, true),
			new Mission(eType.driveDistance, 13500f, true)
		}));
		levels.Add(new Level(10, 10000, new List<Mission>
		{
			new Mission(eType.nearMissPolice, 3f, true, 0, 0, false, false, -1f, true),
			new Mission(eType.score, 200000f, true),
			new Mission(eType.overTakePolice, 200f, false, 0, 0, false, false, -1f, true)
		}));
		levels.Add(new Level(10, 10000, new List<Mission>
		{
			new Mission(eType.overTakePolice, 50f, false, 0, 0, true, false, -1f, true),
			new Mission(eType.score, 2000000f, false, 0, 0, false, false, -1f, true),
			new Mission(eType.oppositeLaneTime, 300f, false)
		}));
		levels.Add(new Level(10, 10000, new List<Mission>
		{
			new Mission(eType.nearMissBus, 15f, false, 0, 0, false, false, -1f, true),
			new Mission(eType.oppositeLaneTime, 40f, true, 0, 0, true),
			new Mission(eType.driveDistance, 100000f, false)
		}));
		levels.Add(new Level(10, 10000, new List<Mission>
		{
			new Mission(eType.wheelieTime, 40f, true, 0, 0, false, false, -1f, true),
			new Mission(eType.combo, 10f, true, 3000, 4500),
			new Mission(eType.nearMissCars, 30f, false, 2000, 3000, true)
		}));
		levels.Add(new Level(10, 10000, new List<Mission>
		{
			new Mission(eType.combo, 13f, true, 0, 0, false, false, -1f, true),
			new Mission(eType.wheelieTime, 400f, false),
			new Mission(eType.reachPoliceLevel, 8f, true)
		}));
		levels.Add(new Level(10, 10000, new List<Mission>
		{
			new Mission(eType.overTakeAmbulance, 75f, false),
			new Mission(eType.highSpeedTime, 150f, true),
			new Mission(eType.nearMissPolice, 40f, false)
		}));
		levels.Add(new Level(10, 10000, new List<Mission>
		{
			new Mission(eType.oppositeLaneTime, 30f, true, 1000, 3000),
			new Mission(eType.combo, 35f, true),
			new Mission(eType.driveDistance, 150000f, false)
		}));
		levels.Add(new Level(10, 10000, new List<Mission>
		{
			new Mission(eType.nearMissRedCars, 30f, true),
			new Mission(eType.overTakeBus, 25f, false, 2000, 5000),
			new Mission(eType.wheelieTime, 50f, true)
		}));
		levels.Add(new Level(10, 10000, new List<Mission>
		{
			new Mission(eType.score, 800000f, false),
			new Mission(eType.overTakeCars, 150f, true),
			new Mission(eType.combo, 12f, true, 3000, 4500)
		}));
		levels.Add(new Level(10, 10000, new List<Mission>
		{
			new Mission(eType.driveDistance, 170000f, false),
			new Mission(eType.nearMissBus, 30f, false, 0, 0, false, true),
			new Mission(eType.highSpeedTime, 60f, true, 0, 0, false, true)
		}));
		levels.Add(new Level(10, 10000, new List<Mission>
		{
			new Mission(eType.nearMissPolice, 6f, true, 0, 0, false, false, -1f, true),
			new Mission(eType.score, 250000f, true),
			new Mission(eType.overTakeCars, 350f, false, 0, 0, false, false, -1f, true)
		}));
		levels.Add(new Level(10, 10000, new List<Mission>
		{
			new Mission(eType.overTakePolice, 10f, true, 0, 0, true, false, -1f, true),
			new Mission(eType.reachPoliceLevel, 8f, true),
			new Mission(eType.oppositeLaneTime, 350f, false)
		}));
		levels.Add(new Level(10, 10000, new List<Mission>
		{
			new Mission(eType.wheelieTime, 250f, false),
			new Mission(eType.overTakeRedCars, 50f, false, 0, 0, true),
			new Mission(eType.highSpeedTime, 500f, false, 0, 0, false, true)
		}));
		levels.Add(new Level(10, 10000, new List<Mission>
		{
			new Mission(eType.wheelieTime, 40f, true, 0, 0, false, false, -1f, true),
			new Mission(eType.combo, 15f, true, 2500, 4000),
			new Mission(eType.nearMissCars, 70f, false, 2000, 3000)
		}));
		levels.Add(new Level(10, 10000, new List<Mission>
		{
			new Mission(eType.overTakeCars, 500f, false, 0, 0, true),
			new Mission(eType.nearMissTaxi, 50f, false),
			new Mission(eType.score, 1000000f, false)
		}));
		levels.Add(new Level(10, 10000, new List<Mission>
		{
			new Mission(eType.overTakeBus, 150f, false),
			new Mission(eType.driveDistance, 14000f, true),
			new Mission(eType.nearMissCars, 30f, true, 3000, 6000)
		}));
		levels.Add(new Level(10, 10000, new List<Mission>
		{
			new Mission(eType.oppositeLaneTime, 35f, true, 2000, 4000),
			new Mission(eType.highSpeedTime, 100f, true, 0, 0, false, true),
			new Mission(eType.combo, 30f, true)
		}));
		// Final entry with zero rewards and three nomission missions, which ToString renders as
		// coming-soon text. GetMaxLevel returns this entry's index.
		levels.Add(new Level(0, 0, new List<Mission>
		{
			new Mission(eType.nomission, 1f, false),
			new Mission(eType.nomission, 1f, false),
			new Mission(eType.nomission, 1f, false)
		}));
		missionLevels = levels;
	}

	/// <summary>
	/// No range check: an index outside the table throws ArgumentOutOfRangeException from the List
	/// indexer.
	/// </summary>
	public static Level GetLevel(int lvl)
	{
		return missionLevels[lvl];
	}

	/// <summary>
	/// Index of the last entry, the nomission placeholder level.
	/// </summary>
	public static int GetMaxLevel()
	{
		return missionLevels.Count - 1;
	}

	/// <summary>
	/// The level the player is on, chosen by User.MissionLevel.
	/// </summary>
	public static Level GetActualLevel()
	{
		return missionLevels[User.MissionLevel];
	}

	/// <summary>
	/// A slot counts as finished only if its progress is positive, the current level has a mission
	/// in that slot, and the progress has reached the target. For example, a target of 4 with
	/// progress 4 is finished, while progress 3.9 is not.
	/// </summary>
	public static bool IsMissionFinished(int idx)
	{
		int missionLevel = User.MissionLevel;
		return missionParams[idx] > 0f && GetLevel(missionLevel).missions.Count > idx && GetLevel(missionLevel).missions[idx].paramReach <= missionParams[idx];
	}

	/// <summary>
	/// Same test as IsMissionFinished, but against the pre-match snapshot and a caller-given level,
	/// so it can judge the level that was active when the match began.
	/// </summary>
	public static bool IsMissionFinishedBeforeMatch(int level, int idx)
	{
		return missionParamsBeforeMatch[idx] > 0f && GetLevel(level).missions.Count > idx && GetLevel(level).missions[idx].paramReach <= missionParamsBeforeMatch[idx];
	}

	/// <summary>
	/// The price grows linearly with the level: level 0 costs 500 and level 4 costs 2500.
	/// </summary>
	public static int GetSkipPrice(int lvl)
	{
		return (lvl + 1) * 500;
	}

	/// <summary>
	/// Averages each mission's clamped progress ratio over the level's mission count. One-match
	/// missions add nothing until complete. For example, level 0 with 500 of 1000 distance and 3 of
	/// 4 one-match overtakes gives (0.5 + 0) / 2 = 0.25.
	/// </summary>
	public static float GetActualLevelProgress()
	{
		float progress = 0f;
		Level actualLevel = GetActualLevel();
		for (int i = 0; i < actualLevel.missions.Count; i++)
		{
			if (actualLevel.missions[i] != null)
			{
				// Clamp01 caps overshoot, so progress 1500 against a target of 1000 counts as 1.
				float missionProgress = Mathf.Clamp01(missionParams[i] / actualLevel.missions[i].paramReach);
				if (missionProgress == 1f || !actualLevel.missions[i].isOneMatch)
				{
					progress += missionProgress;
				}
			}
		}
		progress /= actualLevel.missions.Count;
		return progress;
	}

	/// <summary>
	/// Prepares for a new match and must run before any OnEvent calls in it.
	/// </summary>
	public static void OnResetLastMatchData()
	{
		Level actualLevel = GetActualLevel();
		for (int i = 0; i < missionParams.Length; i++)
		{
			// Clears unfinished one-match missions and any slot past the level's mission count.
			// Finished missions and cumulative progress are kept.
			if (!IsMissionFinished(i) && (actualLevel.missions.Count <= i || actualLevel.missions[i].isOneMatch))
			{
				missionParams[i] = 0f;
			}
			// The snapshot is taken after the clearing, so a canceled match restores the cleared
			// values rather than the older ones.
			missionParamsBeforeMatch[i] = missionParams[i];
		}
		levelBeforeMatch = User.MissionLevel;
		// Computed only after the reset, so it reflects what actually carries into the match.
		progressBeforeMatch = GetActualLevelProgress();
		// Discards the previous ride's state and the display caches so the first progress text of
		// the match is recomputed.
		ingameParams = new IngameParams();
		lastDistance = -1f;
		lastScore = -1f;
	}

	public static void SetIngameParams(IngameParams p)
	{
		ingameParams = p;
	}

	/// <summary>
	/// Applies one gameplay event to every unfinished mission of the matching type in the current
	/// level. Multiplayer matches are ignored. With isAddition true the param is added to progress;
	/// otherwise it overwrites progress.
	/// </summary>
	public static void OnEvent(eType type, float param = 1f, bool isAddition = true)
	{
		if (User.GameMode != eGameMode.Multiplayer)
		{
			Level actualLevel = GetActualLevel();
			for (int i = 0; i < actualLevel.missions.Count; i++)
			{
				if (actualLevel.missions[i].type == type && !IsMissionFinished(i))
				{
					// All conditions must hold: the distance lies inside the window (when
					// maxDistance > 0), police mode is on for chase missions, the wheelie and
					// oncoming flags match when required, and the time is below a positive limit.
					// For example, a near miss at distance 500 does not count toward the 1000–4000
					// nearMissCars mission.
					if ((actualLevel.missions[i].maxDistance == 0 || (actualLevel.missions[i].maxDistance > 0 && ingameParams.distance >= actualLevel.missions[i].minDistance && ingameParams.distance <= actualLevel.missions[i].maxDistance)) && (!actualLevel.missions[i].isPoliceChase || User.GameMode == eGameMode.Police) && (!actualLevel.missions[i].isOnlyWheelie || ingameParams.isWheelie) && (!actualLevel.missions[i].isOnlyOpposingLane || ingameParams.isOpposingLane) && ((actualLevel.missions[i].timeLimit > 0f && ingameParams.time < actualLevel.missions[i].timeLimit) || actualLevel.missions[i].timeLimit <= 0f))
					{
						if (isAddition)
						{
							missionParams[i] += param;
						}
						else
						{
							missionParams[i] = param;
						}
					}
					// This block is only reached for missions that were unfinished before the
					// event, so the bike refresh and the HUD notice happen once, on the event that
					// crosses the target.
					if (IsMissionFinished(i))
					{
						if (BikeController.Instance)
						{
							BikeController.Instance.InitMissions();
						}
						// Unity's boolean conversion skips the notice when no HUD object exists.
						if (GUI2D.Instance.Hud)
						{
							GUI2D.Instance.Hud.StartCoroutine(GUI2D.Instance.Hud.ShowMissionCompleted(actualLevel.missions[i]));
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Advances at most one level per match, and only when every mission of the current level is
	/// finished.
	/// </summary>
	public static void OnMatchFinished()
	{
		bool allFinished = true;
		Level actualLevel = GetActualLevel();
		for (int i = 0; i < actualLevel.missions.Count; i++)
		{
			if (!IsMissionFinished(i))
			{
				allFinished = false;
				break;
			}
		}
		if (allFinished)
		{
			// The level is raised before progress is cleared, so later GetActualLevel calls return
			// the new level with empty slots.
			User.MissionLevel++;
			missionParams[0] = 0f;
			missionParams[1] = 0f;
			missionParams[2] = 0f;
			needToHandleLevelUp = true;
			Dictionary<string, string> dictionary = new Dictionary<string, string>();
			dictionary.Add("NewLevel", User.MissionLevel.ToString());
			PluginManager.analytics.TrackEvent(eEvent.Levelup, dictionary, false);
			// The PlayerPrefs flag limits this analytics event to the first time level 8 or higher
			// is reached.
			if (User.MissionLevel >= 8 && PlayerPrefs.GetInt("LVL8Reached", 0) == 0)
			{
				PlayerPrefs.SetInt("LVL8Reached", 1);
				dictionary = new Dictionary<string, string>();
				PluginManager.analytics.TrackEvent(eEvent.UnlockPoliceChase, dictionary, false);
			}
		}
	}

	/// <summary>
	/// Puts progress back to the pre-match snapshot for the current level's slots, which drops
	/// everything the canceled match added.
	/// </summary>
	public static void OnMatchCanceled()
	{
		Level actualLevel = GetActualLevel();
		for (int i = 0; i < actualLevel.missions.Count; i++)
		{
			missionParams[i] = missionParamsBeforeMatch[i];
		}
	}

	/// <summary>
	/// User.SkipMission decides whether the price is paid. On success the slot's progress is set to
	/// its target, which makes IsMissionFinished true. The level itself advances only through
	/// OnMatchFinished.
	/// </summary>
	public static bool SkipMission(int idx)
	{
		if (User.SkipMission(GetSkipPrice(User.MissionLevel)))
		{
			missionParams[idx] = GetActualLevel().missions[idx].paramReach;
			return true;
		}
		return false;
	}

	/// <summary>
	/// Returns "progress/goal" followed by a space and the unit when there is one. For example,
	/// driveDistance at 2500 of 10000 gives FormatFloat(2.5) + "/" + FormatFloat(10) + " km".
	/// </summary>
	public static string ToStringParamProgress(int idx)
	{
		Mission mission = GetActualLevel().missions[idx];
		par = missionParams[idx];
		parMax = mission.paramReach;
		switch (mission.type)
		{
		case eType.driveDistance:
			// The result is that lastDistance always ends up equal to par / 1000 before
			// formatting.
			if (lastDistance != par / 1000f)
			{
				lastDistance = par / 1000f;
			}
			progressText = Util.FormatFloat(lastDistance);
			goalText = Util.FormatFloat(parMax / 1000f);
			unitText = "km";
			break;
		case eType.wheelieTime:
		case eType.highSpeedTime:
		case eType.oppositeLaneTime:
			progressText = Util.FormatFloat(par);
			goalText = Util.FormatFloat(parMax);
			unitText = "s";
			break;
		case eType.score:
			// The displayed score changes only when the truncated score is a multiple of 3, or on
			// the first call after a reset. For example, 7501 keeps the previous value and 7503
			// replaces it.
			if (lastScore != (int)par && ((int)par % 3 == 0 || lastScore == -1f))
			{
				lastScore = (int)par;
			}
			progressText = Util.FormatCash((int)lastScore);
			goalText = Util.FormatCash((int)parMax);
			unitText = string.Empty;
			break;
		default:
			// Counts and combo use FormatFloat on the raw values without a unit.
			progressText = Util.FormatFloat(par);
			goalText = Util.FormatFloat(parMax);
			unitText = string.Empty;
			break;
		}
		string text = progressText + "/" + goalText;
		if (unitText.Length > 0)
		{
			text = text + " " + unitText;
		}
		return text;
	}
}
