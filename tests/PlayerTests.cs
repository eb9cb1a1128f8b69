using UnityEngine;
using Xunit;

public class PlayerTests
{
	// A first launch: the splash, then the starter-bike screen; picking a bike opens the garage.
	[Fact]
	public void FirstLaunchPicksAStarterBikeAndOpensTheGarage()
	{
		TestSupport.FreshEngine();
		User.LoadData();
		try
		{
			Player.Launch();
			Player.WaitForScreen(60f);
			Engine.Run(0.5f);
			Assert.Contains(Player.OpenScreens(), s => s is StartBikeSelectGUI);

			Assert.Null(Player.Tap("btn_select"));
			Engine.Run(0.5f);
			Assert.Contains(Player.OpenScreens(), s => s is GarageGUI);
			Assert.True(User.IsBikeOwned((eBike)User.SelectedBike));
		}
		finally { Engine.SceneBuilder = null; }
	}
}
