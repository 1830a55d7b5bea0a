//stand-in for the Unity engine's device, time, input, preferences, network and log values: plain settable values with defaults
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;

namespace UnityEngine
{
	public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, WebGLPlayer = 17 }
	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
	public enum ThreadPriority { Low, BelowNormal, Normal, High = 4 }
	public enum DeviceType { Unknown, Handheld, Console, Desktop }
	/// <summary>
	/// Only None and Escape are defined in this stub, while Unity's KeyCode has a member for every
	/// key.
	/// </summary>
	public enum KeyCode { None = 0, Escape = 27 }

	public class YieldInstruction
	{
	}

	public class WaitForSeconds : YieldInstruction
	{
		internal float seconds;

		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class WaitForEndOfFrame : YieldInstruction
	{
	}

	public class AsyncOperation : YieldInstruction
	{
		public bool isDone;
		public float progress;
		public bool allowSceneActivation = true;
		public int priority;
	}

	public static class Application
	{
		public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
		public static bool isEditor = false;
		public static bool isPlaying = true;
		public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		public static int targetFrameRate = -1;
		public static ThreadPriority backgroundLoadingPriority = ThreadPriority.Normal;

		public static string streamingAssetsPath { get { return Path.Combine(AppContext.BaseDirectory, "StreamingAssets"); } }

		public static void Quit() { Engine.Quit(); }

		public static void OpenURL(string url) { Console.WriteLine("OpenURL: " + url); }

		public static void LoadLevel(string name) { Engine.LoadScene(name, SceneManagement.LoadSceneMode.Single); }

		public static AsyncOperation LoadLevelAdditiveAsync(string name) { return Engine.LoadScene(name, SceneManagement.LoadSceneMode.Additive); }
	}

	public static class SystemInfo
	{
		public static int graphicsShaderLevel = 50;
		public static int graphicsPixelFillrate = -1;
		public static int graphicsMemorySize = 1024;
		public static int processorCount = 4;
		public static bool supportsGyroscope = false;
		public static string operatingSystem = Environment.OSVersion.ToString();
		public static DeviceType deviceType = DeviceType.Desktop;
		public static string deviceModel = "Stand-in device";
	}

	public static class Screen
	{
		public static int width = 1920;
		public static int height = 1080;
	}

	public static class Time
	{
		public static float deltaTime;
		public static float time;
	}

	public static class QualitySettings
	{
		public static int level;

		public static void SetQualityLevel(int index) { level = index; }
	}

	public static class Input
	{
		//true for the frame after the host presses the key
		public static bool GetKeyDown(KeyCode key) { return Engine.KeysDown.Contains(key); }
	}

	public static class Resources
	{
		/// <summary>
		/// This stub unloads nothing and returns an operation that is already done, unlike Unity,
		/// which unloads over later frames.
		/// </summary>
		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { isDone = true, progress = 1 }; }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }

		public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }

		public static void LogError(object message) { Console.WriteLine("Error: " + message); }
	}

	//keeps ints in a file in the working folder that Save writes and a later run reads
	public static class PlayerPrefs
	{
		private const string FileName = "PlayerPrefs.txt";
		private static Dictionary<string, int> _values;

		private static Dictionary<string, int> Values()
		{
			if (_values == null)
			{
				_values = new Dictionary<string, int>();
				if (File.Exists(FileName))
					foreach (string line in File.ReadAllLines(FileName))
					{
						string[] pair = line.Split('=');
						_values[pair[0]] = int.Parse(pair[1]);
					}
			}
			return _values;
		}

		/// <summary>
		/// Only ints are kept, and they reach the file only through Save; Unity also stores floats
		/// and strings and writes them by itself on quit.
		/// </summary>
		public static int GetInt(string key, int defaultValue)
		{
			int value;
			return Values().TryGetValue(key, out value) ? value : defaultValue;
		}

		public static void SetInt(string key, int value) { Values()[key] = value; }

		public static void Save()
		{
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, int> pair in Values()) lines.Add(pair.Key + "=" + pair.Value);
			File.WriteAllLines(FileName, lines);
		}
	}

	//a real echo of the address, done before the constructor returns
	public class Ping
	{
		public bool isDone;
		public int time = -1;

		/// <summary>
		/// Unity's Ping returns at once and reports isDone later, but this one blocks for up to one
		/// second, and time stays -1 when the echo fails.
		/// </summary>
		public Ping(string address)
		{
			try
			{
				System.Net.NetworkInformation.PingReply reply = new System.Net.NetworkInformation.Ping().Send(address, 1000);
				if (reply.Status == System.Net.NetworkInformation.IPStatus.Success) time = (int)reply.RoundtripTime;
			}
			catch (Exception e)
			{
				Debug.LogWarning("Ping " + address + " failed: " + e.Message);
			}
			isDone = true;
		}
	}

	//no download in this stand-in: a request ends at once with an error
	public class WWW : YieldInstruction
	{
		public string text = string.Empty;
		public string error;

		public WWW(string url) { error = "no network in the engine stand-in: " + url; }

		public static string EscapeURL(string s) { return WebUtility.UrlEncode(s); }
	}
}
