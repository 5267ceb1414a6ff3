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
