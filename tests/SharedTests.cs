/*
 * Tests the player's saved state in User: cash, owned bikes, upgrade levels and mission level. It
 * also covers MissionSystem's event counting and level-up, GUI_Base's escape handling, and the
 * Benchmark scene. Most tests start from NewPlayer, which resets the engine, adds PluginManager
 * and GUI2D, runs one frame, then loads the save. The mission-text and benchmark tests build their
 * own start. The nested Menu screen counts the escapes it receives, so a test can tell which of
 * two stacked screens got the key.
 */
using System.Collections;
using UnityEngine;
using Xunit;

// The player's saves, purchases and missions through User and MissionSystem, and the shared
// parts the screens and the splash rest on.
public class SharedTests
{
	// A new player: fresh saves read into User, with the services and GUI2D the game reaches.
	static void NewPlayer()
	{
		// FreshEngine names a new prefs file, so LoadData starts from a save that no earlier test
		// has written.
		TestSupport.FreshEngine();
		new GameObject("PluginManager").AddComponent<PluginManager>();
		new GameObject("GUI2D").AddComponent<GUI2D>();
		Engine.Frame();
		User.LoadData();
	}

	[Fact]
	public void SavedPlayerIsReadBack()
	{
		NewPlayer();
		User.EarnCash(20000);
		Assert.True(User.PurchaseBike(eBike.Crusier));
		Assert.True(User.PurchaseUpgrade(eBike.Crusier, 1, eUpgrade.handling));
		User.MissionLevel = 3;
		int cash = User.Cash;
		User.SaveData();

		// FromHashtable(null) empties the in-memory player, which the next assertion confirms.
		// After Engine.Reset, LoadData can only get the values back from what SaveData wrote.
		User.FromHashtable(null);
		Assert.False(User.IsBikeOwned(eBike.Crusier));
		Engine.Reset();
		User.LoadData();

		Assert.Equal(cash, User.Cash);
		Assert.True(User.IsBikeOwned(eBike.Crusier));
		Assert.Equal(1, User.GetBikeLevel(eBike.Crusier, eUpgrade.handling));
		Assert.Equal(0, User.GetBikeLevel(eBike.Crusier, eUpgrade.speed));
		Assert.Equal(3, User.MissionLevel);
	}

	[Fact]
	public void BuyingTakesThePriceAndIsRefusedWhenShort()
	{
		NewPlayer();
		Assert.Equal(User.DEFAULT_CASH, User.Cash);

		// A starter bike is what a new player can afford; the next bike is not.
		Assert.False(User.PurchaseBike(eBike.Crusier));
		// Scooter is affordable and Crusier is not, so the cash afterwards must be DEFAULT_CASH
		// minus the Scooter's price.
		Assert.True(User.PurchaseBike(eBike.Scooter));
		Assert.Equal(User.DEFAULT_CASH - BikeDatas.GetBikeDataByID(eBike.Scooter).Price, User.Cash);

		int price = User.GetUpgradePrice(eBike.Scooter, 1);
		Assert.True(price > 0);
		// EarnCash takes a negative amount here, setting cash to one below the price. For example,
		// with 300 cash and a price of 150 it earns -151, leaving 149.
		User.EarnCash(price - 1 - User.Cash);
		Assert.False(User.PurchaseUpgrade(eBike.Scooter, 1, eUpgrade.speed));
		Assert.Equal(0, User.GetBikeLevel(eBike.Scooter, eUpgrade.speed));

		User.EarnCash(1);
		Assert.True(User.PurchaseUpgrade(eBike.Scooter, 1, eUpgrade.speed));
		// Cash was exactly the price, so the purchase leaves nothing.
		Assert.Equal(0, User.Cash);
		Assert.Equal(1, User.GetBikeLevel(eBike.Scooter, eUpgrade.speed));
	}

