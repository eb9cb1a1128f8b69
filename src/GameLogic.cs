/*
 * Runs one race's bookkeeping as a scene singleton. Awake sets Instance and seeds zzRandom, and
 * Start reads the bike's score multiplier and starts the analytics, the siren or the ghost
 * opponent. Each frame OnDistanceTaken turns the distance step into score, advances the timers,
 * the combo decay, the jam flags and the police level, and pushes the values to MissionSystem and
 * the HUD. OnDie and OnMultiplayerFinished settle cash, stats and leaderboards, close every screen
 * and open the matching results screen.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The race's rules. BikeController reports the distance every frame and the near misses, the
/// crash and the multiplayer finish; GameLogic keeps the score, the combo, the police chase and the
/// mission params, feeds the HUD, and at the end pays the cash and opens the results.
/// </summary>
public class GameLogic : MonoBehaviour
{
	public static GameLogic Instance;

	public static readonly int[] REVIVE_CASH_COST = { 500, 1000, 2000 };
	public static bool wasRevived = false;
	public static int PossibleAdCount = 0;

	/// <summary>
	/// Seconds a combo lives after its last near miss; the HUD's combo bar gets comboTime /
	/// COMBO_TIME, which is 1 just after a near miss and falls to 0.
	/// </summary>
	public const float COMBO_TIME = 3f;
	public const int NEAR_MISS_SCORE = 100;
	/// <summary>
	/// Cash is score times this, truncated: a score of 12,345 pays 1,234, or 2,468 with the double
	/// cash purchase.
	/// </summary>
	public const float SCORE_TO_CASH = 0.1f;
	/// <summary>
	/// The police level is the whole number of these metres driven, so 2,350 m is level 2.
	/// </summary>
	public const float POLICE_LEVEL_DISTANCE = 1000f;
	public const float ROADBLOCK_AHEAD = 300f;
	/// <summary>
	/// With these two values the forward jam covers the last 500 m of each 2,000 m (1,500 to 2,000,
	/// 3,500 to 4,000). The backward jam is shifted by half a period and covers 500 to 1,000, 2,500
	/// to 3,000 and so on.
	/// </summary>
	public const float TRAFFIC_JAM_PERIOD = 2000f;
	public const float TRAFFIC_JAM_LENGTH = 500f;
	public const float MULTIPLAYER_DISTANCE = 5000f;
	public const int MULTIPLAYER_WINNER_CASH = 1000;

	public class ResultData
	{
		public int score;
		public int distance;
		public int cash;
	}

	public class MultiplayerResultData
	{
		public float myTime;
		public float enemyTime;
		public bool localWin;
		public int winnerCash;
	}

	public GhostBike ghostBikePrefab;

	public ZZRandom zzRandom;
	/// <summary>
	/// Race clock in seconds. OnDistanceTaken stops adding to it once BikeController reports the
	/// race finished, and it is the time compared with the ghost's.
	/// </summary>
	public float time;
	public bool isTrafficJam;
	public bool isTrafficJamBackward;
	public ResultData resultData = new ResultData();
	public MultiplayerResultData multiplayerResultData = new MultiplayerResultData();

	float distance;
	float score;
	int combo;
	int maxCombo;
	/// <summary>
	/// Countdown in seconds to the end of the combo; zero means no combo is running.
	/// </summary>
	float comboTime;
	/// <summary>
	/// Seconds of unbroken wheelie, and on the next line of unbroken riding in the oncoming lane;
	/// each drops to 0 on the first frame the condition stops.
	/// </summary>
	float wheelieTime;
	float onComingTrafficTime;
	int policeLevel;
	bool isDied;
	float scoreMultiplier;
	GhostBike ghostBike;
	MissionSystem.IngameParams ingameParams = new MissionSystem.IngameParams();

	public static float DeltaTime
	{
		get { return Time.deltaTime; }
	}

	public static int GetPoliceLevel
	{
		get { return Instance.policeLevel; }
	}

	void Awake()
	{
		Instance = this;
		wasRevived = false;

		// a multiplayer race meets the traffic of the ghost's race
		if (User.GameMode == eGameMode.Multiplayer)
			zzRandom = new ZZRandom(MultiplayerVersusGUI.selectedGhostData.randomSeed);
		else
			zzRandom = new ZZRandom(Random.Range(0, int.MaxValue));
	}

	void Start()
	{
		scoreMultiplier = BikeDatas.GetBikeDataByID((eBike)User.SelectedBike).ScoreMultiplier;
		MissionSystem.SetIngameParams(ingameParams);

		Dictionary<string, string> analPars = new Dictionary<string, string>();
		analPars.Add("Mode", User.GameMode.ToString());
		analPars.Add("Bike", ((eBike)User.SelectedBike).ToString());
		PluginManager.analytics.TrackEvent(eEvent.Play, analPars);

		if (User.GameMode == eGameMode.Police)
			SoundManager.Instance.Play2D(SoundManager.eSoundClip2D.siren, 0);

		if (User.GameMode == eGameMode.Multiplayer)
		{
			ghostBike = Instantiate(ghostBikePrefab);
			ghostBike.SetGhostData(MultiplayerVersusGUI.selectedGhostData);
		}
	}

	void OnDestroy()
	{
		Instance = null;
	}

	/// <summary>
	/// The run from GhostData.ghostDatas whose bike is nearest in speed to the player's, picked at
	/// random among the equally near.
	/// </summary>
	public static GhostData FindSuitableGhostData()
	{
		// Loads the saved runs on first use; after GhostData.Load the list holds at least one run.
		if (GhostData.ghostDatas == null)
			GhostData.Load();

		eBike myBike = (eBike)User.SelectedBike;
		float mySpeed = BikeDatas.GetBikeDataByID(myBike).MaxSpeed[User.GetBikeLevel(myBike, eUpgrade.speed)];

		// Works in two passes: the first finds the smallest speed gap and the second keeps every
		// run with that gap. With a speed of 60 and runs at 55, 65 and 70, the gap is 5 and one of
		// the 55 and 65 runs is picked at random.
		float minDiff = float.MaxValue;
		foreach (GhostData gd in GhostData.ghostDatas)
			minDiff = Mathf.Min(minDiff, Mathf.Abs(gd.effectiveSpeed - mySpeed));

		List<GhostData> suitable = new List<GhostData>();
		foreach (GhostData gd in GhostData.ghostDatas)
			if (Mathf.Abs(gd.effectiveSpeed - mySpeed) <= minDiff)
				suitable.Add(gd);

		return suitable[Random.Range(0, suitable.Count)];
	}

	public void OnDistanceTaken(float distance, bool isOppositeLane, bool isWheelie, bool isHighSpeed)
	{
		float dt = Time.deltaTime;
		// Only forward movement scores: a reported distance lower than the last one gives a step
		// of 0 rather than a negative score.
		float dist = Mathf.Max(0, distance - this.distance);
		this.distance = distance;

		if (!BikeController.Instance.IsFinished())
			time += dt;

		wheelieTime = isWheelie ? wheelieTime + dt : 0;
		onComingTrafficTime = isOppositeLane ? onComingTrafficTime + dt : 0;
		// Each test is true on just the frame the timer crosses its mark, such as a step from 2.98
		// to 3.01 seconds, so each achievement is reported once per wheelie.
		if (wheelieTime >= 3 && wheelieTime - dt < 3)
			PluginManager.social.ReportAchievement(eAchievement.Wheely3Sec, 100f);
		if (wheelieTime >= 5 && wheelieTime - dt < 5)
			PluginManager.social.ReportAchievement(eAchievement.Wheely5Sec, 100f);
		if (wheelieTime >= 10 && wheelieTime - dt < 10)
			PluginManager.social.ReportAchievement(eAchievement.Wheely10Sec, 100f);

		// The combo ends on the frame its countdown reaches 0; a near miss before then resets the
		// countdown to COMBO_TIME in OnNearMiss.
		if (comboTime > 0)
		{
			comboTime -= dt;
			if (comboTime <= 0)
			{
				comboTime = 0;
				combo = 0;
				SoundManager.Instance.Play2D(SoundManager.eSoundClip2D.fx_combo_over);
			}
		}

		// traffic gets denser for a while every TRAFFIC_JAM_PERIOD, the two directions out of step
		isTrafficJam = distance % TRAFFIC_JAM_PERIOD > TRAFFIC_JAM_PERIOD - TRAFFIC_JAM_LENGTH;
		isTrafficJamBackward = (distance + TRAFFIC_JAM_PERIOD / 2) % TRAFFIC_JAM_PERIOD > TRAFFIC_JAM_PERIOD - TRAFFIC_JAM_LENGTH;

		ingameParams.distance = distance;
		ingameParams.isWheelie = isWheelie;
		ingameParams.isOpposingLane = isOppositeLane;
		ingameParams.time = time;
		MissionSystem.SetIngameParams(ingameParams);

		// The level is raised when the distance's whole thousands pass it. A frame that crosses
		// two marks at once jumps straight to the higher level with a single OnPoliceLevelUp call.
		if (User.GameMode == eGameMode.Police && (int)(distance / POLICE_LEVEL_DISTANCE) > policeLevel)
			OnPoliceLevelUp((int)(distance / POLICE_LEVEL_DISTANCE));

		// the bike's multiplier, raised by wheelie, high speed, the oncoming lane and the police level
		float scoreMult = scoreMultiplier * (1 + (isWheelie ? 1 : 0) + (isHighSpeed ? 1 : 0) + (isOppositeLane ? 1 : 0) + policeLevel);
		AddScore(dist * scoreMult);

		MissionSystem.OnEvent(MissionSystem.Mission.eType.driveDistance, dist);
		if (isWheelie)
			MissionSystem.OnEvent(MissionSystem.Mission.eType.wheelieTime, dt);
		if (isHighSpeed)
			MissionSystem.OnEvent(MissionSystem.Mission.eType.highSpeedTime, dt);
		if (isOppositeLane)
			MissionSystem.OnEvent(MissionSystem.Mission.eType.oppositeLaneTime, dt);

		HUD hud = GUI2D.Instance.GetHUD();
		if (hud == null)
			return;

		if (User.GameMode == eGameMode.Multiplayer)
		{
			Vector3 ghostPos = ghostBike.transform.position;
			// The ghost's shown time is capped at its finish time, so its clock stops once it has
			// finished.
			hud.UpdateMultiplayer(time, distance / MULTIPLAYER_DISTANCE, Mathf.Min(time, ghostBike.GetFinishTime()), ghostPos.z / MULTIPLAYER_DISTANCE, ghostPos);
		}
		else
		{
			hud.UpdateScores((int)score, (int)distance, combo, combo, scoreMult, comboTime / COMBO_TIME, wheelieTime, onComingTrafficTime, User.GameMode == eGameMode.Police);
		}
	}

	void AddScore(float add)
	{
		score += add;
		MissionSystem.OnEvent(MissionSystem.Mission.eType.score, add);
	}

	void OnPoliceLevelUp(int level)
	{
		policeLevel = level;

		BikeController.Instance.EnableHelicopter();
		BarrierGenerator.Instance.SpawnRoadblock(distance + ROADBLOCK_AHEAD);
		// Missions and the PoliceLevel leaderboard both get policeLevel + 1, so level 0 at the
		// start of the chase counts as 1.
		MissionSystem.OnEvent(MissionSystem.Mission.eType.reachPoliceLevel, policeLevel + 1, false);

		HUD hud = GUI2D.Instance.GetHUD();
		if (hud != null)
		{
			hud.UpdateStar(policeLevel);
			hud.StartCoroutine(hud.ShowPoliceRoadblockMessage());
		}
	}

	public void OnNearMiss(eCarType carType, eCarColor carColor)
	{
		// A near miss scores NEAR_MISS_SCORE times the combo length times the bike's multiplier:
		// the third in a row on a bike with 1.5 scores 100 × 3 × 1.5 = 450.
		combo++;
		maxCombo = Mathf.Max(maxCombo, combo);
		comboTime = COMBO_TIME;
		AddScore(NEAR_MISS_SCORE * combo * scoreMultiplier);

		SoundManager.Instance.Play2D(SoundManager.eSoundClip2D.fx_nearmiss);

		if (combo == 3)
			PluginManager.social.ReportAchievement(eAchievement.Combo3, 100f);
		else if (combo == 5)
			PluginManager.social.ReportAchievement(eAchievement.Combo5, 100f);
		else if (combo == 10)
			PluginManager.social.ReportAchievement(eAchievement.Combo10, 100f);

		MissionSystem.OnEvent(MissionSystem.Mission.eType.combo, combo, false);
		MissionSystem.OnEvent(MissionSystem.Mission.eType.nearMissCars, 1);
		switch (carType)
		{
			case eCarType.ambulance:
				MissionSystem.OnEvent(MissionSystem.Mission.eType.nearMissAmbulance, 1);
				break;
			case eCarType.bus:
				MissionSystem.OnEvent(MissionSystem.Mission.eType.nearMissBus, 1);
				break;
			case eCarType.firetruck:
				MissionSystem.OnEvent(MissionSystem.Mission.eType.nearMissFireTruck, 1);
				break;
			case eCarType.policecar:
				MissionSystem.OnEvent(MissionSystem.Mission.eType.nearMissPolice, 1);
				break;
			case eCarType.sportcar:
				MissionSystem.OnEvent(MissionSystem.Mission.eType.nearMissSportcar, 1);
				break;
			case eCarType.taxi:
				MissionSystem.OnEvent(MissionSystem.Mission.eType.nearMissTaxi, 1);
				break;
		}

		switch (carColor)
		{
			case eCarColor.red:
				MissionSystem.OnEvent(MissionSystem.Mission.eType.nearMissRedCars, 1);
				break;
			case eCarColor.grey:
				MissionSystem.OnEvent(MissionSystem.Mission.eType.nearMissGreyCars, 1);
				break;
			case eCarColor.white:
				MissionSystem.OnEvent(MissionSystem.Mission.eType.nearMissWhiteCars, 1);
				break;
			case eCarColor.blue:
				MissionSystem.OnEvent(MissionSystem.Mission.eType.nearMissBlueCars, 1);
				break;
		}
	}

	/// <summary>
	/// Called by HUD when the rider is revived, before BikeController.Revive.
	/// </summary>
	public void Revive()
	{
		// Clearing isDied is what OnDie checks after BikeController.Die to learn that the rider
		// came back, so no results follow; the running combo is lost.
		isDied = false;
		combo = 0;
		comboTime = 0;

		if (User.GameMode == eGameMode.Police)
			SoundManager.Instance.Play2D(SoundManager.eSoundClip2D.siren, 0);
	}

	public IEnumerator OnDie(string reason)
	{
		// A second crash while OnDie is still running returns at once, so results are made and
		// cash is paid at most once per death.
		if (isDied)
			yield break;
		isDied = true;
		wasRevived = false;

		Dictionary<string, string> analPars = new Dictionary<string, string>();
		analPars.Add("Reason", reason);
		analPars.Add("Distance", ((int)distance).ToString());
		PluginManager.analytics.TrackEvent(User.GameMode == eGameMode.Police ? eEvent.DiePoliceChase : eEvent.Die, analPars);

		// the crash, and the revive offer while BikeController allows one
		yield return StartCoroutine(BikeController.Instance.Die());

		// If Revive ran while BikeController.Die was under way, isDied is false again and the race
		// goes on, so this run ends here without results.
		if (!isDied)
			yield break;

		resultData.score = (int)score;
		resultData.distance = (int)distance;
		resultData.cash = (int)(score * SCORE_TO_CASH);

		// with the double cash purchase the results show and pay twice the cash
		ResultsGUI.isCashDoubled = User.HasDoubleCashIAP;
		// isCashDoubled is set before paying, so the results screen shows the same doubling that
		// was paid.
		User.EarnCash(ResultsGUI.isCashDoubled ? resultData.cash * 2 : resultData.cash);

		User.SetBestScore(resultData.score);
		User.SetBestDistance(resultData.distance);
		User.PlayCount++;

		PluginManager.social.SubmitScore(eLeaderboard.MaxCombo, maxCombo);
		if (User.GameMode == eGameMode.Police)
			PluginManager.social.SubmitScore(eLeaderboard.PoliceLevel, policeLevel + 1);

		MissionSystem.OnMatchFinished();
		// The mission results screen opens if a level up is waiting or if any mission param
		// differs from its value before the match; otherwise the plain results open.
		bool missionMoved = MissionSystem.needToHandleLevelUp;
		for (int i = 0; i < MissionSystem.missionParams.Length; i++)
		{
			if (MissionSystem.missionParams[i] != MissionSystem.missionParamsBeforeMatch[i])
				missionMoved = true;
		}

		yield return GUI2D.Instance.StartCoroutine(GUI2D.Instance.CloseAll());
		GUI2D.Instance.OpenGUI(missionMoved ? GUI2D.eID.mission_results : GUI2D.eID.results);
	}

	public IEnumerator OnMultiplayerFinished()
	{
		multiplayerResultData.myTime = time;
		multiplayerResultData.enemyTime = ghostBike.GetFinishTime();
		// A tie counts as a win for the local rider.
		multiplayerResultData.localWin = time <= ghostBike.GetFinishTime();
		multiplayerResultData.winnerCash = MULTIPLAYER_WINNER_CASH;

		User.PlayCount++;
		if (multiplayerResultData.localWin)
		{
			User.MultiplayerWins++;
			MultiplayerVersusGUI.player1.wins = User.MultiplayerWins;
			User.EarnCash(multiplayerResultData.winnerCash);
			PluginManager.social.SubmitScore(eLeaderboard.MultiplayerWins, User.MultiplayerWins);
		}

		Dictionary<string, string> analPars = new Dictionary<string, string>();
		analPars.Add("Win", multiplayerResultData.localWin.ToString());
		PluginManager.analytics.TrackEvent(eEvent.MultiplayerFinished, analPars);

		HUD hud = GUI2D.Instance.GetHUD();
		if (hud != null)
			yield return hud.StartCoroutine(hud.OnMultiplayerFinish(time));

		yield return GUI2D.Instance.StartCoroutine(GUI2D.Instance.CloseAll());
		GUI2D.Instance.OpenGUI(GUI2D.eID.multiplayer_results);
	}
}
