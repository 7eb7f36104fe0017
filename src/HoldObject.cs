using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The gripper: takes a Grabbable object that touches it while its joint moves, carries it, and
/// lets everything go when the joint stops.
/// </summary>
public class HoldObject : MonoBehaviour
{
	public List<GameObject> Held = new List<GameObject>();

	// Where each held object sits, in the gripper's space.
	Dictionary<GameObject, Vector3> offsets = new Dictionary<GameObject, Vector3>();
	AnimationJoint joint;

	void Awake()
	{
		joint = GetComponent<AnimationJoint>();
	}

	void OnTriggerStay(Collider c)
	{
		if (c.tag == "Grabbable" && joint.IsMoving && !Held.Contains(c.gameObject))
		{
			Held.Add(c.gameObject);
			offsets[c.gameObject] = transform.InverseTransformPoint(c.transform.position);
			c.rigidbody.isKinematic = true;
			c.gameObject.SendMessage("OnGrabbed", SendMessageOptions.DontRequireReceiver);
		}
	}

	void Update()
	{
		Held.RemoveAll(o => !o);
		if (!joint.IsMoving)
			LetGo();
		foreach (GameObject o in Held)
			o.transform.position = transform.TransformPoint(offsets[o]);
	}

	// A tool switched off lets go too.
	void OnDisable()
	{
		LetGo();
	}

	void LetGo()
	{
		foreach (GameObject o in Held)
		{
			if (!o)
				continue;
			o.rigidbody.isKinematic = false;
			o.rigidbody.velocity = Vector3.zero;
		}
		Held.Clear();
		offsets.Clear();
	}
}
