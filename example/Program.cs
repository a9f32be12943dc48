using System;

/// <summary>
/// Starts the game and plays it by typed commands, one a line; the optional argument names the
/// PlayerPrefs file.
/// </summary>
public static class Program
{
	public static void Main(string[] args)
	{
		Host host = Host.Start(args.Length > 0 ? args[0] : "playerprefs.json");
		Console.WriteLine(Host.USAGE);
		Console.WriteLine(host.Screen());
		string line;
		while (!host.Quit && (line = Console.ReadLine()) != null && line.Trim() != "quit")
		{
			Console.WriteLine(host.Run(line));
		}
	}
}
