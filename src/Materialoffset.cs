/*
 * Scrolls one texture of a material every frame, adding speedX and speedY times the frame time to
 * its offset; defaults to the _BumpMap slot.
 */
using UnityEngine;

public class MaterialOffset : MonoBehaviour
{
    public Material mat;
    public float speedX = 1;
    public float speedY = 1;
    public string texturePropertyName = "_BumpMap";

    void Update()
    {
        Vector2 offset = mat.GetTextureOffset(texturePropertyName);
        offset.x += Time.deltaTime * speedX;
        offset.y += Time.deltaTime * speedY;

        mat.SetTextureOffset(texturePropertyName, offset);
    }
}
