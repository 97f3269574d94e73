using System;

/// <summary>Starts the game and reads one command a line until the input ends or says quit.</summary>
public static class Program
{
	public static void Main()
	{
		Scene.Boot(Environment.TickCount);
		Console.WriteLine(Scene.Status());
		for (string line = Console.ReadLine(); line != null && line.Trim() != "quit"; line = Console.ReadLine())
			Console.WriteLine(Scene.Command(line) ? Scene.Status() : "commands: up down escape menu e r o p | wait SECONDS | swipe Y0 Y1 | click X Y | press next|replay|skip|cheatA|cheatB|website|quit | quit");
	}
}
