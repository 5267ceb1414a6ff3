// Stand-in for the engine's player loop (UnityEngine): frames, Awake/Start/Update, coroutines,
// Destroy and scene loading. Engine itself is the stand-in's own driver, used by the example and
// the tests: one frame is 1/30 s of game time, scenes are code registered by name.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		public const float FRAME_TIME = 1f / 30f;
		public static bool quit;

		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<Object> to_destroy = new List<Object>();
		internal static string next_scene;
		static List<Coroutine> coroutines = new List<Coroutine>();
		static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static double time;
		static int frame;

		public static GameObject[] All
		{
			get { return objects.ToArray(); }
		}

		public static void RegisterScene(string name, Action build)
		{
			scenes[name] = build;
		}

		public static void Run(float seconds)
		{
			for (int i = (int)Math.Round(seconds / FRAME_TIME); i > 0; i--)
				Frame();
		}

		public static void Frame()
		{
			frame++;
			time += FRAME_TIME;
			Time.deltaTime = FRAME_TIME;
			List<MonoBehaviour> live = new List<MonoBehaviour>();
			foreach (GameObject go in objects.ToArray())
				foreach (Component c in go.components.ToArray())
					if (c is MonoBehaviour b)
						live.Add(b);
			foreach (MonoBehaviour b in live)
				if (!b.started && Runs(b))
				{
					b.started = true;
					Invoke(b, "Start");
				}
			// Frame calls only Start and Update on scripts, where Unity's loop also calls
			// FixedUpdate and LateUpdate, so those never run here.
			foreach (MonoBehaviour b in live)
				if (b.started && Runs(b))
					Invoke(b, "Update");
			Resume(false);
			Resume(true);
			foreach (Object o in to_destroy.ToArray())
				DestroyNow(o);
			to_destroy.Clear();
			Input.keyDown = KeyCode.None;
			Input.mouseDown = Input.mouseUp = false;
			if (next_scene != null)
			{
				string scene = next_scene;
				next_scene = null;
				foreach (GameObject go in objects.ToArray())
					if (go.transform.parent == null && !go.kept)
						DestroyNow(go);
				if (scenes.TryGetValue(scene, out Action build))
					build();
				else
					Debug.LogWarning("no scene named " + scene);
			}
		}

		// ends every object, for the next test
		public static void Reset()
		{
			foreach (GameObject go in objects.ToArray())
				DestroyNow(go);
			coroutines.Clear();
			to_destroy.Clear();
			next_scene = null;
			quit = false;
			Application.platform = RuntimePlatform.Android;
			PlayerPrefs.store = null;
			TouchScreenKeyboard.opened = null;
		}

		static bool Runs(MonoBehaviour b)
		{
			return !b.destroyed && b.enabled && b.gameObject.activeInHierarchy;
		}

		internal static void Awaken(GameObject go)
		{
			if (!go.activeInHierarchy)
				return;
			foreach (Component c in go.components.ToArray())
				Awake(c);
			foreach (Transform child in go.transform.children.ToArray())
				Awaken(child.gameObject);
		}

		internal static void Awake(Component c)
		{
			if (c is MonoBehaviour b && !b.awoken)
			{
				b.awoken = true;
				Invoke(b, "Awake");
			}
		}

		static void Invoke(MonoBehaviour b, string method)
		{
			MethodInfo m = FindMethod(b.GetType(), method);
			if (m != null)
				Call(() => m.Invoke(b, null));
		}

		internal static MethodInfo FindMethod(Type type, string name)
		{
			for (; type != null; type = type.BaseType)
			{
				MethodInfo m = type.GetMethod(name, BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
				if (m != null)
					return m;
			}
			return null;
		}

		// a script's exception is logged and the frame goes on, as in the engine
		internal static void Call(Action action)
		{
			try
			{
				action();
			}
			catch (Exception e)
			{
				Debug.LogError(e is TargetInvocationException ? e.InnerException : e);
			}
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine c = new Coroutine { owner = owner, routine = routine };
			coroutines.Add(c);
			Step(c);
			return c;
		}

		// runs the coroutine up to its next yield and notes when it resumes
		static void Step(Coroutine c)
		{
			bool more = false;
			// A coroutine started on an inactive object ends here without running and without any
			// message, where Unity refuses to start it and logs an error.
			if (c.owner != null && c.owner.gameObject.activeInHierarchy)
				Call(() => more = c.routine.MoveNext());
			c.done = !more;
			object wait = more ? c.routine.Current : null;
			c.after_frame = frame;
			c.at_end_of_frame = wait is WaitForEndOfFrame;
			c.at_time = wait is WaitForSeconds w ? time + w.seconds - 1e-4 : 0;
		}

		static void Resume(bool end_of_frame)
		{
			foreach (Coroutine c in coroutines.ToArray())
				if (!c.done && c.at_end_of_frame == end_of_frame && (end_of_frame || (frame > c.after_frame && time >= c.at_time)))
					Step(c);
			coroutines.RemoveAll(c => c.done);
		}

		internal static void StopInactiveCoroutines()
		{
			foreach (Coroutine c in coroutines)
				if (c.owner == null || !c.owner.gameObject.activeInHierarchy)
					c.done = true;
		}

		static void DestroyNow(Object o)
		{
			if (o.destroyed)
				return;
			if (o is GameObject go)
			{
				foreach (Transform child in go.transform.children.ToArray())
					DestroyNow(child.gameObject);
				foreach (Component c in go.components)
					c.destroyed = true;
				go.transform.SetParent(null);
				objects.Remove(go);
			}
			else
				((Component)o).gameObject.components.Remove((Component)o);
			o.destroyed = true;
		}
	}

	public sealed class Coroutine
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal bool done, at_end_of_frame;
		internal int after_frame;
		internal double at_time;
	}

	public sealed class WaitForSeconds
	{
		internal float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	public sealed class WaitForEndOfFrame
	{
	}

	public static class Time
	{
		/// <summary>
		/// Set by Engine.Frame to a fixed 1/30 s each frame, unlike Unity's read-only
		/// Time.deltaTime, which is the measured, time-scaled length of the last frame.
		/// </summary>
		public static float deltaTime;
	}
}

namespace UnityEngine.SceneManagement
{
	// takes effect at the end of the frame: every object not kept by DontDestroyOnLoad is destroyed,
	// then the named scene's objects are built
	public static class SceneManager
	{
		public static void LoadScene(string sceneName)
		{
			Engine.next_scene = sceneName;
		}
	}
}

namespace UnityEngine.UI
{
}
