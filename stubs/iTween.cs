// Stand-in for the iTween animation library: the few tweens the game uses, run over frames by a component on the target that sends "onComplete" to it at the end.
using System;
using System.Collections;
using System.Linq;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType { linear, easeInSine }

	Action<float> step;
	float time, elapsed;
	EaseType ease;
	string onComplete;

	// Keys match in any case ("easetype", "easeType").
	public static Hashtable Hash(params object[] args)
	{
		Hashtable hash = new Hashtable();
		for (int i = 0; i < args.Length; i += 2)
			hash[args[i].ToString().ToLower()] = args[i + 1];
		return hash;
	}

	public static void ScaleTo(GameObject target, Hashtable args)
	{
		Vector3 from = target.transform.localScale, to = (Vector3)args["scale"];
		Add(target, args, t => target.transform.localScale = Vector3.Lerp(from, to, t));
	}

	public static void ShakeScale(GameObject target, Hashtable args)
	{
		Vector3 from = target.transform.localScale, amount = (Vector3)args["amount"];
		Add(target, args, t => target.transform.localScale = from + Vector3.Scale(amount, UnityEngine.Random.insideUnitSphere) * (1 - t));
	}

	public static void PunchScale(GameObject target, Hashtable args)
	{
		Vector3 from = target.transform.localScale, amount = (Vector3)args["amount"];
		Add(target, args, t => target.transform.localScale = from + amount * Mathf.Sin(t * Mathf.PI * 2) * (1 - t));
	}

	public static void FadeTo(GameObject target, Hashtable args)
	{
		float alpha = Convert.ToSingle(args["alpha"]);
		Material[] materials = target.GetComponentsInChildren<Renderer>().Select(r => r.material).ToArray();
		float[] from = materials.Select(m => m.color.a).ToArray();
		Add(target, args, t => {
			for (int i = 0; i < materials.Length; i++)
			{
				Color c = materials[i].color;
				c.a = Mathf.Lerp(from[i], alpha, t);
				materials[i].color = c;
			}
		});
	}

	static void Add(GameObject target, Hashtable args, Action<float> step)
	{
		iTween tween = target.AddComponent<iTween>();
		tween.step = step;
		tween.time = args.ContainsKey("time") ? Convert.ToSingle(args["time"]) : 1f;
		// Without an easetype this stub eases linearly, while iTween's default is easeOutExpo, and
		// only linear and easeInSine exist here.
		tween.ease = args.ContainsKey("easetype") ? (EaseType)args["easetype"] : EaseType.linear;
		tween.onComplete = args["oncomplete"] as string;
	}

	void Update()
	{
		elapsed += Time.deltaTime;
		float t = Mathf.Clamp01(elapsed / time);
		step(ease == EaseType.easeInSine ? 1 - Mathf.Cos(t * Mathf.PI / 2) : t);
		if (t < 1)
			return;
		Destroy(this);
		if (onComplete != null)
			gameObject.SendMessage(onComplete, SendMessageOptions.DontRequireReceiver);
	}
}
