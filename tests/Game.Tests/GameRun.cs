using System;
using System.IO;
using UnityEngine;

/// <summary>
/// Drives the game the way the Player does, with its save in a fresh folder of its own.
/// </summary>
public static class GameRun
{
	public static string Boot()
	{
		string dir = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(dir);
		Environment.SetEnvironmentVariable("GAME_DATA_DIR", dir);
		PlayerHost.Boot();
		return dir;
	}

	public static string Do(params string[] lines)
	{
		string output = string.Empty;
		foreach(string line in lines)
		{
			output += PlayerHost.Command(line);
		}
		return output;
	}

	public static string Screen()
	{
		return PlayerHost.Command("screen");
	}

	/// <summary>
	/// Runs frames until the named scene is the active one, for at most the given game time.
	/// </summary>
	public static void WaitScene(string scene, float maxSeconds = 60f)
	{
		for(float t = 0f; t < maxSeconds && UnityEngine.SceneManagement.SceneManager.GetActiveScene().name != scene; t += 0.5f)
		{
			PlayerHost.Command("wait 0.5");
		}
		Xunit.Assert.Equal(scene, UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
	}

	/// <summary>
	/// Boots and runs through the intro and login into the lobby.
	/// </summary>
	public static string ToLobby()
	{
		string dir = Boot();
		WaitScene("SceneLobby");
		PlayerHost.Command("wait 1");
		return dir;
	}
}
