/*
 * Runs the game from typed commands: Main starts it at logo_scene and passes each non-blank input
 * line to Do until input ends or Engine.quit is set. Do sets the Input, TouchScreenKeyboard or
 * SceneManager state named by the line's first word. It then runs one frame so the scripts see
 * that state before Engine.Frame clears the input flags. The exceptions are wait, which runs its
 * own frames, and swipe, which runs two; show, unknown commands and type without a keyboard run
 * none.
 */
using System;
using System.Globalization;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The engine's part, and no more: starts the game at logo_scene and plays the player's input,
/// given as typed commands, one a line; each command runs a frame.
/// </summary>
public static class Player
{
	public static void Start(string device_id)
	{
		Scenes.Register();
		if (device_id != null)
			SystemInfo.deviceUniqueIdentifier = device_id;
		SceneManager.LoadScene("logo_scene");
		// LoadScene only queues the scene, so this frame builds logo_scene at its end; the new
		// scripts get Start on the next frame.
		Engine.Frame();
	}

	public static void Do(string line)
	{
		// The line splits into at most two parts, so the argument keeps its spaces: 'call A B C'
		// gives the command call and the argument 'A B C'.
		string[] words = line.Trim().Split(' ', 2);
		string arg = words.Length > 1 ? words[1] : "";
		switch (words[0])
		{
			case "wait":
				Engine.Run(float.Parse(arg, CultureInfo.InvariantCulture));
				return;
			case "call":
				Call(arg.Split(' ', 3));
				break;
			case "click":
				Find(arg)?.SendMessage("OnClick");
				break;
			case "key":
				Input.keyDown = Enum.Parse<KeyCode>(arg);
				break;
			case "swipe":
				Vector3 start = new Vector3(360, 640);
				Input.mousePosition = start;
				Input.mouseDown = true;
				// This frame carries only the press, so GameScreen records the start before the
				// release comes. Press and release in one frame would make a zero-length swipe
				// that moves nothing.
				Engine.Frame();
				// Any argument other than up, down or left swipes right; 'swipe up' releases at
				// (360, 840), 200 units straight above the press.
				Input.mousePosition = start + (arg == "up" ? new Vector3(0, 200) : arg == "down" ? new Vector3(0, -200) : arg == "left" ? new Vector3(-200, 0) : new Vector3(200, 0));
				Input.mouseUp = true;
				break;
			case "type":
				if (TouchScreenKeyboard.opened == null)
				{
					Console.WriteLine("no keyboard is open");
					return;
				}
				TouchScreenKeyboard.opened.text = arg;
				TouchScreenKeyboard.opened.done = true;
				break;
			case "load":
				SceneManager.LoadScene(arg);
				break;
			case "show":
				Show();
				return;
			default:
				Console.WriteLine("unknown command: " + line);
				return;
		}
		Engine.Frame();
	}

	// a button's NGUI event: the public METHOD of the active TYPE component, with the OBJECT as argument
	static void Call(string[] words)
	{
		Type type = typeof(LogoScreen).Assembly.GetType(words[0]);
		UnityEngine.Object target = type == null ? null : UnityEngine.Object.FindObjectOfType(type);
		MethodInfo method = type?.GetMethod(words.Length > 1 ? words[1] : "");
		if (target == null || method == null)
		{
			Console.WriteLine("no active " + string.Join(" ", words));
			return;
		}
		try
		{
			method.Invoke(target, words.Length > 2 ? new object[] { Find(words[2]) } : null);
		}
		catch (TargetInvocationException e)
		{
			Debug.LogError(e.InnerException);
		}
	}

	static GameObject Find(string name)
	{
		GameObject go = GameObject.Find(name);
		if (go == null)
			Console.WriteLine("no active object " + name);
		return go;
	}

	static void Show()
	{
		foreach (GameObject go in Engine.All)
		{
			if (!go.activeInHierarchy)
				continue;
			string path = go.name;
			for (Transform t = go.transform.parent; t != null; t = t.parent)
				path = t.gameObject.name + "/" + path;
			UILabel label = go.GetComponent<UILabel>();
			UISprite sprite = go.GetComponent<UISprite>();
			UIWidget widget = go.GetComponent<UIWidget>();
			Console.WriteLine(path + (label != null ? " \"" + label.text + "\"" : "") + (sprite != null ? " [" + sprite.spriteName + "]" : "")
				+ " " + go.transform.localPosition + (widget != null && widget.alpha < 1 ? " alpha " + widget.alpha.ToString("F2", CultureInfo.InvariantCulture) : ""));
		}
	}

	static void Main(string[] args)
	{
		Start(args.Length > 0 ? args[0] : null);
		string line;
		while (!Engine.quit && (line = Console.ReadLine()) != null)
		{
			if (line.Trim().Length > 0)
				Do(line);
		}
	}
}
