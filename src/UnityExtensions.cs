using System.Linq;
using UnityEngine;

public static class UnityExtensions
{
	// The descendant of that name at any depth, inactive ones too; else null.
	public static Transform FindInChildren(this Transform parent, string name)
	{
		foreach (Transform child in parent)
		{
			if (child.name == name)
				return child;
			Transform found = child.FindInChildren(name);
			if (found)
				return found;
		}
		return null;
	}

	// Inactive objects included: a tool may be switched off.
	public static T FindComponentInDescendents<T>(this Transform parent) where T : Component
	{
		return parent.GetComponentsInChildren<T>(true).FirstOrDefault();
	}
}
