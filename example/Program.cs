// Starts the game in the engine stand-in: reads the settings from the environment, builds the scene, then takes
// the player's actions as typed lines on standard input and prints the screen after each.
using System;
using UnityEngine;

namespace TalvoVo.Example
{
	public static class Program
	{
		public static int Main(string[] args)
		{
			var host = Host.Start(Settings.FromEnvironment(), true);
			Console.WriteLine(Host.Help);
			Console.Write(host.Screen());
			string line;
			while ((line = Console.ReadLine()) != null)
			{
				if (line.Trim() == "quit")
					break;
				Console.WriteLine("> " + line.Trim());
				Console.Write(host.Execute(line));
			}
			return 0;
		}
	}
}
