/*
 * Drives the game's services through PluginManager's static ads, iap and social members after a
 * fresh engine starts PluginManager, GUI2D and Game. Each test checks the result in one place: a
 * callback on Game, the user's cash, or a social event. Billing.Store.Paid decides whether a
 * purchase is paid. Any test that sets it clears it in a finally block, so the next test starts
 * unpaid.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// The services reached the way the screens reach them, with the game's Game subscribed to
// PluginManager's video, purchase and share events.
public class PluginTests
{
	/// <summary>
	/// Paid is cleared before the components exist, and one Engine.Frame lets them run a frame
	/// before any test calls a service.
	/// </summary>
	static void StartGame()
	{
		TestSupport.FreshEngine();
		Billing.Store.Paid = false;
		new GameObject("PluginManager").AddComponent<PluginManager>();
		new GameObject("GUI2D").AddComponent<GUI2D>();
		new GameObject("Game").AddComponent<Game>();
		Engine.Frame();
	}

	/// <summary>
	/// This coroutine only records "video". LastVideoAction returns it, so the test can see whether
	/// the payout ran.
	/// </summary>
	static IEnumerator Pay(List<string> paid)
	{
		paid.Add("video");
		yield break;
	}

	[Fact]
	public void RewardedVideoPaysThroughGamesVideoCallback()
	{
		StartGame();
		List<string> paid = new List<string>();
		Game.LastVideoAction = () => Pay(paid);

		Assert.True(PluginManager.ads.IsVideoAdAvailable());
		PluginManager.ads.ShowVideoAd();
		Engine.Frame();

		Assert.Equal(new[] { "video" }, paid);
		// The assertion requires Game to clear the action once it has run.
		Assert.Null(Game.LastVideoAction);
	}

	[Fact]
	public void UnpaidPurchaseGrantsNothing()
	{
		StartGame();
		int cash = User.Cash;

		PluginManager.iap.PurchaseProduct(eIAP.IapPack0_C);
		// A second of engine time lets the unpaid purchase finish before cash is compared.
		Engine.Run(1f);

		Assert.Equal(cash, User.Cash);
	}

	[Fact]
	public void PaidPurchaseGrantsWhatGameGrants()
	{
		StartGame();
		int cash = User.Cash;
		Billing.Store.Paid = true;
		try
		{
			PluginManager.iap.PurchaseProduct(eIAP.IapPack0_C);
			Engine.Run(1f);
		}
		finally { Billing.Store.Paid = false; }

		// The expected grant is element 1 of ShopGUI.iapPackValues, added to the cash read before
		// the purchase.
		Assert.Equal(cash + ShopGUI.iapPackValues[1], User.Cash);
	}

	[Fact]
	public void ShareReachesGamesShareCallback()
	{
		StartGame();
		List<eSocialAdapter> shared = new List<eSocialAdapter>();
		Game.LastShareAction = adapter => shared.Add(adapter);

		PluginManager.social.Share(eSocialAdapter.Facebook, new Dictionary<string, string> { { "contentUrl", "http://download.example/applink.htm" } });

		Assert.Equal(new[] { eSocialAdapter.Facebook }, shared);
		Assert.Null(Game.LastShareAction);
	}

	[Fact]
	public void OpponentSearchEndsWithALeaderboardPlayer()
	{
		StartGame();
		SocialFriend opponent = null;
		// The handler keeps only the friend argument. It is unsubscribed in finally, so the
		// long-lived social object keeps no handler from this test.
		System.Action<eSocialAdapter, SocialFriend, int, int> found = (adapter, sf, score, rank) => opponent = sf;
		PluginManager.social.OnRandomPlayerDataArrived += found;
		try
		{
			PluginManager.social.Login(eSocialAdapter.GooglePlayServices);
			PluginManager.social.GetRandomPlayerData(eSocialAdapter.GooglePlayServices, eLeaderboard.MultiplayerWins);
		}
		finally { PluginManager.social.OnRandomPlayerDataArrived -= found; }

		Assert.NotNull(opponent);
		// The test expects the opponent found after login to be the local player, matched by id
		// against GetMe.
		Assert.Equal(PluginManager.social.GetMe().id, opponent.id);
	}
}
