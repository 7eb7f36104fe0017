using UnityEngine;

public static class VectorHelper
{
	/// <summary>
	/// The twist of a swing-twist split: the part of the rotation about the axis.
	/// </summary>
	public static Quaternion AlignedComponent(Quaternion rotation, Vector3 axis)
	{
		Vector3 p = Vector3.Project(new Vector3(rotation.x, rotation.y, rotation.z), axis);
		float m = Mathf.Sqrt(Vector3.Dot(p, p) + rotation.w * rotation.w);
		// A half turn about an axis at right angles to this one has no twist.
		if (m < 1e-6f)
			return Quaternion.identity;
		return new Quaternion(p.x / m, p.y / m, p.z / m, rotation.w / m);
	}
}
