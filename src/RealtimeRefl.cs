/*
 * Once at start, turns on the real-time reflection object when render textures are supported, and
 * otherwise turns on its fallback.
 */
using UnityEngine;

public class RealtimeRefl : MonoBehaviour {

    public GameObject realTime;
    public GameObject norealTime;
	// Use this for initialization
	void Start ()
    {
        if (SystemInfo.supportsRenderTextures)
        {
            realTime.SetActive(true);
            norealTime.SetActive(false);
        }

        else
        {
            realTime.SetActive(false);
            norealTime.SetActive(true);
        }
    }	
}
