/*
 * Enables one of the first two podium objects and disables the other, based on a flag, through a
 * static instance set in Awake.
 */
using UnityEngine;

public class Podiums : MonoBehaviour
{
    public GameObject[] podiums;

    public static Podiums Instance;

    public void Awake()
    {
        Instance = this;
    }

    public void SetHigh(bool high)
    {
        podiums[0].SetActive(high);
        podiums[1].SetActive(!high);
    }
}
