using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts the program afresh, as the start does: the account service on this machine, the
// player's saved preferences and other players' rooms empty, "Main" loaded.
public abstract class GameTest
{
	static GameTest()
	{
		string folder = Path.Combine(Path.GetTempPath(), "shooter-tests-" + Guid.NewGuid().ToString("N"));
		PlayerPrefs.FilePath = Path.Combine(folder, "playerprefs.txt");
		Host.Start(Path.Combine(folder, "accounts.txt"));
	}

	protected GameTest()
	{
		foreach (GameObject go in EngineLoop.Objects.ToList())
			UnityEngine.Object.Destroy(go);
		EngineLoop.RunFrame();
		PlayerPrefs.DeleteAll();
		PhotonNetwork.ClearRooms();
		Run("scene Main", "frames 1");
	}

	protected static void Run(params string[] lines)
	{
		foreach (string line in lines)
			Host.Run(line);
	}

	protected static T Get<T>(string name) => Host.Find(name).GetComponent<T>();
	protected static string Text(string name) => Get<Text>(name).text;
	protected static bool Active(string name) => Host.Find(name).activeSelf;
	protected static string Unique() => "p" + Guid.NewGuid().ToString("N").Substring(0, 8);
}
