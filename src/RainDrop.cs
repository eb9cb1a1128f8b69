using UnityEngine;

// The rain-on-the-lens effect on the race camera.
public class RainDrop : MonoBehaviour
{
	public static bool CanUse
	{
		get { return SystemInfo.supportsRenderTextures; }
	}
}
