/*
 * Shows speed, gear and an RPM bar as text, rewriting each text only when its value has changed
 * since the last call.
 */
using UnityEngine;

public class CockPit2 : ICockPit
{
    public Transform wheel;
    public TextMesh mph_txt;
    public TextMesh gear_txt;
    public TextMesh RPM_txt;
    public int gearRow = 20;

    int speed;
    int gear;
    int rpm;
    int lastSpeed;
    int lastGear;
    int lastRpm;

    public override void UpdateCock(float RPM,float speed, int gear)
    {
        this.speed = (int)speed;
        this.gear = gear;
        // RPM becomes a bar of 0 to gearRow - 1 segments; the loop builds that many ones, so 3
        // shows 111.
        this.rpm = Mathf.Min(gearRow-1, (int)(gearRow * RPM));

        // The check uses the truncated raw speed, while the text shows the converted value.
        if(this.speed != lastSpeed)
        mph_txt.text = Util.GetConvertedSpeed(this.speed) + (string.Empty);
        if (this.gear != lastGear)
            gear_txt.text = this.gear.ToString();
        if(rpm != lastRpm)
        {
            long show = 0;
            for(int i=0; i< rpm; i++)
            {
                show *= 10;
                show += 1;
            }
            RPM_txt.text = show.ToString();
        }

        lastGear = this.gear;
        lastRpm = this.rpm;
        lastSpeed = this.speed;
    }
    public override void SetWheel(float rot)
    {
        if (wheel != null)
            wheel.transform.localEulerAngles = new Vector3(0, rot * maxWheelTurn, 0);
    }
}
