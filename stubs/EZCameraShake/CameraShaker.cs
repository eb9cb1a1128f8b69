// Stand-in for the EZ Camera Shake asset's CameraShaker (with the game's named shakes).
// Nothing is drawn here, so a shake moves nothing.
using UnityEngine;

namespace EZCameraShake
{
	public class CameraShaker : MonoBehaviour
	{
		public enum eShakeType
		{
			SmallHit,
			BigHit,
			Wheelie
		}

		public static CameraShaker Instance;

		void Awake()
		{
			Instance = this;
		}

		public void PlayShake(eShakeType type)
		{
		}
	}
}
