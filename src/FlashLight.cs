/*
 * Blinks a lens flare or the renderer on and off, with separate on and off durations, after a
 * start delay plus a small random offset. At start the object is deactivated if it is flagged for
 * daytime and the current level data says no flash light is needed.
 */
using UnityEngine;

public class FlashLight : MonoBehaviour
{
    public float startDelay = 0f;
    public float onTime = 1;
    public float offTime = 1;
    private bool isON;
    public bool isFlare = true;
    public bool NeedDisableAtDayTime = false;
    private float elapsed;
    public LensFlare flare;
    void Start()
    {
        // elapsed starts negative, so the first switch-on waits for startDelay plus offTime, and
        // the random extra of up to 0.25 s keeps several lights out of step. Example: startDelay
        // 0.5, a random extra of 0.1 and offTime 1 give the first flash after 1.6 s.
        elapsed = -startDelay;
        elapsed -= UnityEngine.Random.Range(0, 0.25f);
        if (NeedDisableAtDayTime && !RoadGenerator.Instance.levelData.NeedFlashLight)
            gameObject.SetActive(false);
    }
    void Update()
    {
        elapsed += Time.deltaTime;
        // Subtracting the phase length instead of resetting to zero keeps any overshoot, so the
        // blink period does not drift with frame time. Both checks run in the same frame, so one
        // long frame can switch the light off and straight back on.
        if (isON && elapsed > onTime)
        {
            elapsed -= onTime;
            isON = false;
            if (isFlare)
            {
                flare.enabled = false;
            }
            else
                GetComponent<Renderer>().enabled = false;
        }
        if (!isON && elapsed > offTime)
        {
            elapsed -= offTime;
            isON = true;
            if (isFlare)
                flare.enabled = true;
            else
                GetComponent<Renderer>().enabled = true;
        }
    }
}
