/*
 * Every frame copies the public field a into the alpha of the renderer's named material color, so
 * animating a fades the mesh.
 */
using UnityEngine;

public class FadeAnimationFix : MonoBehaviour
{
    public string propertyName = "_Color";
    public float a;
    void Update()
    {
        Color c = GetComponent<MeshRenderer>().material.GetColor(propertyName);
        c.a = a;
        GetComponent<MeshRenderer>().material.SetColor(propertyName, c);
    }
}
