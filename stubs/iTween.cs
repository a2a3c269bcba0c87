// Stand-in for iTween, the tweening add-on, which cannot be had here. MoveTo, MoveFrom, MoveBy and ScaleFrom
// move or scale a transform over the frames, straight (ease and loop types are taken and not used), after the
// given delay and over the given time (1 s if none); keys x, y, z. A new tween of a kind replaces the object's
// running one. Like iTween, each tween is a component of the object it moves.
using System.Collections;
using System.Linq;
using UnityEngine;

public class iTween : MonoBehaviour
{
	enum Mode { To, From, By }

	bool scale;
	Mode mode;
	Hashtable args;
	float delay, time, elapsed;
	bool begun;
	Vector3 from, to;

	public static Hashtable Hash(params object[] args)
	{
		Hashtable hash = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2)
			hash[args[i]] = args[i + 1];
		return hash;
	}

	public static void MoveTo(GameObject target, Hashtable args) { Add(target, args, false, Mode.To); }
	public static void MoveFrom(GameObject target, Hashtable args) { Add(target, args, false, Mode.From); }
	public static void MoveBy(GameObject target, Hashtable args) { Add(target, args, false, Mode.By); }
	public static void ScaleFrom(GameObject target, Hashtable args) { Add(target, args, true, Mode.From); }

	public static void Stop(GameObject target)
	{
		foreach (iTween t in target.components.OfType<iTween>().ToList())
			Destroy(t);
	}

	static void Add(GameObject target, Hashtable args, bool scale, Mode mode)
	{
		foreach (iTween old in target.components.OfType<iTween>().Where(t => t.scale == scale).ToList())
			Destroy(old);
		iTween tween = target.AddComponent<iTween>();
		tween.scale = scale;
		tween.mode = mode;
		tween.args = args;
		tween.time = args.ContainsKey("time") ? System.Convert.ToSingle(args["time"]) : 1f;
		tween.delay = args.ContainsKey("delay") ? System.Convert.ToSingle(args["delay"]) : 0f;
		if (mode == Mode.From)
		{
			tween.to = tween.Value;
			tween.Value = tween.Apply(tween.Value);
		}
	}

	Vector3 Value
	{
		get { return scale ? transform.localScale : transform.position; }
		set { if (scale) transform.localScale = value; else transform.position = value; }
	}

	// The given keys put on v: added for MoveBy, in place of v's for the others
	Vector3 Apply(Vector3 v)
	{
		float[] c = { v.x, v.y, v.z };
		string[] keys = { "x", "y", "z" };
		for (int i = 0; i < 3; i++)
			if (args.ContainsKey(keys[i]))
				c[i] = (mode == Mode.By ? c[i] : 0) + System.Convert.ToSingle(args[keys[i]]);
		return new Vector3(c[0], c[1], c[2]);
	}

	void Update()
	{
		if (delay > 0)
		{
			delay -= Time.deltaTime;
			return;
		}
		if (!begun)
		{
			begun = true;
			from = Value;
			if (mode != Mode.From)
				to = Apply(from);
		}
		elapsed += Time.deltaTime;
		float done = time > 0 ? System.Math.Min(1f, elapsed / time) : 1f;
		Value = from + (to - from) * done;
		if (done >= 1f)
			Destroy(this);
	}
}
