/*
 * Holds a sound switch and wraps QualitySettings; the setter passes values through unclamped.
 */
using UnityEngine;

public static class Options
{
	public static bool enableSound = true;

	// 0 to 2: LOW, MEDIUM, HIGH.
	public static int graphicsQualityLevel
	{
		get { return Mathf.Clamp(QualitySettings.GetQualityLevel(), 0, 2); }
		set { QualitySettings.SetQualityLevel(value); }
	}
}
