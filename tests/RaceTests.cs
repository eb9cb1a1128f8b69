using System;
using System.Linq;
using UnityEngine;
using Xunit;

// The race's rules through the race scene that the player program builds.
public class RaceTests
{
	// A rider past the tutorials (mission level 6, whose missions a short ride leaves untouched) on
	// the Scooter; the bike rides straight between the lanes, where no car reaches it.
	static void NewRider(eGameMode mode)
	{
		TestSupport.FreshEngine();
		User.MissionLevel = 6;
		User.PlayCount = 1;
		User.SelectedBike = (int)eBike.Scooter;
		User.GameMode = mode;
		User.HasDoubleCashIAP = false;
		MissionSystem.missionParams = new float[3];
		MissionSystem.OnResetLastMatchData();
		MissionSystem.needToHandleLevelUp = false;
		GhostData.ghostDatas = null;
	}

	static void StartRace(eGameMode mode)
	{
		NewRider(mode);
		LoadRace();
	}

	static void LoadRace()
	{
		Scenes.Install();
		Application.LoadLevel("game");
		Engine.Run(1f);
	}

	// the multiplayer opponent of a fresh install: the shipped run
	static GhostData StartMultiplayerRace()
	{
		NewRider(eGameMode.Multiplayer);
		MultiplayerVersusGUI.selectedGhostData = GameLogic.FindSuitableGhostData();
		LoadRace();
		return MultiplayerVersusGUI.selectedGhostData;
	}

	static void RideOffTheRoad(float seconds = 10f)
	{
		Transform bike = BikeController.Instance.transform;
		bike.position = new Vector3(10f, bike.position.y, bike.position.z);
		Engine.Run(seconds);
	}

	[Fact]
	public void RaceScoresDistanceAndNearMiss()
	{
		StartRace(eGameMode.Normal);
		HUD hud = GUI2D.Instance.GetHUD();

		// a stopped car just beside the bike's path: the bike passes through its near-miss box
		Car car = BikeController.Instance.GetCarPool().Spawn();
		car.transform.position = BikeController.Instance.transform.position + new Vector3(1.8f, 0f, 15f);
		car.currentSpeed = 0;
		Engine.Run(1.5f);
		Assert.True(hud.goCombo.activeSelf);
		Assert.Equal("x1", hud.txt_comboMul.text);

		// the combo ends COMBO_TIME after the last near miss
		Engine.Run(GameLogic.COMBO_TIME);
		Assert.False(hud.goCombo.activeSelf);

		RideOffTheRoad();
		GameLogic.ResultData result = GameLogic.Instance.resultData;
		Assert.True(result.distance > 50);
		Assert.True(result.score >= result.distance + GameLogic.NEAR_MISS_SCORE);
	}

	[Fact]
	public void CrashOpensResultsWithTheCashTheScoreEarned()
	{
		StartRace(eGameMode.Normal);
		int cashBefore = User.Cash;
		Engine.Run(2f);

		RideOffTheRoad();
		GameLogic.ResultData result = GameLogic.Instance.resultData;
		Assert.True(result.score > 0);
		Assert.Equal((int)(result.score * GameLogic.SCORE_TO_CASH), result.cash);
		Assert.Equal(cashBefore + result.cash, User.Cash);
		Assert.Equal(result.score, User.BestScore);
		Assert.Equal(2, User.PlayCount);
		Assert.NotNull(GUI2D.Instance.resultsGUI);
		Assert.Equal("$" + Util.FormatCash(result.cash), GUI2D.Instance.resultsGUI.txt_cash.text);
	}

