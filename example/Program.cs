using System;

/// <summary>
/// Starts the game and plays it by typed commands, one a line; the optional arguments name the
/// PlayerPrefs file and the saved-games file.
/// </summary>
public static class Program
{
	public static void Main(string[] args)
	{
		Host host = Host.Start(args.Length > 0 ? args[0] : "playerprefs.json", args.Length > 1 ? args[1] : "cloudsaves.json");
		Console.WriteLine(Host.USAGE);
		Console.WriteLine(host.Screen());
		string line;
		while (!host.Quit && (line = Console.ReadLine()) != null && line.Trim() != "quit")
		{
			Console.WriteLine(host.Run(line));
		}
	}
}
