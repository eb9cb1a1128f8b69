/*
 * Phases of a camera shake, from fading in through sustained to inactive.
 */
namespace EZCameraShake
{
	public enum CameraShakeState
	{
		FadingIn,
		FadingOut,
		Sustained,
		Inactive
	}
}
