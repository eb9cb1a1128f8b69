/*
 * A road piece's length along z, used to place the next piece.
 */
using UnityEngine;

public class Road : MonoBehaviour
{
    public float length = 100f;
}
