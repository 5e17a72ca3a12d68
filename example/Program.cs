using System;
using System.Globalization;
using System.IO;

public static class Program
{
	// Reads the player's input lines from standard input; the accounts are kept between runs.
	public static void Main()
	{
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		Host.Start(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "shooter-accounts", "accounts.txt"));
		for (string line = Console.ReadLine(); line != null; line = Console.ReadLine())
		{
			Console.WriteLine("> " + line);
			Host.Run(line);
		}
		Host.Server.Dispose();
	}
}
