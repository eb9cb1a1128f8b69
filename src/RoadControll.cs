/*
 * Pushes a curve vector to every shader as the global _QOffset. Setting Direction stores the value
 * and sends it at once. ResetDirection sends zero but leaves the stored value as it was.
 */
using UnityEngine;

public class RoadControll : MonoBehaviour
{
    public static RoadControll Instance;

    private Vector4 dir;

    public Vector4 Direction
    {
        get { return dir; }
        set
        {
            dir = value;
            SetDirection(dir);
        }
    }

    private int propId;

    void Awake()
    {
        Instance = this;

        propId = Shader.PropertyToID("_QOffset");
        Direction = new Vector4(0f, 0f, 0f, 0f);

    }

    public void ResetDirection()
    {
        SetDirection(new Vector4(0f, 0f, 0f, 0f));
    }

    private void SetDirection(Vector4 dir)
    {
        Shader.SetGlobalVector(propId, dir);
    }
}
