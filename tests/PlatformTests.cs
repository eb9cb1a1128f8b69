/*
 * Checks PlatformData.IsBigScreen for three screen sizes and dpi values set on Screen.
 */
using UnityEngine;
using Xunit;

public class PlatformTests
{
	[Theory]
	[InlineData(1080, 1920, 400f, false)] // about 5.5 inches
	[InlineData(1536, 2048, 200f, true)]  // a 12.8 inch tablet
	[InlineData(1080, 1920, 0f, false)]   // dpi unknown
	public void BigScreenFollowsTheDiagonalInInches(int width, int height, float dpi, bool big)
	{
		int w = Screen.width, h = Screen.height; float d = Screen.dpi;
		// The finally block restores the saved size and dpi even when the assertion fails, so
		// later tests see the engine's own values.
		Screen.width = width; Screen.height = height; Screen.dpi = dpi;
		try { Assert.Equal(big, PlatformData.IsBigScreen); }
		finally { Screen.width = w; Screen.height = h; Screen.dpi = d; }
	}
}
