// Stand-in for the engine (UnityEngine): the device, its input, saved preferences, the web request,
// animation and sound, with only the members that the game's scripts and the example call. There
// is no screen, speaker or network here: an AudioSource prints each clip it starts while not muted.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	// kept in playerprefs.json in the working directory
	public static class PlayerPrefs
	{
		const string FILE = "playerprefs.json";

		internal class Store
		{
			public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>();
			public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>();
		}

		internal static Store store;

		static Store Data
		{
			get { return store ??= File.Exists(FILE) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(FILE)) : new Store(); }
		}

		public static int GetInt(string key, int defaultValue = 0)
		{
			return Data.ints.TryGetValue(key, out int value) ? value : defaultValue;
		}

		public static void SetInt(string key, int value)
		{
			Data.ints[key] = value;
		}

		public static string GetString(string key, string defaultValue = "")
		{
			return Data.strings.TryGetValue(key, out string value) ? value : defaultValue;
		}

		public static void SetString(string key, string value)
		{
			Data.strings[key] = value;
		}

		public static void Save()
		{
			File.WriteAllText(FILE, JsonSerializer.Serialize(Data));
		}
	}

	public enum RuntimePlatform
	{
		OSXEditor, WindowsPlayer, IPhonePlayer, Android
	}

	public static class Application
	{
		// the game is built for Android; a test may set another platform
		public static RuntimePlatform platform = RuntimePlatform.Android;

		public static string identifier
		{
			get { return "com.example.pigpuzzle"; }
		}

		public static string version
		{
			get { return "1.08"; }
		}

		public static void OpenURL(string url)
		{
			Console.WriteLine("OpenURL " + url);
		}

		public static void Quit()
		{
			Console.WriteLine("Application.Quit");
			Engine.quit = true;
		}
	}

	public static class SystemInfo
	{
		// the example may set it from its first argument
		public static string deviceUniqueIdentifier = "stand-in-device";

		public static string deviceModel
		{
			get { return "stand-in"; }
		}

		public static string operatingSystem
		{
			get { return Environment.OSVersion.ToString(); }
		}
	}

	public enum KeyCode
	{
		None, Escape
	}

	// the example and the tests set what the player does for one frame
	public static class Input
	{
		public static KeyCode keyDown;
		public static bool mouseDown, mouseUp;
		public static Vector3 mousePosition;

		public static bool GetKeyDown(KeyCode key)
		{
			return key != KeyCode.None && key == keyDown;
		}

		public static bool GetMouseButtonDown(int button)
		{
			return button == 0 && mouseDown;
		}

		public static bool GetMouseButtonUp(int button)
		{
			return button == 0 && mouseUp;
		}
	}

	public enum TouchScreenKeyboardType
	{
		Default
	}

	public class TouchScreenKeyboard
	{
		// the keyboard on screen, that the example types on
		public static TouchScreenKeyboard opened;
		public string text;
		public bool done, wasCanceled;

		public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType keyboardType, bool autocorrection, bool multiline, bool secure, bool alert, string textPlaceholder)
		{
			opened = new TouchScreenKeyboard { text = text };
			return opened;
		}
	}

	// no network here: a request finishes at once with an error
	public class WWW
	{
		public string url;
		public string error = "no network";

		public WWW(string url)
		{
			this.url = url;
		}
	}

	// no animation plays here
	public class Animator : Behaviour
	{
		public void SetTrigger(string name)
		{
		}
	}

	public class Animation : Behaviour
	{
	}

	// art is blank: a clip is its name
	public class AudioClip : Object
	{
		public AudioClip(string name)
		{
			this.name = name;
		}
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop, mute;

		public void Play()
		{
			PlayOneShot(clip);
		}

		public void PlayOneShot(AudioClip clip)
		{
			if (!mute && clip != null)
				Console.WriteLine("[sound] " + clip.name + (loop ? " (loop)" : ""));
		}
	}
}
