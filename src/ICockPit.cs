/*
 * Base component whose virtual wheel and cockpit hooks do nothing unless overridden.
 */
using UnityEngine;

public class ICockPit : MonoBehaviour
{
    public float maxWheelTurn = 30.0f;

    public virtual void SetWheel(float rot) { }
    public virtual void UpdateCock(float RPM, float speed, int gear) { }
}
