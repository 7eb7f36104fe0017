using UnityEngine;

public static class GUILayout2
{
	// Draws a toggle; true only when the click changes it.
	public static bool DeltaToggle(bool value, GUIContent content, GUIStyle style)
	{
		return GUILayout.Toggle(value, content, style) != value;
	}
}
