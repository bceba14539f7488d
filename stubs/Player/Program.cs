// Stand-in for Unity's player executable: reads the Player's commands from standard input, one a line.
using System;

static class Program
{
	static void Main()
	{
		PlayerHost.Boot();
		string line;
		while (!PlayerHost.stopped && null != (line = Console.ReadLine()))
		{
			try
			{
				string result = PlayerHost.Command(line);
				if (0 < result.Length)
					Console.WriteLine(result);
			}
			catch (PlayerHost.CommandError e)
			{
				Console.WriteLine("error: " + e.Message);
			}
			catch (Exception e)
			{
				// As in Unity, an exception in the game's code is logged and the game goes on.
				Console.WriteLine(e.ToString());
			}
		}
		if (!PlayerHost.stopped)
			PlayerHost.Command("quit");
	}
}
