/*
 * When sound is on at start, plays a random siren. Each frame it then starts another random one
 * once the current one has stopped.
 */
using UnityEngine;

public class Siren : MonoBehaviour
{
    public AudioSource[] sirens;

    private AudioSource lastSiren;

	// Use this for initialization
	void Start ()
    {
        if (User.SoundEnabled)
        {
            lastSiren = sirens[Random.Range(0, sirens.Length)];
            lastSiren.Play();
        }

	}
	
	// Update is called once per frame
	void Update ()
    {
        // If sound was off at start, lastSiren stays null, so no siren ever plays later.
        if((lastSiren != null && !lastSiren.isPlaying) && User.SoundEnabled)
        {
            lastSiren = sirens[Random.Range(0, sirens.Length)];
            lastSiren.Play();
        }
	}
}
