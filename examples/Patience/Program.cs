/*
 * Parses the options, points the host at the console, a prefs file, a seed and optionally a phone
 * platform, then feeds standard input to a Session one line at a time. The loop ends on quit, end
 * of input, or a quit request. A command that throws prints its exception and the loop continues.
 */
using System;
using System.IO;
using UnityEngine;

namespace Patience
{
	/// <summary>
	/// The start: the classic table and its stats screen on the stand-in host, played with typed
	/// commands, one a line.
	/// </summary>
	public static class Program
	{
		const string Usage = "usage: Patience [--prefs PATH] [--seed N] [--phone]";

		public static int Main(string[] args)
		{
			string prefs = "patience.prefs";
			// The mask keeps the default seed within 0 to 65535.
			int seed = Environment.TickCount & 0xffff;
			bool phone = false;
			for (int i = 0; i < args.Length; i++)
			{
				// An option without its value, a --seed that is not an integer, or any other word
				// prints the usage and exits with 2.
				if (args[i] == "--phone")
					phone = true;
				else if (args[i] == "--prefs" && i + 1 < args.Length)
					prefs = args[++i];
				else if (args[i] == "--seed" && i + 1 < args.Length && int.TryParse(args[i + 1], out seed))
					i++;
				else
				{
					Console.Error.WriteLine(Usage);
					return 2;
				}
			}

			Host.Out = Console.Out;
			Host.PrefsPath = Path.GetFullPath(prefs);
			Host.Reset();
			Host.Seed(seed);
			if (phone)
				Host.Platform = RuntimePlatform.Android;
			Console.WriteLine("Patience, seed " + seed + (phone ? ", phone" : "") + ", prefs " + Host.PrefsPath);
			Console.WriteLine("commands: click X Y, dclick X Y, drag X1 Y1 X2 Y2, key NAME, wait SECONDS, show, quit");

			Session session = new Session(Console.Out);
			session.Begin();
			string line;
			// ReadLine returns null at end of input, which also ends the run.
			while (!session.Ended && (line = Console.ReadLine()) != null)
			{
				try
				{
					session.Execute(line);
				}
				catch (Exception e)
				{
					Console.WriteLine("error: " + e.GetType().Name + ": " + e.Message);
				}
			}
			Console.WriteLine(Host.QuitRequested ? "Application.Quit: bye" : "bye");
			return 0;
		}
	}
}
