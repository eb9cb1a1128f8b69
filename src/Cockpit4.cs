/*
 * Another cockpit variant that ignores RPM, speed and gear updates.
 */
using UnityEngine;

public class CockPit4 : ICockPit
{
    public override void UpdateCock(float RPM, float speed, int gear)
    {

    }
}
