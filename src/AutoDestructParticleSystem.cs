/*
 * Waits for the attached particle system's configured duration, then destroys the whole game
 * object.
 */
using UnityEngine;
using System.Collections;

public class AutoDestructParticleSystem : MonoBehaviour
{
    public IEnumerator Start()
    {
        yield return new WaitForSeconds(GetComponent<ParticleSystem>().duration);
        Destroy(gameObject);
    }
}