	[Theory]
	[InlineData(1000f, true)]
	[InlineData(0.5f, false)]
	public void MultiplayerFinishDecidesTheWinnerAgainstTheGhostsTime(float ghostTime, bool win)
	{
		StartMultiplayerRace().finishTime = ghostTime;
		MultiplayerVersusGUI.player1.wins = User.MultiplayerWins;
		MultiplayerVersusGUI.player1.rank = 1;
		int cashBefore = User.Cash;
		int winsBefore = User.MultiplayerWins;

		// the last metres before the finish line at z 5000
		Transform bike = BikeController.Instance.transform;
		bike.position = new Vector3(0f, bike.position.y, 4990f);
		Engine.Run(6f);

		GameLogic.MultiplayerResultData result = GameLogic.Instance.multiplayerResultData;
		Assert.Equal(ghostTime, result.enemyTime);
		Assert.True(result.myTime > 1f && result.myTime < 3f);
		Assert.Equal(win, result.localWin);
		Assert.Equal(winsBefore + (win ? 1 : 0), User.MultiplayerWins);
		Assert.Equal(cashBefore + (win ? result.winnerCash : 0), User.Cash);
		Assert.Equal(User.MultiplayerWins.ToString(), GUI2D.Instance.multiplayerResultsGUI.playerInfo1.txt_wins.text);
	}

	// With no rewarded video ready, a crash offers a revive for cash to a rider who has that cash;
	// taking it pays the price and the bike rides on.
	[Theory]
	[InlineData(600, true)]
	[InlineData(400, false)]
	public void CrashOffersReviveForCashWhenNoVideoIsReady(int cash, bool offered)
	{
		StartRace(eGameMode.Normal);
		User.PlayCount = 5;
		User.EarnCash(cash - User.Cash);
		Environment.SetEnvironmentVariable("ADS_NO_VIDEO", "1");
		try
		{
			RideOffTheRoad(2.5f);
			HUD hud = GUI2D.Instance.GetHUD();
			Assert.Equal(offered, hud != null && hud.goReviveForCash.activeInHierarchy);
			if (!offered) return;

			Assert.Equal("$" + GameLogic.REVIVE_CASH_COST[0], hud.txt_reviveCash.text);
			Assert.Null(Player.Tap("btnReviveCash"));
			Engine.Run(3f);
			Assert.Equal(cash - GameLogic.REVIVE_CASH_COST[0], User.Cash);
			Assert.True(BikeController.Instance.currentSpeed > 0);
		}
		finally { Environment.SetEnvironmentVariable("ADS_NO_VIDEO", null); }
	}

	// A police chase whose pooled cars are all out spawns no more, and the ride goes on.
	[Fact]
	public void PoliceChaseRidesOnWhenEveryPooledCarIsOut()
	{
		StartRace(eGameMode.Police);
		CarPool pool = BikeController.Instance.GetCarPool();
		for (Car car = pool.Spawn(); car != null; car = pool.Spawn())
			car.transform.position = new Vector3(100f, 0f, 0f);

		// far past every lane's last car, so each lane asks the empty pool for one
		Transform bike = BikeController.Instance.transform;
		bike.position = new Vector3(0f, bike.position.y, 1000f);
		HUD hud = GUI2D.Instance.GetHUD();
		Engine.Run(0.5f);
		string distance = hud.txt_distance.text;
		Engine.Run(0.5f);
		Assert.NotEqual(distance, hud.txt_distance.text);
	}

	static string TrafficAfter(float seconds)
	{
		LoadRace();
		Engine.Run(seconds);
		return string.Join(" ", BikeController.Instance.GetCarPool().GetActiveCars().Select(c => c.carType + "@" + c.transform.position.z.ToString("F1")));
	}

	[Fact]
	public void RunIsKeptOnDiskAndReplaysTheGhostsTraffic()
	{
		GhostData ghost = StartMultiplayerRace();
		Transform bike = BikeController.Instance.transform;
		bike.position = new Vector3(0f, bike.position.y, 4990f);
		Engine.Run(6f);
		float myTime = GameLogic.Instance.multiplayerResultData.myTime;

		// the run just ridden, read back from disk
		GhostData.ghostDatas = null;
		GhostData mine = GameLogic.FindSuitableGhostData();
		Assert.Equal(ghost.randomSeed, mine.randomSeed);
		Assert.Equal(myTime, mine.finishTime, 3);
		Assert.True(mine.bps.Last().pos.y >= 5000f);

		// racing it meets the same traffic as racing the ghost whose seed it carries
		MultiplayerVersusGUI.selectedGhostData = mine;
		string traffic = TrafficAfter(15f);
		Assert.NotEmpty(traffic);
		MultiplayerVersusGUI.selectedGhostData = ghost;
		Assert.Equal(traffic, TrafficAfter(15f));
	}
}
