/*
 * Refreshes a bike's upgrade panel from its BikeData and the user's stored upgrade levels.
 * RefreshGUI reads ownership and three levels, then for each stat toggles the upgrade button and
 * the maxed label and prints the next level's price. Finally it maps the current and next stat
 * values onto pairs of progress bars. Each bar gets the same normalized value twice: once as its
 * material's texture scale and once as its transform's scale.
 */
using UnityEngine;

public class BikeUpgradeGUI : MonoBehaviour {

	public TextMesh		txt_bikeName;

	[Header("Bike Upgrade - Speed")]
	public TextMesh		txt_bikeSpeed;
	public Transform	btn_upgradeBike_Speed;
	public TextMesh		txt_upgradePrice_Speed;
	public TextMesh		txt_upgradeBike_Speed_maxed;
	public Transform	pbSpeedScaler;
	public MeshRenderer	pbSpeed;
	public Transform	pbSpeedScaler_next;
	public MeshRenderer	pbSpeed_next;

	[Header("Bike Upgrade - Handling")]
	public TextMesh		txt_bikeHandling;
	public Transform	btn_upgradeBike_Handling;
	public TextMesh		txt_upgradePrice_Handling;
	public TextMesh		txt_upgradeBike_Handling_maxed;
	public Transform	pbHandlingScaler;
	public MeshRenderer	pbHandling;
	public Transform	pbHandlingScaler_next;
	public MeshRenderer	pbHandling_next;

	[Header("Bike Upgrade - Fuel")]
	public TextMesh		txt_bikeFuel;
	public Transform	btn_upgradeBike_Fuel;
	public TextMesh		txt_upgradePrice_Fuel;
	public TextMesh		txt_upgradeBike_Fuel_maxed;
	public Transform	pbFuelScaler;
	public MeshRenderer	pbFuel;
	public Transform	pbFuelScaler_next;
	public MeshRenderer	pbFuel_next;

	// *******************************
	// ****  M E T H O D S
	// *******************************
	
	public void RefreshGUI(BikeData bikeData) {
		txt_bikeName.SetText(bikeData.Name);

		// Ownership only gates the upgrade buttons and the next-level bars; the maxed labels,
		// prices and current bars show for unowned bikes too.
		bool owned			= User.IsBikeOwned(bikeData.BikeType);
		int actualSpeedLvl	= User.GetBikeLevel(bikeData.BikeType, eUpgrade.speed);
		int actualHandlLvl	= User.GetBikeLevel(bikeData.BikeType, eUpgrade.handling);
		// The fuel row reads the level stored under eUpgrade.brake, and every fuel value below is
		// indexed by it.
		int actualFuelLvl	= User.GetBikeLevel(bikeData.BikeType, eUpgrade.brake);


		// Speed
		btn_upgradeBike_Speed.gameObject.SetActive( owned && actualSpeedLvl < 4 );
		txt_upgradeBike_Speed_maxed.gameObject.SetActive( actualSpeedLvl == 4 );
		if( actualSpeedLvl < 4 )
			txt_upgradePrice_Speed.SetText("$"+Util.FormatCash(User.GetUpgradePrice(bikeData.BikeType, actualSpeedLvl+1)));


		// Handling
		btn_upgradeBike_Handling.gameObject.SetActive( owned && actualHandlLvl < 4 );
		txt_upgradeBike_Handling_maxed.gameObject.SetActive( actualHandlLvl == 4 );
		if( actualHandlLvl < 4 )
			txt_upgradePrice_Handling.SetText("$"+Util.FormatCash(User.GetUpgradePrice(bikeData.BikeType, actualHandlLvl+1)));

		// Fuel
		btn_upgradeBike_Fuel.gameObject.SetActive( owned && actualFuelLvl < 4 );
		txt_upgradeBike_Fuel_maxed.gameObject.SetActive( actualFuelLvl == 4 );
		if( actualFuelLvl < 4 )
			txt_upgradePrice_Fuel.SetText("$"+Util.FormatCash(User.GetUpgradePrice(bikeData.BikeType, actualFuelLvl+1)));




		float speed = 0;
		float miniSpeed = 0;
		// speed progress bars
		txt_bikeSpeed.SetText(Util.GetConvertedSpeed(bikeData.MaxSpeed[actualSpeedLvl])+string.Empty);
		miniSpeed = 60;
		speed = 110;
		// Normalized against a fixed 60 to 110 range, so a MaxSpeed of 85 gives (85-60)/50 = 0.5;
		// values outside the range give a bar below 0 or above 1.
		float progress = (bikeData.MaxSpeed[actualSpeedLvl] - miniSpeed) / ((speed-miniSpeed));
		pbSpeed.material.mainTextureScale = new Vector2(progress, 1);
		pbSpeedScaler.localScale = new Vector3(progress, 1, 1);

		// fill speed progress-next bar
		if( owned && actualSpeedLvl+1 < bikeData.MaxSpeed.Length ) {
			progress = (bikeData.MaxSpeed[actualSpeedLvl+1] - miniSpeed) / ((speed-miniSpeed));
		}
		else {
			progress = 0;
		}
		pbSpeed_next.material.mainTextureScale = new Vector2(progress, 1);
		pbSpeedScaler_next.localScale = new Vector3(progress, 1, 1);


		// handling progress bars
		txt_bikeHandling.SetText(bikeData.Handling[actualHandlLvl]+string.Empty);
		miniSpeed = 5;
		speed = 25;
		// Handling uses a 5 to 25 range, so a value of 15 gives (15-5)/20 = 0.5.
		progress = (bikeData.Handling[actualHandlLvl] - miniSpeed) / ((speed-miniSpeed));
		pbHandling.material.mainTextureScale = new Vector2(progress, 1);
		pbHandlingScaler.localScale = new Vector3(progress, 1, 1);

		// fill handling progress-next bar
		if( owned && actualHandlLvl+1 < bikeData.Handling.Length ) {
			progress = (bikeData.Handling[actualHandlLvl+1] - miniSpeed) / ((speed-miniSpeed));
		}
		else {
			progress = 0;
		}
		pbHandling_next.material.mainTextureScale = new Vector2(progress, 1);
		pbHandlingScaler_next.localScale = new Vector3(progress, 1, 1);


		// fuel progress bars
		txt_bikeFuel.SetText(bikeData.Fuel[actualFuelLvl]+string.Empty);
		miniSpeed = 5;
		speed = 20;
		// Fuel uses a 5 to 20 range, so 12.5 gives (12.5-5)/15 = 0.5.
		progress = (bikeData.Fuel[actualFuelLvl] - miniSpeed) / ((speed-miniSpeed));
		pbFuel.material.mainTextureScale = new Vector2(progress, 1);
		pbFuelScaler.localScale = new Vector3(progress, 1, 1);

		// fill fuel progress-next bar
		if( owned && actualFuelLvl+1 < bikeData.Fuel.Length ) {
			progress = (bikeData.Fuel[actualFuelLvl+1] - miniSpeed) / ((speed-miniSpeed));
		}
		else {
			progress = 0;
		}
		pbFuel_next.material.mainTextureScale = new Vector2(progress, 1);
		pbFuelScaler_next.localScale = new Vector3(progress, 1, 1);
	}
}
