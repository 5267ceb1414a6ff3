using System;
using System.IO;
using PlayFab;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// each test in a working directory of its own, with a new engine, logged out, its output kept
public abstract class World : IDisposable
{
	readonly string dir = Directory.CreateTempSubdirectory().FullName;
	readonly TextWriter console = Console.Out;
	protected readonly StringWriter output = new StringWriter();

	protected World()
	{
		Directory.SetCurrentDirectory(dir);
		Engine.Reset();
		PlayFabClientAPI.ForgetAllCredentials();
		Console.SetOut(output);
	}

	public void Dispose()
	{
		Console.SetOut(console);
		Engine.Reset();
		Directory.SetCurrentDirectory(Path.GetTempPath());
		Directory.Delete(dir, true);
	}
}

// the game as the example runs it: its scenes, and the player's commands
public abstract class Play : World
{
	protected static LogoScreen Logo
	{
		get { return (LogoScreen)UnityEngine.Object.FindObjectOfType(typeof(LogoScreen)); }
	}

	protected static void Do(params string[] commands)
	{
		foreach (string command in commands)
			Player.Do(command);
	}

	protected static string Text(string path)
	{
		return GameObject.Find(path).GetComponent<UILabel>().text;
	}

	// the app started again on the same device
	protected static void Restart()
	{
		Engine.Reset();
		PlayFabClientAPI.ForgetAllCredentials();
		Player.Start("dev");
	}
}