	[Fact]
	public void MissionsFinishThroughEventsAndLevelUp()
	{
		NewPlayer();
		User.GameMode = eGameMode.OneWay;
		MissionSystem.OnResetLastMatchData();
		MissionSystem.Level level = MissionSystem.GetActualLevel();

		for (int i = 0; i < level.missions.Count; i++)
		{
			MissionSystem.Mission m = level.missions[i];
			// paramReach - 1 events leave the mission one short of its goal. The following OnEvent
			// with no count must finish it.
			MissionSystem.OnEvent(m.type, m.paramReach - 1);
			Assert.False(MissionSystem.IsMissionFinished(i));
			MissionSystem.OnEvent(m.type);
			Assert.True(MissionSystem.IsMissionFinished(i));
		}

		MissionSystem.OnMatchFinished();
		// Once every mission is done, OnMatchFinished raises the new player's mission level to 1.
		Assert.Equal(1, User.MissionLevel);
	}

	// Every mission of every level reads as its goal, and has a short name for the race's HUD.
	[Fact]
	public void EveryMissionShowsItsGoal()
	{
		TestSupport.FreshEngine();
		Scenes.Install();
		Application.LoadLevel((int)eScene.Garage);
		Engine.Frame();
		// The bound is inclusive, so the last level from GetMaxLevel is checked too. Entries of
		// type nomission are skipped.
		for (int level = 0; level <= MissionSystem.GetMaxLevel(); level++)
			foreach (MissionSystem.Mission m in MissionSystem.GetLevel(level).missions)
				if (m.type != MissionSystem.Mission.eType.nomission)
				{
					Assert.NotEqual(string.Empty, new MissionSystem.Mission(m.type, m.paramReach, false).ToString());
					Assert.NotEqual(string.Empty, m.ToStringShortName());
				}
	}

	/// <summary>
	/// A minimal screen that starts far off-view and counts the escapes routed to it through
	/// OnEscapePressed.
	/// </summary>
	class Menu : GUI_Base
	{
		public int escapes;

		public override IEnumerator Show()
		{
			// The test expects Vector3.zero once the screen is shown, so base Show must move it
			// back from this offset.
			transform.position = Vector3.down * 10000f;
			OnEscapePressed = OnEscape;
			yield return GUI2D.Instance.StartCoroutine(base.Show());
		}

		IEnumerator OnEscape()
		{
			escapes++;
			yield break;
		}
	}

	[Fact]
	public void EscapeGoesToTheTopmostShownScreen()
	{
		NewPlayer();
		Menu under = new GameObject("under").AddComponent<Menu>();
		Menu top = new GameObject("top").AddComponent<Menu>();
		// Both screens go into GUI2D's list and are shown in this order, leaving top added and
		// shown last.
		GUI2D.Instance.guis.Add(under);
		GUI2D.Instance.guis.Add(top);
		GUI2D.Instance.StartCoroutine(under.Show());
		GUI2D.Instance.StartCoroutine(top.Show());
		Engine.Run(1f);
		Assert.True(top.isShown);
		Assert.Equal(Vector3.zero, top.transform.position);

		// The key is held for one frame and released on the next, making a single press.
		Input.SetKey(KeyCode.Escape, true);
		Engine.Frame();
		Input.SetKey(KeyCode.Escape, false);
		Engine.Frame();

		// Only the top screen counts the press. The screen under it gets none.
		Assert.Equal(1, top.escapes);
		Assert.Equal(0, under.escapes);
	}

	[Fact]
	public void BenchmarkStoresItsScoreAndOpensTheGarage()
	{
		TestSupport.FreshEngine();
		Engine.SceneBuilder = null;
		Benchmark benchmark = new GameObject("Benchmark").AddComponent<Benchmark>();
		Assert.False(benchmark.HasScore());

		// Five seconds of engine time let the benchmark finish, store its score and load the
		// garage.
		Engine.Run(5f);

		// The default of 0 makes a missing key fail the check.
		Assert.True(PlayerPrefs.GetInt("BenchmarkScore", 0) > 0);
		Assert.Equal((int)eScene.Garage, Application.loadedLevel);
	}
}
