/*
 * Turns the speed and RPM needles and the steering wheel of one cockpit from the per-frame values,
 * smoothing RPM over time.
 */
using UnityEngine;

public class CockPit1 : ICockPit
{
    public Transform wheel;
    public Transform kmhPin;
    public Transform rpmPin;
    public float maxKmhTurn = 280;
    public float startKmhAngle = 320;
    public float maxKmh = 120;
    public float maxRpmTurn = 280;
    public float startRpmAngle = 320;

    float MaxSpeed = 1;
    float lastRpm = 0;
    public override void UpdateCock(float RPM,float speed, int gear)
    {
        // Displayed RPM closes 10 times the gap per second and is clamped to 0–1. With the
        // defaults, a converted speed of 60 puts the needle at 320 - 140 = 180 degrees.
        lastRpm += (RPM - lastRpm) * Time.deltaTime * 10;
        if (kmhPin != null)
            kmhPin.transform.localEulerAngles = new Vector3(0, 0, startKmhAngle - (maxKmhTurn * (Util.GetConvertedSpeed(speed) / maxKmh)));
        if (rpmPin != null)
            rpmPin.transform.localEulerAngles = new Vector3(0, 0, startRpmAngle - (Mathf.Clamp01(lastRpm) * maxRpmTurn));
    }
    public override void SetWheel(float rot)
    {
        if (wheel != null)
            wheel.transform.localEulerAngles = new Vector3(0, rot * maxWheelTurn, 0);
    }
}
