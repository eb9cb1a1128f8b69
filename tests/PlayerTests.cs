using UnityEngine;
using Xunit;

public class PlayerTests
{
	// A first launch: the splash, then the starter-bike screen; picking a bike opens the garage.
	[Fact]
	public void FirstLaunchPicksAStarterBikeAndOpensTheGarage()
	{
		try
		{
			LaunchToTheStarterBikes();
			Engine.Run(0.5f);
			Assert.Contains(Player.OpenScreens(), s => s is StartBikeSelectGUI);

			Assert.Null(Player.Tap("btn_select"));
			Engine.Run(0.5f);
			Assert.Contains(Player.OpenScreens(), s => s is GarageGUI);
			Assert.True(User.IsBikeOwned((eBike)User.SelectedBike));
		}
		finally { Engine.SceneBuilder = null; }
	}

	// A first launch, up to its first screen: the starter bikes.
	static void LaunchToTheStarterBikes()
	{
		TestSupport.FreshEngine();
		User.LoadData();
		Player.Launch();
		Player.WaitForScreen(60f);
	}

	// A first launch that picks the starter bike and so opens the garage.
	static void LaunchToTheGarage()
	{
		LaunchToTheStarterBikes();
		Player.Tap("btn_select");
	}

	// Unlocking a bike early offers to share it: the offer covers the garage, so a tap on the garage's
	// like-page button under it does nothing, and sharing the bike's picture pays $3,000.
	[Fact]
	public void SharingANewBikePaysAndTheOfferCoversTheGarage()
	{
		try
		{
			LaunchToTheGarage();
			User.EarnCash(20000);
			Player.Tap("btn_nextBike");
			Player.Tap("btn_earlyUnlockBike");
			Engine.Run(0.5f);
			Assert.Contains(Player.OpenScreens(), s => s is MotorShareGUI);
			Assert.Equal(0, User.Cash);

			Assert.Null(Player.Tap("btn_facebookLike"));
			Engine.Run(0.5f);
			Assert.False(User.IsFacebookLiked);
			Assert.Equal(0, User.Cash);

			Assert.Null(Player.Tap("btn_share"));
			Engine.Run(0.5f);
			Assert.Equal(3000, User.Cash);
		}
		finally { Engine.SceneBuilder = null; GarageGUI._selectedBikeIdx = -1; }
	}

	// Back from the leaderboard that btn_ranking opens, the versus screen stays; back from anywhere
	// else, the garage opens.
	[Fact]
	public void VersusScreenStaysOnlyAfterItsLeaderboard()
	{
		try
		{
			LaunchToTheGarage();
			GUI2D.Instance.OpenGUI(GUI2D.eID.multiplayer_versus);
			Engine.Run(1f);

			Assert.Null(Player.Tap("btn_ranking"));
			Engine.SendApplicationFocus(false);
			Engine.SendApplicationFocus(true);
			Engine.Run(0.5f);
			Assert.Contains(Player.OpenScreens(), s => s is MultiplayerVersusGUI);

			Engine.SendApplicationFocus(false);
			Engine.SendApplicationFocus(true);
			Engine.Run(1f);
			Assert.DoesNotContain(Player.OpenScreens(), s => s is MultiplayerVersusGUI);
			Assert.Contains(Player.OpenScreens(), s => s is GarageGUI);
		}
		finally { Engine.SceneBuilder = null; }
	}
}
