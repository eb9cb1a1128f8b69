/*
 * Spins the object continuously at per-axis speeds in degrees per second, after starting it at a
 * random orientation scaled by those same speeds.
 */
using UnityEngine;

public class AutoRotate : MonoBehaviour
{
    private Transform tr;
    /// <summary>
    /// Only speedZ has an initializer; speedX and speedY default to 0.
    /// </summary>
    public float speedX, speedY, speedZ = 5;
    private void Awake()
    {
        tr = transform;
        tr.Rotate(speedX * UnityEngine.Random.Range(0f, 360f), speedY * UnityEngine.Random.Range(0f, 360f), speedZ * UnityEngine.Random.Range(0f, 360f));
    }
    private void Update()
    {
        tr.Rotate(speedX * Time.deltaTime, speedY * Time.deltaTime, speedZ * Time.deltaTime);
    }
}
