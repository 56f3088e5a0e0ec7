using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

// Drives the player as a person would: in this process (the engine is static, so one test at a time), or as a
// fresh run of the game for what happens once a run.
static class Game
{
	public static string Play (string scene, string commands)
	{
		PlayerPrefs.saved.Clear ();
		Engine.quit = false;
		StringWriter output = new StringWriter ();
		TextWriter console = Console.Out;
		Console.SetOut (output);
		try {
			Player.Start (scene);
			foreach (string line in commands.Split ('\n'))
				Player.Command (line);
		} finally {
			Console.SetOut (console);
		}
		return output.ToString ();
	}

	public static string Run (string commands)
	{
		ProcessStartInfo start = new ProcessStartInfo ("dotnet", typeof (Player).Assembly.Location) { RedirectStandardInput = true, RedirectStandardOutput = true };
		using (Process run = Process.Start (start)) {
			run.StandardInput.Write (commands);
			run.StandardInput.Close ();
			string output = run.StandardOutput.ReadToEnd ();
			run.WaitForExit ();
			return output;
		}
	}

	public static GameObject Object (string name)
	{
		return Engine.objects.Last (o => o.name == name);
	}

	public static int Count (string output, string line)
	{
		return output.Split ('\n').Count (l => l.Trim () == line);
	}
}
