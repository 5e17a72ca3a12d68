/*
 * Drives the "Main" scene the way a player would: each test sends Host command lines (switch
 * screens, type into fields, call methods, click slots, step frames or seconds) and then reads the
 * resulting panel states, texts, PlayerPrefs entries and the logged-in account. The base
 * constructor reloads "Main" with empty preferences and rooms, but the account service file stays
 * the same for the whole run, so registering tests use Unique names to avoid clashing with
 * accounts created elsewhere. Register is the shared path into the registration form, and the
 * login and lobby tests build on it or on a guest login.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MainSceneTests : GameTest
{
	void Register(string name, string password, string confirm)
	{
		// Register switches to the register screen itself, so it works from any screen. The
		// trailing frame lets the outcome reach Feedback before the caller reads it.
		Run("call LoginInterface.SetScreen 1", "type RegisterUsername " + name, "type RegisterPassword " + password, "type RegisterPasswordConfirm " + confirm, "call Authentication.Register", "frames 1");
	}

	[Fact]
	public void LoginScreenShowsItsPanelsAndTheSavedName()
	{
		// Screen -1 hides both panels, while screens 1 and 0 each show exactly one of them.
		Run("call LoginInterface.SetScreen -1");
		Assert.False(Active("Main") || Active("Register"));
		Run("call LoginInterface.SetScreen 1");
		Assert.True(Active("Register") && !Active("Main"));
		Assert.Equal("Fill all the fields to create your account", Text("Feedback"));
		Run("call LoginInterface.SetScreen 0");
		Assert.True(Active("Main") && !Active("Register"));
		// The saved name only shows up after "Main" loads again, which is why the scene is
		// reloaded before reading Username.
		PlayerPrefs.SetString("username", "bob");
		Run("scene Main", "frames 1");
		Assert.Equal("bob", Get<InputField>("Username").text);
	}

	[Fact]
	public void RegisterChecksTheFieldsAndTheName()
	{
		string name = Unique();
		Register(name, "", "");
		Assert.Equal("Fill all the fields to create your account", Text("Feedback"));
		Register(name, "one", "two");
		Assert.Equal("The passwords don't match", Text("Feedback"));
		Register(name, "one", "one");
		Assert.Equal("Account created, you can log in now", Text("Feedback"));
		// A second registration under the same name passes the empty and mismatch checks, so only
		// the taken-name rule can reject it.
		Register(name, "one", "one");
		Assert.Equal("That name is already taken", Text("Feedback"));
	}

	[Fact]
	public void LogInShowsTheAccountAndItsRank()
	{
		string name = Unique();
		Register(name, "secret", "secret");
		Run("call LoginInterface.SetScreen 0", "type Username " + name, "type Password wrong", "call Authentication.Login", "frames 1");
		Assert.Equal("Wrong username or password", Text("Feedback"));
		// This test steps two frames before reading the welcome and statistics texts.
		Run("type Password secret", "call Authentication.Login", "frames 2");
		Account account = Authentication.instance.MyAccount;
		Assert.Equal(name, PlayerPrefs.GetString("username"));
		Assert.False(Active("Main"));
		Assert.Equal("Welcome back, " + name + "!", Text("Welcome"));
		Assert.Equal(100f, Get<Slider>("experience").maxValue);
		// Statistics is compared against the account's own PositionInRanking, so the check holds
		// whatever exact rank the new account gets.
		Assert.True(account.PositionInRanking > 2);
		Assert.Equal("Rank: #" + account.PositionInRanking + "\nKills: 0\nDeaths: 0", Text("Statistics"));
	}

	[Fact]
	public void GuestKeepsItsNameBetweenRuns()
	{
		Run("call Authentication.EnterLobby");
		string name = Authentication.instance.MyAccount.username;
		Assert.True(Authentication.instance.MyAccount.IsGuest);
		Assert.StartsWith("Player", name);
		// Clearing MyAccount makes the next EnterLobby build the guest again. A matching name then
		// shows it came from PlayerPrefs, which persist within a test.
		Authentication.instance.MyAccount = null;
		Run("scene Main", "frames 1", "call Authentication.EnterLobby");
		Assert.Equal(name, Authentication.instance.MyAccount.username);
	}

	[Fact]
	public void AccountPanelShowsTheAccountAndRenames()
	{
		Run("call Authentication.EnterLobby");
		Assert.Equal(Authentication.instance.MyAccount.username, Get<InputField>("PlayerName").text);
		// A new guest is expected to show level 1, rank #0 and the rank1 sprite.
		Assert.Equal("1", LobbyInterface.instance.Level.text);
		Assert.Equal("Rank: #0", LobbyInterface.instance.Rank.text);
		Assert.Equal("rank1", Get<Image>("RankSprite").sprite.name);
		// The rename reaches PhotonNetwork.player at once, and after a reload with a cleared
		// account it is offered again in PlayerName.
		Run("type PlayerName Ghost", "call LobbyInterface.ChangePlayerName");
		Assert.Equal("Ghost", PhotonNetwork.player.name);
		Authentication.instance.MyAccount = null;
		Run("scene Main", "frames 1", "call Authentication.EnterLobby");
		Assert.Equal("Ghost", Get<InputField>("PlayerName").text);
	}

	[Fact]
	public void RankingListsTheServersOrder()
	{
		Run("call Authentication.EnterLobby", "frames 1");
		// Rows are read in the content's child order, so these checks test display order as well
		// as the names.
		RankingPlayerSpot[] rows = Host.Find("RankingScrollRectContent").transform.Cast<Transform>().Select(t => t.GetComponent<RankingPlayerSpot>()).ToArray();
		Assert.Equal(new[] { "Viper", "Nomad" }, rows.Take(2).Select(r => r.Username.text));
		Assert.Equal(new[] { "#1", "#2" }, rows.Take(2).Select(r => r.Position.text));
	}

	[Fact]
	public void ScreensShowTheFormAndTheMatchList()
	{
		Run("call Authentication.EnterLobby", "call LobbyInterface.SetScreen 0");
		Assert.True(Active("Create") && !Active("Loadout") && !Active("Find"));
		Assert.Equal("Quick Match", Get<InputField>("MatchName").text);
		Assert.Equal("10", Host.Find("RoundTime").GetComponent<IntegerSettingController>().ValueText.text);
		Run("room Alpha 3 8", "room Bravo 5 10", "call LobbyInterface.SetScreen 1");
		Assert.True(Active("Find") && !Active("Create"));
		Assert.Equal("> Lobby -> eu", Text("LobbyInfo"));
		Assert.Equal(new[] { "Alpha", "Bravo" }, Host.Find("FindMatchScrollRectContent").transform.Cast<Transform>().Select(t => t.GetComponent<MatchSpot>().RoomName.text));
		// The cursor is locked on purpose, so the next lobby frame is seen to release it along
		// with refreshing the online count.
		Cursor.lockState = CursorLockMode.Locked;
		Run("frames 1");
		Assert.Equal("<color=yellow>8</color> Players Playing", Text("OnlinePlayers"));
		Assert.Equal(CursorLockMode.None, Cursor.lockState);
	}

	[Fact]
	public void MapsWrapBothWays()
	{
		// PreviousMap from the starting map wraps to Mountain, and NextMap then wraps back to
		// Desert, along with its preview sprite.
		Run("call Authentication.EnterLobby", "call LobbyInterface.PreviousMap");
		Assert.Equal("Map: Mountain", Text("MapName"));
		Run("call LobbyInterface.NextMap");
		Assert.Equal("Map: Desert", Text("MapName"));
		Assert.Equal("desert-preview", Get<Image>("MapPreview").sprite.name);
	}

	[Fact]
	public void LoadoutSelectsSavesAndKeepsTheLastWeapon()
	{
		// Clicking an equipped slot unequips it. Here that removes the Pistol from the default
		// pair, leaving Rifle, and then Shotgun is added. The slots are saved to PlayerPrefs, and
		// the emptied slot 1 reads -1.
		Run("call Authentication.EnterLobby", "frames 1", "click PistolSlot", "click ShotgunSlot");
		Assert.Equal(new[] { "Rifle", "Shotgun" }, ConnectMenu.instance.Loadout.Select(w => w.Name));
		Assert.Equal(2, PlayerPrefs.GetInt("loadoutslot_2"));
		Assert.Equal(-1, PlayerPrefs.GetInt("loadoutslot_1"));
		// Removing Rifle leaves Shotgun alone, and clicking the last weapon leaves it equipped and
		// selected.
		Run("click RifleSlot", "click ShotgunSlot", "frames 1");
		Assert.Equal("Shotgun", ConnectMenu.instance.Loadout.Single().Name);
		Assert.Equal("slot-selected", Get<Image>("ShotgunSlot").sprite.name);
		// After a reload the loadout is rebuilt from the saved slots.
		Run("scene Main", "frames 1");
		Assert.Equal("Shotgun", ConnectMenu.instance.Loadout.Single().Name);
	}

	[Fact]
	public void LoadoutRefusesAThirdWeaponAndLockedOnes()
	{
		// The default loadout already holds two weapons, so a third is refused and the count stays
		// 2.
		Run("call Authentication.EnterLobby", "frames 1", "click ShotgunSlot");
		Assert.Equal("You can't equip more than 2 weapons at the same time!", Text("Message"));
		Assert.Equal(2, ConnectMenu.instance.Loadout.Count);
		Assert.False(Host.Find("RifleSlot").transform.Find("Lock").gameObject.activeSelf);
		Assert.True(Host.Find("SniperSlot").transform.Find("Lock").gameObject.activeSelf);
		// Freeing a slot first shows that the Sniper and Rocket are refused because of their
		// locks, not because the loadout is full.
		Run("click PistolSlot", "click SniperSlot");
		Assert.Equal("Requirement:\nRank 5", Text("Message"));
		Run("click RocketSlot");
		Assert.Equal("Requirement:\nFull version only", Text("Message"));
		Assert.Single(ConnectMenu.instance.Loadout);
		// The popup closes by itself after the wait.
		Run("wait 1.5");
		Assert.False(Active("Popup"));
	}
}
