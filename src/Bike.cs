using UnityEngine;

// The bike prefab's component: its camera places, engine sound and the models that turn with it.
public class Bike : MonoBehaviour
{
	public eBike bikeType;

	public Transform pivot;
	public Transform camDummy;
	public Vector3 camStartPosition;
	public Vector3 camStartRotation;
	public float cameraMaxX = 1.0f;
	public float cameraWheelyY;
	public float cameraWheelyZ;

	public ICockPit cockpit;
	public TPSModel tpsModel;

	[Header("Sound")]
	public AudioSource engineSound;
	// The engine's pitch from low to high revs, one pair a gear.
	public Vector2[] Pitches;
	public float transmissionDelay = 0.3f;
	public float transmissionPitchDecrease = 0.2f;
	public float snapshotTransitionTime = 0.3f;

	public void SetTurning(float turning, float wheely)
	{
		tpsModel.SetTurning(turning, wheely);
		cockpit.SetWheel(turning);
	}

	// The colour picked in the garage, an index into BikeDatas.bikeColors, kept for each bike.
	public int GetColor()
	{
		return PlayerPrefs.GetInt("BikeColor" + (int)bikeType, 0);
	}

	public void SetColor(int color)
	{
		PlayerPrefs.SetInt("BikeColor" + (int)bikeType, color);
	}
}
