// The host: the start. Loads the first scene, then runs frames at 30 per second in real time and
// carries out one typed command a line from standard input.
using System;
using System.Collections.Concurrent;
using System.Threading;
using UnityEngine;

static class Program
{
	static void Main(string[] args)
	{
		string scene = "Boot";
		for (int i = 0; i + 1 < args.Length; i++)
		{
			if (args[i] == "--scene") scene = args[++i];
			else if (args[i] == "--platform") Application.platform = Enum.Parse<RuntimePlatform>(args[++i]);
		}
		Host.RealTime = true;
		Host.Setup();
		Engine.LoadScene(scene);

		BlockingCollection<string> lines = new BlockingCollection<string>();
		new Thread(() =>
		{
			string line;
			while ((line = Console.ReadLine()) != null) lines.Add(line);
			lines.CompleteAdding();
		}) { IsBackground = true }.Start();

		while (!lines.IsCompleted)
		{
			if (lines.TryTake(out string line))
			{
				if (!Host.Do(line, Console.Out)) break;
			}
			else Host.Run(Host.Step);
		}
		// End of input leaves the game as quit does; Unity writes PlayerPrefs to disk when the application quits.
		Host.Quit();
		PlayerPrefs.Save();
	}
}
