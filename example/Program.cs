//the start: plays the app's scenes in the engine stand-in, with the user's input typed on standard input, one command a line
using System;
using System.Collections;
using System.Globalization;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
	public static void Main()
	{
		// Scenes must be registered before any load, because a queued load looks the name up only
		// when it is built and logs an error for a name it doesn't know.
		Scenes.Register();

		//the info popup and the video player's view are scene UI without scripts: their part is a log line
		EventManager.Instance.AddListener<ShowInfoPopupEvent>(evt => Debug.Log("Info popup : " + evt.Info.title + " : " + (evt.Video != null ? evt.Video.title : "no video")));
		EventManager.Instance.AddListener<VideoCompleteEvent>(evt => Debug.Log("Video complete"));

		// LoadScene only queues the load, and the Frame call below builds the menu and starts its
		// behaviours, so the first typed command can already find menu objects.
		Engine.LoadScene("Menu", LoadSceneMode.Single);
		Engine.Frame();

		string line;
		while (Engine.Running && (line = Console.ReadLine()) != null) Run(line.Trim());
		// When input ends without a quit command the app is still quit here, so OnApplicationQuit
		// runs once either way.
		if (Engine.Running) Application.Quit();
	}

	private static void Run(string line)
	{
		string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		// Blank lines and lines starting with # are skipped without an echo, so a command script
		// can hold comments.
		if (words.Length == 0 || words[0].StartsWith("#")) return;
		Console.WriteLine("> " + line);
		// click, toggle and show name an object as their second word; when several objects share
		// that name, Find returns an active one over an inactive one.
		bool named = words[0] == "click" || words[0] == "toggle" || words[0] == "show";
		GameObject target = named ? Engine.Find(words[1]) : null;
		if (named && target == null)
		{
			Console.WriteLine("no object " + words[1]);
			return;
		}
		switch (words[0])
		{
			// wait reads seconds with a dot decimal in any locale and runs that many frames of
			// simulated time: wait 0.5 at the default 60 frames a second runs 30 frames.
			case "wait": Engine.Play(float.Parse(words[1], CultureInfo.InvariantCulture)); break;
			case "click": Click(target, words[2]); break;
			case "toggle": Toggle toggle = target.GetComponent<Toggle>(); toggle.isOn = !toggle.isOn; break;
			case "key": Engine.Press(Enum.Parse<KeyCode>(words[1])); break;
			case "pause": Engine.SendToAll("OnApplicationPause", true); break;
			case "resume": Engine.SendToAll("OnApplicationPause", false); break;
			case "show": Show(target); break;
			case "quit": Application.Quit(); break;
			default: Console.WriteLine("unknown command " + words[0]); break;
		}
	}

	//what a button wired to that method does
	private static void Click(GameObject target, string method)
	{
		// The first component that has a public method of that name with no parameters gets the
		// call, and the search stops there; an exception thrown inside it is logged and the run
		// goes on.
		foreach (MonoBehaviour behaviour in target.GetComponents<MonoBehaviour>())
		{
			MethodInfo info = behaviour.GetType().GetMethod(method, Type.EmptyTypes);
			if (info == null) continue;
			try { info.Invoke(behaviour, null); }
			catch (TargetInvocationException e) { Debug.LogError(e.InnerException); }
			return;
		}
		Console.WriteLine("no method " + method + " on " + target.name);
	}

	//prints the public fields of its components
	private static void Show(GameObject target)
	{
		Console.WriteLine(target.name + (target.activeSelf ? " (active)" : " (inactive)"));
		foreach (Component c in target.GetComponents<Component>())
		{
			if (c is Transform) continue;
			Console.Write("  " + c.GetType().Name + ":");
			// Walks from the component's own class up to, but not including, Component, so members
			// inherited from Behaviour or MonoBehaviour, such as enabled, are printed too.
			for (Type t = c.GetType(); t != typeof(Component); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
					Console.Write(" " + f.Name + "=" + Format(f.GetValue(c)));
				// Only value-typed properties without index parameters are read, so getters that
				// return objects or collections are never called.
				foreach (PropertyInfo p in t.GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
					if (p.GetIndexParameters().Length == 0 && p.PropertyType.IsValueType) Console.Write(" " + p.Name + "=" + Format(p.GetValue(c)));
			}
			Console.WriteLine();
		}
	}

	private static string Format(object value)
	{
		// Unity objects are checked first because the Object's bool conversion decides between its
		// name and null, so an object that converts to false prints null even though the reference
		// is set.
		if (value is UnityEngine.Object) return (UnityEngine.Object)value ? ((UnityEngine.Object)value).name : "null";
		if (value == null) return "null";
		// Floats keep up to three decimals with a dot: 0.5 prints 0.5, and 1/3 prints 0.333.
		if (value is float) return ((float)value).ToString("0.###", CultureInfo.InvariantCulture);
		if (value is string) return "\"" + value + "\"";
		// Dictionaries must come before the IEnumerable case, which would also match them; their
		// keys and values print with plain ToString, for example {a:1,b:2}.
		if (value is IDictionary)
		{
			string text = "";
			foreach (DictionaryEntry e in (IDictionary)value) text += (text.Length > 0 ? "," : "") + e.Key + ":" + e.Value;
			return "{" + text + "}";
		}
		// Strings were handled above because a string is also IEnumerable and would otherwise
		// print as a list of characters.
		if (value is IEnumerable)
		{
			string text = "";
			foreach (object item in (IEnumerable)value) text += (text.Length > 0 ? "," : "") + Format(item);
			return "[" + text + "]";
		}
		if (value is SceneList) return ((SceneList)value).SceneName;
		return value.ToString();
	}
}
