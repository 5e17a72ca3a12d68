/*
 * Builds or fills the shared Account: guests get values kept in PlayerPrefs, while logged-in and
 * ranking entries are filled from semicolon-separated strings. Guest creation and account parsing
 * also set the Photon player name.
 */
using UnityEngine;

public static class AccountUtility
{
	/// <summary>
	/// Missing keys are written with starting values so later reads find them, and the finished
	/// guest replaces Authentication.instance.MyAccount.
	/// </summary>
	public static void GenerateGuest() // if no such account, then it'll grab our playerprefs info and creat a basic account class for us to work with
	{
		Account guest = new Account();
		guest.IsGuest = true;
		string Username;
		if(PlayerPrefs.HasKey("GuestName"))
		{
			Username = PlayerPrefs.GetString("GuestName");
		}
		else
		{
			// The int overload of Random.Range excludes its upper bound, so names run from Player1
			// to Player9998.
			Username = "Player" + Random.Range(1, 9999);
			PlayerPrefs.SetString("GuestName", Username);
		}
		guest.username = Username;
		PhotonNetwork.player.name = guest.username;

		if(PlayerPrefs.HasKey("Level"))
		{
			guest.level = PlayerPrefs.GetInt("Level");
		}
		else
		{
			PlayerPrefs.SetInt("Level", 1);
			guest.level = 1;
		}

		if(PlayerPrefs.HasKey("Experience"))
		{
			guest.experience = PlayerPrefs.GetInt("Experience");
		}
		else
		{
			PlayerPrefs.SetInt("Experience", 0);
		}

		if(PlayerPrefs.HasKey("Kills"))
		{
			guest.kills = PlayerPrefs.GetInt("Kills");
		}
		else
		{
			PlayerPrefs.SetInt("Kills", 0);
			
		}

		if(PlayerPrefs.HasKey("Deaths"))
		{
			guest.deaths = PlayerPrefs.GetInt("Deaths");
		}
		else
		{
			PlayerPrefs.SetInt("Deaths", 0);
		}
		Authentication.instance.MyAccount = guest;
	}

	/// <summary>
	/// Field 0 is skipped: "x;abc;Sam;3;120.5;10;4" gives token abc, username Sam, level 3,
	/// experience 120.5, 10 kills and 4 deaths. Fewer than seven fields, or non-numeric values,
	/// make indexing or parsing throw.
	/// </summary>
	public static void ParseAccountData(Account account, string data)
	{
		string[] split = data.Split(';');
		account.token = split[1];
		account.username = split[2];
		account.level = int.Parse(split[3]);
		account.experience = float.Parse(split[4]);
		account.kills = int.Parse(split[5]);
		account.deaths = int.Parse(split[6]);
		PhotonNetwork.player.name = account.username;
	}

	/// <summary>
	/// Fields are position, level, name, kills and deaths, so "5;3;Sam;10;4" sets position 5 and
	/// level 3.
	/// </summary>
	public static void ParseRankingData(Account account, string data)
	{
		string[] split = data.Split(';');
		account.PositionInRanking = int.Parse(split[0]);
		account.level = int.Parse(split[1]);
		account.username= split[2];
		account.kills = int.Parse(split[3]);
		account.deaths = int.Parse(split[4]);
	}

	public static bool IsEnoughLevel(Account account, int requiredLevel)
	{
		if(account.level >= requiredLevel)
			return true;
		return false;
	}
}
