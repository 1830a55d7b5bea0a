//stand-in for the iTween tweening library: ValueTo as a linear tween of a float, run by the engine's frame loop
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class iTween : MonoBehaviour
{
	private static List<iTween> _tweens = new List<iTween>();

	private Hashtable _args;
	private float _elapsed;

	public static Hashtable Hash(params object[] args)
	{
		Hashtable table = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2) table[args[i]] = args[i + 1];
		return table;
	}

	//onupdate gets the value each frame (a method name sent to the target, or an Action<object>), oncomplete is sent at the end
	public static void ValueTo(GameObject target, Hashtable args)
	{
		iTween tween = target.AddComponent<iTween>();
		tween._args = args;
		_tweens.Add(tween);
	}

	public static void Stop(GameObject target)
	{
		foreach (iTween tween in _tweens.ToArray())
			if (tween.gameObject == target) tween.Finish();
	}

	public static void StopByName(string name)
	{
		foreach (iTween tween in _tweens.ToArray())
			if ((tween._args["name"] as string) == name) tween.Finish();
	}

	private float Number(string key, float defaultValue)
	{
		return _args.ContainsKey(key) ? Convert.ToSingle(_args[key]) : defaultValue;
	}

	private void Finish()
	{
		_tweens.Remove(this);
		enabled = false;
		Destroy(this);
	}

	private void Update()
	{
		_elapsed += Time.deltaTime;
		float delay = Number("delay", 0), time = Number("time", 1);
		if (_elapsed < delay) return;

		float progress = time > 0 ? Math.Min((_elapsed - delay) / time, 1) : 1;
		float from = Number("from", 0);
		float value = from + (Number("to", 0) - from) * progress;
		object onUpdate = _args["onupdate"];
		if (onUpdate is Action<object>) ((Action<object>)onUpdate)(value);
		else if (onUpdate is string) gameObject.SendMessage((string)onUpdate, value);
		if (progress < 1) return;

		Finish();
		string onComplete = _args["oncomplete"] as string;
		if (!string.IsNullOrEmpty(onComplete)) gameObject.SendMessage(onComplete, _args["oncompleteparams"]);
	}
}
