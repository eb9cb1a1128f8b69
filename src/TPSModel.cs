/*
 * Sets the bike's pose outright on each call, without adding to it: turning yaws and leans the
 * body and steers the wheel, and wheely pitches wheelyt, so turning 0.5 with a maxBikeAngles.z of
 * 20 gives a −10° lean.
 */
using UnityEngine;

public class TPSModel : MonoBehaviour
{
	public Transform wheel;
	public Transform wheelyt;
	public Transform body;
	public float maxWheelTurn = 10.0f;
	public Vector3 maxBikeAngles = Vector3.zero;

	public void SetTurning(float turning, float wheely)
	{
		Vector3 am = body.localEulerAngles;
		am.y = maxBikeAngles.y * turning;
		am.z = maxBikeAngles.z * -turning;
		body.localEulerAngles = am;
		
		Vector3 am2 = wheelyt.localEulerAngles;
		am2.x = maxBikeAngles.x * wheely;
		wheelyt.localEulerAngles = am2;

		Vector3 am3 = wheel.localEulerAngles;
		am3.y = maxWheelTurn * turning;
		wheel.localEulerAngles = am3;
	}
}
