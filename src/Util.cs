using System;
using System.Globalization;
using UnityEngine;

public static class Util
{
	// 1234567 -> "1,234,567"
	public static string FormatCash(int cash)
	{
		return cash.ToString("#,0", CultureInfo.InvariantCulture);
	}

	// 2.5 -> "2.5", 3 -> "3", 1.2345 -> "1.23"
	public static string FormatFloat(float f)
	{
		return f.ToString("0.##", CultureInfo.InvariantCulture);
	}

	// 125 -> "2:05"
	public static string GetFormattedTime(double seconds)
	{
		int s = Math.Max(0, (int)seconds);
		return (s / 60) + ":" + (s % 60).ToString("00");
	}

	// 125 -> "02:05"
	public static string GetFormattedTime2(float seconds)
	{
		int s = Math.Max(0, (int)seconds);
		return (s / 60).ToString("00") + ":" + (s % 60).ToString("00");
	}

	// 65.25 -> "1:05.250"
	public static string GetFormattedTimeMillisec(float seconds)
	{
		int ms = Math.Max(0, Mathf.RoundToInt(seconds * 1000.0f));
		return (ms / 60000) + ":" + (ms / 1000 % 60).ToString("00") + "." + (ms % 1000).ToString("000");
	}

	// The bikes' speeds are kept in km/h.
	public static int GetConvertedSpeed(float speed)
	{
		return Mathf.RoundToInt(speed);
	}

	// Eases out: fast at the start, slow at the end.
	public static float Sinerp(float start, float end, float value)
	{
		return Mathf.Lerp(start, end, Mathf.Sin(value * Mathf.PI * 0.5f));
	}

	// The cubic Hermite curve from p0 (tangent m0) to p1 (tangent m1), t in 0..1.
	public static Vector3 Hermite(Vector3 p0, Vector3 m0, Vector3 p1, Vector3 m1, float t)
	{
		float t2 = t * t;
		float t3 = t2 * t;
		return p0 * (2 * t3 - 3 * t2 + 1) + m0 * (t3 - 2 * t2 + t) + p1 * (-2 * t3 + 3 * t2) + m1 * (t3 - t2);
	}

	// The signed shortest turn from angle a to angle b, in -180..180 degrees.
	public static float AngleDiff(float a, float b)
	{
		float d = (b - a) % 360.0f;
		if (d > 180.0f) d -= 360.0f;
		else if (d < -180.0f) d += 360.0f;
		return d;
	}

	// Sets the text in the current language's font and material (unless changeFont is false, for
	// texts that keep their own font) and refreshes the GUI_TextMesh outline and shadow copies.
	public static void SetText(this TextMesh textMesh, string text, bool changeFont = true)
	{
		if (changeFont)
		{
			textMesh.font = Localization.GetFont();
			textMesh.GetComponent<MeshRenderer>().sharedMaterial = Localization.GetMaterial();
		}
		textMesh.text = text;

		GUI_TextMesh guiTextMesh = textMesh.GetComponent<GUI_TextMesh>();
		if (guiTextMesh != null)
		{
			guiTextMesh.UpdateOutlines();
			guiTextMesh.UpdateShadow();
		}
	}
}
