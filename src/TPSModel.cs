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
		Vector3 bodyAngles = body.localEulerAngles;
		bodyAngles.y = maxBikeAngles.y * turning;
		bodyAngles.z = maxBikeAngles.z * -turning;
		body.localEulerAngles = bodyAngles;
		
		Vector3 wheelieAngles = wheelyt.localEulerAngles;
		wheelieAngles.x = maxBikeAngles.x * wheely;
		wheelyt.localEulerAngles = wheelieAngles;

		Vector3 wheelAngles = wheel.localEulerAngles;
		wheelAngles.y = maxWheelTurn * turning;
		wheel.localEulerAngles = wheelAngles;
	}
}
