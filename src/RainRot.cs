/*
 * Keeps a rain rig centred on the camera and tilted by bike speed, and fires a lightning flash
 * every 10 to 20 seconds. Each flash puts the bolt mesh at a random spot, flickers the shared
 * material's alpha and the directional light's intensity, then plays a random thunder clip one
 * second later.
 */
using UnityEngine;
using System.Collections;

public class RainRot : MonoBehaviour
{
    public MeshRenderer lightning;

    public Light dirLight;

    private Material mat;

    private Vector3 rot = Vector3.zero;

    private float lightningTime = -1;

    private float timer;

    private float intensity = 0.2f;

    void Awake()
    {
        mat = lightning.sharedMaterial;
    }

    void Start()
    {
        // Base intensity that the light returns to between flashes.
        intensity = dirLight.intensity;
    }

    void LateUpdate()
    {
        if (lightningTime == -1)
        {
            lightningTime = Random.Range(10.0f, 20.0f);
        }

        if (BikeController.Instance != null)
        {
            // Tilt grows linearly with speed, e.g. a speed of 80 gives 80 / 160 * 30 = 15 degrees
            // on x.
            rot.x =  BikeController.Instance.currentSpeed / 160 * 30;
        }

        // Stays 20 units ahead of the camera on z, with x held at 0, so the rain always covers the
        // view.
        transform.position = new Vector3(0, transform.position.y, Camera.main.transform.position.z + 20);
        transform.eulerAngles = rot;

        lightningTime -= Time.deltaTime;
        if (lightningTime <= 0)
        {
            lightning.transform.localPosition = new Vector3(Random.Range(-43.0f, 43.0f), 42.0f, Random.Range(120.0f, 190.0f));
            lightning.transform.localEulerAngles = new Vector3(0, 0, Random.Range(-30.0f, 30.0f));            

            lightningTime = Random.Range(10.0f, 20.0f);

            StartCoroutine(WaitForLightningAFX());

            // Starts the flash: the timer counts down from 10 at 30 per second, so it lasts about
            // a third of a second.
            timer = 10.0f;
        }

        timer = Mathf.Clamp(timer, 0.0f, 10.0f);

        Color c = mat.color;
        // Sine of a falling timer swings between -1 and 1, which gives the flicker; once the timer
        // reaches 0 the alpha stays 0.
        c.a = Mathf.Sin(timer);
        
        timer -= Time.deltaTime * 30.0f;

        mat.color = c;
        // Lerp clamps its factor, so negative alpha leaves the base intensity and an alpha of 1
        // gives 10.
        dirLight.intensity = Mathf.Lerp(intensity, 10.0f, c.a);
        
    }

    IEnumerator WaitForLightningAFX()
    {
	    yield return new WaitForSeconds(1.0f);
        // The integer overload returns 0 to 99, so each clip gets about a third of the range.
        float r = Random.Range(0, 100);
	    if ( r < 33.0f )
	    {
		    SoundManager.Instance.Play2D( SoundManager.eSoundClip2D.AMB_Thunder_01, 1);
	    }
        else if ( r < 66.0f )
	    {
		    SoundManager.Instance.Play2D(SoundManager.eSoundClip2D.AMB_Thunder_02, 1);
	    }
	    else
	    {
		    SoundManager.Instance.Play2D(SoundManager.eSoundClip2D.AMB_Thunder_03, 1);
	    }
    }
}
