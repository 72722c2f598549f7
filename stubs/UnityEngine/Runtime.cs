// Stand-in for the Unity engine's runtime services: Time, Application, Screen, SystemInfo, Input,
// PlayerPrefs (a real store in a file), Debug, GUI and WWW (real GET over http and file://).
// UNITY_DATA_DIR sets the folder of the PlayerPrefs file and of persistentDataPath.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;

namespace UnityEngine
{
	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
	public enum SystemLanguage { English, French }
	public enum KeyCode { None, Escape }

	public static class SleepTimeout { public const int NeverSleep = -1; }

	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get { return Engine.frameStep; } }
		public static float smoothDeltaTime { get { return Engine.frameStep; } }
		/// <summary>
		/// Unity's realtimeSinceStartup is wall-clock time that keeps running through pauses; here
		/// it is the same game time as Time.time.
		/// </summary>
		public static float realtimeSinceStartup { get { return time; } }
	}

	public static class Application
	{
		public static int loadedLevel { get; internal set; }
		public static void LoadLevel(int level) { Engine.RequestLevel(level); }
		public static void OpenURL(string url) { Engine.OpenedUrls.Add(url); }
		public static void Quit() { Engine.QuitRequested = true; }
		/// <summary>
		/// Fixed at local network; Unity reports the device's actual connection.
		/// </summary>
		public static NetworkReachability internetReachability { get { return NetworkReachability.ReachableViaLocalAreaNetwork; } }

		public static string persistentDataPath
		{
			get
			{
				string dir = Environment.GetEnvironmentVariable("UNITY_DATA_DIR");
				if (string.IsNullOrEmpty(dir)) dir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".unity-standin");
				Directory.CreateDirectory(dir);
				return dir;
			}
		}

		public static SystemLanguage systemLanguage
		{
			get
			{
				string lang = Environment.GetEnvironmentVariable("LC_ALL");
				if (string.IsNullOrEmpty(lang)) lang = Environment.GetEnvironmentVariable("LANG") ?? string.Empty;
				return lang.StartsWith("fr") ? SystemLanguage.French : SystemLanguage.English;
			}
		}
	}

	public static class Screen
	{
		/// <summary>
		/// These are fixed defaults that change only when assigned, whereas Unity reads the real
		/// window size.
		/// </summary>
		public static int width = 960;
		public static int height = 640;
		public static int sleepTimeout;
	}

	public static class SystemInfo
	{
		public static string deviceUniqueIdentifier
		{
			get
			{
				string id = File.Exists("/etc/machine-id") ? File.ReadAllText("/etc/machine-id").Trim() : Environment.MachineName;
				return Convert.ToHexString(System.Security.Cryptography.SHA1.HashData(Encoding.UTF8.GetBytes(id))).ToLowerInvariant();
			}
		}
	}

	public static class Input
	{
		public static bool GetKey(KeyCode key) { return Engine.keys.Contains(key); }
	}

	public static class LayerMask
	{
		/// <summary>
		/// Any name other than "gui" gives 0 here; Unity returns -1 for a layer name that is not
		/// defined.
		/// </summary>
		public static int NameToLayer(string name) { return name == "gui" ? 8 : 0; }
	}

	public static class PlayerPrefs
	{
		static Dictionary<string, string> values;

		// A new world reads the file again, as a restarted player would.
		internal static void Forget() { values = null; }

		static string file { get { return Path.Combine(Application.persistentDataPath, "playerprefs.json"); } }

		static Dictionary<string, string> store
		{
			get
			{
				if (values == null)
					values = File.Exists(file) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(file)) : new Dictionary<string, string>();
				return values;
			}
		}

		static void Set(string key, string value)
		{
			store[key] = value;
			// Every change is written to the file at once; Unity keeps changes in memory until
			// PlayerPrefs.Save or quitting.
			File.WriteAllText(file, JsonSerializer.Serialize(store));
		}

		public static bool HasKey(string key) { return store.ContainsKey(key); }
		public static void DeleteKey(string key) { store.Remove(key); File.WriteAllText(file, JsonSerializer.Serialize(store)); }

		/// <summary>Empties the store and forgets the cache, for a new run in another folder.</summary>
		public static void DeleteAll() { values = new Dictionary<string, string>(); File.WriteAllText(file, "{}"); }

		public static int GetInt(string key, int defaultValue = 0) { string s; int v; return store.TryGetValue(key, out s) && int.TryParse(s, out v) ? v : defaultValue; }
		public static float GetFloat(string key, float defaultValue = 0) { string s; float v; return store.TryGetValue(key, out s) && float.TryParse(s, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out v) ? v : defaultValue; }
		public static string GetString(string key, string defaultValue = "") { string s; return store.TryGetValue(key, out s) ? s : defaultValue; }
		public static void SetInt(string key, int value) { Set(key, value.ToString()); }
		public static void SetFloat(string key, float value) { Set(key, value.ToString(System.Globalization.CultureInfo.InvariantCulture)); }
		public static void SetString(string key, string value) { Set(key, value); }
	}

	public static class Debug
	{
		public static int raysDrawn;
		public static void Log(object message) { Console.Error.WriteLine(message); }
		public static void LogWarning(object message) { Console.Error.WriteLine("WARNING: " + message); }
		public static void LogError(object message) { Console.Error.WriteLine("ERROR: " + message); }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color) { raysDrawn++; }
	}

	public static class GUI
	{
		public static bool Button(Rect position, string text)
		{
			Engine.guiButtons.Add(text);
			if (Engine.guiClick != text) return false;
			Engine.guiClick = null;
			return true;
		}

		public static void DrawTexture(Rect position, Texture image) { Engine.guiTextures.Add(image); }
	}

	public class WWW
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
		volatile bool done;
		byte[] data = new byte[0];

		public string error { get; private set; }
		public bool isDone { get { return done; } }
		public string text { get { return Encoding.UTF8.GetString(data); } }
		public byte[] bytes { get { return data; } }

		public WWW(string url)
		{
			Task.Run(async () =>
			{
				try
				{
					if (url.StartsWith("file://")) data = File.ReadAllBytes(url.Substring(7));
					else
					{
						HttpResponseMessage reply = await client.GetAsync(url);
						byte[] body = await reply.Content.ReadAsByteArrayAsync();
						if (reply.IsSuccessStatusCode) data = body;
						else error = (int)reply.StatusCode + " " + reply.ReasonPhrase;
					}
				}
				catch (Exception e) { error = e.Message; }
				done = true;
			});
		}

		public Texture2D texture
		{
			get
			{
				Texture2D t = new Texture2D(1, 1);
				LoadImageIntoTexture(t);
				return t;
			}
		}

		public void LoadImageIntoTexture(Texture2D tex) { tex.LoadImage(data); }
	}
}
