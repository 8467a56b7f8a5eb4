// Stand-in for the Unity player, lets the project's code run here: the program's start.
// Reads the settings, loads the first scene, then runs frames and takes typed commands from standard
// input until "quit" or the end of the input (see PlayerConsole).
using System;

namespace Player
{
	public static class Program
	{
		public static int Main(string[] args)
		{
			PlayerSettings settings;
			try
			{
				settings = PlayerSettings.From(args, Environment.GetEnvironmentVariables());
			}
			catch (Exception e)
			{
				Console.Error.WriteLine(e.Message);
				return 2;
			}
			Console.WriteLine("player: game server " + settings.ServerHost + ":" + settings.ServerPort + ", web " + settings.WebUrl
				+ ", user " + settings.UserId + ", data " + settings.DataFolder);
			PlayerScene.Build(settings);
			PlayerConsole console = new PlayerConsole(Console.In, Console.Out);
			console.Echo = Console.IsInputRedirected;
			console.Run();
			// the network threads of the game end with the program
			Environment.Exit(0);
			return 0;
		}
	}
}
