// The editor's part: the scenes "Main" and "Match" as they would be saved, made from the game's
// classes. A line of a tree is "Name: Component ..." indented one space a level under its parent,
// with "-" for an object that starts off, "*" for a prefab and "@x,y,z" for its local position.
// Inspector references are set by name: a field gets the object of its name below its component,
// else anywhere in the scene; the other inspector values are set after.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
	/// <summary>
	/// Set by Host.Start before any scene is built; Build hands it to Authentication in Main.
	/// </summary>
	public static string ServerAddress;
	/// <summary>
	/// Every object made by the current Build, in the order made; Obj, Get and the filling of
	/// references all search it, so the first object of a name wins.
	/// </summary>
	static List<GameObject> scene;

	/// <summary>
	/// Built first in both scenes, so its Popup and Message come before any other objects of those
	/// names.
	/// </summary>
	const string Common = """
		Resources: GameResources
		GameSettings: Settings
		Popups: Feedback
		 Popup: -
		  Message: Text
		""";

	/// <summary>
	/// Names repeat, such as Username under Login, WelcomeWindow and RankingSlot; a field named
	/// Username looks below its own component first, so LoginInterface gets its own InputField.
	/// </summary>
	const string Main = """
		Network: Authentication ConnectMenu
		Login: LoginInterface
		 Feedback: Text
		 Main
		  Username: InputField
		  Password: InputField
		 Register: -
		  RegisterUsername: InputField
		  RegisterPassword: InputField
		  RegisterPasswordConfirm: InputField
		WelcomeWindow: WelcomeWindowBehaviour -
		 Welcome: Text
		 Username: Text
		 exp: Text
		 Level: Text
		 Statistics: Text
		 experience: Slider
		 Rank: Image
		Lobby: LobbyInterface -
		 PlayerName: InputField
		 ExperienceBar: Slider
		 Level: Text
		 Rank: Text
		 RankSprite: Image
		 OnlinePlayers: Text
		 Loadout
		 Character: -
		 TeamAbuton: -
		 TeamBbuton: -
		 Create: -
		  MatchName: InputField
		  MatchPassword: InputField
		  RoundTime: IntegerSettingController
		   ValueText: Text
		  MaxPlayers: IntegerSettingController
		   ValueText: Text
		  MapName: Text
		  MapPreview: Image
		 Find: -
		  LobbyInfo: Text
		  FindMatchScrollRectContent
		 Players: -
		  RankingScrollRectContent
		 Settings: -
		  QualityLevel: Text
		  Sensitivity: Slider
		 ChangeRegion: -
		 HowToPlay: -
		 Credits: -
		MatchSlot: MatchSpot *
		 RoomName: Text
		 Players: Text
		RankingSlot: RankingPlayerSpot *
		 Position: Text
		 Username: Text
		 Level: Text
		 Kills: Text
		 Deaths: Text
		""";

	/// <summary>
	/// Car and Helicopter are prefabs that the two spawn points hand out; EnemyCar, Tank and Jet
	/// stand in the scene from the start.
	/// </summary>
	const string Match = """
		Optimization: GameOptimization
		Room: RoomMultiplayerMenu
		Vehicles: VehicleHandler
		CarPoint: VehicleSpawn @0,0,20
		HeliPoint: VehicleSpawn @30,0,20
		Car: PhotonView VehicleBehaviour VehicleDamage BoxCollider *
		 turret: @0,2,0
		 All Audio Sources
		Helicopter: PhotonView HelicopterBehaviour VehicleDamage BoxCollider *
		EnemyCar: PhotonView VehicleBehaviour VehicleDamage BoxCollider @-30,0,20
		 turret: @0,2,0
		Tank: PhotonView VehicleBehaviour VehicleDamage BoxCollider LevelRequirement @-60,0,20
		 turret: @0,2,0
		Jet: PhotonView HelicopterBehaviour VehicleDamage BoxCollider DemoRequirement @60,0,20
		House: BoxCollider Renderer DynamicRendererBehaviour @0,0,60
		Tower: BoxCollider Renderer DynamicRendererBehaviour @0,0,-60
		Player: CharacterController PhotonView PlayerNetworkController @0,1,0
		 PlayerCamera: Camera VehicleDetector CameraBob FPSMouseLook @0,0.6,0
		  WeaponHolder: WeaponManager
		   Rifle: PlayerWeapon
		HUD: IngameFeedback
		 Panel: -
		  Message: Text
		Loadout
		""";

	/// <summary>
	/// Every component type of the engine's and the game's assemblies, keyed by plain name; two
	/// such types with one name make this throw on first use, and a tree word that is no key here
	/// throws in Tree.
	/// </summary>
	static readonly Dictionary<string, Type> types = typeof(GameObject).Assembly.GetTypes().Concat(typeof(LoginInterface).Assembly.GetTypes())
		.Where(t => typeof(Component).IsAssignableFrom(t)).ToDictionary(t => t.Name);

	/// <summary>
	/// Order matters: trees first, then values set by hand, and the filling by name last, which
	/// touches only fields still null, so hand-set ones such as SelectedWeapon stay.
	/// </summary>
	public static void Build(string name)
	{
		scene = new List<GameObject>();
		Tree(Common, null);
		Tree(name == "Main" ? Main : Match, null);
		GameResources resources = Get<GameResources>();
		resources.RankSprites = Enumerable.Range(1, 10).Select(i => Art("rank" + i)).ToArray();
		resources.GameWeapons = new List<Weapon>
		{
			new Weapon { Name = "Rifle", LevelRequired = 1, AddOnStart = true },
			new Weapon { Name = "Pistol", LevelRequired = 1, AddOnStart = true },
			new Weapon { Name = "Shotgun", LevelRequired = 1 },
			new Weapon { Name = "Sniper", LevelRequired = 5 },
			new Weapon { Name = "Rocket", LevelRequired = 1 },
		};
		// One slot per weapon, placed under the first object named Loadout, which both scenes
		// have.
		for (int i = 0; i < resources.GameWeapons.Count; i++)
		{
			Weapon weapon = resources.GameWeapons[i];
			weapon.Icon = Art(weapon.Name.ToLower());
			// For the rocket the first line is "RocketSlot: Image WeaponSlot LevelRequirement
			// DemoRequirement", with children Ico and Lock; Tree returns the slot, already under
			// Loadout.
			GameObject slot = Tree(weapon.Name + "Slot: Image WeaponSlot LevelRequirement" + (weapon.Name == "Rocket" ? " DemoRequirement" : "") + "\n Ico: Image\n Lock", Obj("Loadout"));
			WeaponSlot weaponSlot = slot.GetComponent<WeaponSlot>();
			// The slot's id is the weapon's index in GameWeapons.
			weaponSlot.WeaponId = i;
			weaponSlot.selected = Art("slot-selected");
			weaponSlot.unselected = Art("slot-unselected");
			weaponSlot.locked = Art("slot-locked");
			slot.GetComponent<LevelRequirement>().Level = weapon.LevelRequired;
			if (slot.GetComponent<DemoRequirement>() is DemoRequirement demo)
				demo.Requirement = "Full version only";
		}
		if (name == "Main")
		{
			Get<Authentication>().ServerAddress = ServerAddress;
			ConnectMenu menu = Get<ConnectMenu>();
			menu.newRoomName = "Quick Match";
			// Each map gets a blank 256x128 preview named after it, as desert-preview.
			menu.allMaps = new[] { "Desert", "Harbor", "Mountain" }.Select(m => new Map { mapName = m, mapPreview = new Texture2D(256, 128) { name = m.ToLower() + "-preview" } }).ToList();
			Obj("RoundTime").GetComponent<IntegerSettingController>().Value = 10;
			Obj("MaxPlayers").GetComponent<IntegerSettingController>().Value = 8;
			Obj("Sensitivity").GetComponent<Slider>().maxValue = 10f;
		}
		else
			BuildMatch();
		// Each public instance field of a GameObject or Component type that is still null is
		// filled by name.
		foreach (GameObject go in scene)
			foreach (MonoBehaviour component in go.GetComponents<MonoBehaviour>())
				foreach (FieldInfo field in component.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
					if (field.GetValue(component) == null && (field.FieldType == typeof(GameObject) || typeof(Component).IsAssignableFrom(field.FieldType)))
					{
						// Objects below the component's own object come first, Skip(1) leaving
						// that object out, then the whole scene in creation order;
						// Settings.Sensitivity so finds the lobby's slider in Main and nothing in
						// Match.
						GameObject found = Below(go.transform).Skip(1).Concat(scene).FirstOrDefault(g => g.name == field.Name);
						// For a component field, the first component of the field's type on that
						// object; when the first object of the name has none, the field stays null
						// and no later object of that name is tried.
						object value = field.FieldType == typeof(GameObject) ? found : found?.GetComponents<Component>().FirstOrDefault(field.FieldType.IsInstanceOfType);
						if (value != null)
							field.SetValue(component, value);
					}
	}

	static void BuildMatch()
	{
		RoomMultiplayerMenu room = Get<RoomMultiplayerMenu>();
		room.team_1 = new Team { teamName = "Red" };
		room.team_2 = new Team { teamName = "Blue" };
		Get<VehicleHandler>().SpawnPoints = new List<VehicleSpawnPoint>
		{
			new VehicleSpawnPoint { point = Obj("CarPoint").transform, team = 0 },
			new VehicleSpawnPoint { point = Obj("HeliPoint").transform, team = 1 },
		};
		Obj("CarPoint").GetComponent<VehicleSpawn>().VehicleToSpawn = Obj("Car");
		Obj("HeliPoint").GetComponent<VehicleSpawn>().VehicleToSpawn = Obj("Helicopter");
		foreach (DrivableVehicle vehicle in scene.Select(g => g.GetComponent<DrivableVehicle>()).Where(v => v != null))
		{
			// The kind follows the class: the Tank counts as a Car and the Jet as a Helicopter.
			vehicle.kind = new VehicleKind { name = vehicle is VehicleBehaviour ? "Car" : "Helicopter" };
			// Only EnemyCar is Blue; every other vehicle, the prefabs too, is Red.
			vehicle.teamName = vehicle.name == "EnemyCar" ? "Blue" : "Red";
			// Every vehicle's box is 2.5 wide, 2 high and 4.5 long, centred 1 up.
			vehicle.GetComponent<BoxCollider>().center = new Vector3(0f, 1f, 0f);
			vehicle.GetComponent<BoxCollider>().size = new Vector3(2.5f, 2f, 4.5f);
		}
		Obj("Tank").GetComponent<LevelRequirement>().Level = 5;
		Obj("Jet").GetComponent<DemoRequirement>().Requirement = "Full version only";
		foreach (DynamicRendererBehaviour building in scene.Select(g => g.GetComponent<DynamicRendererBehaviour>()).Where(b => b != null))
		{
			// Each building's collider is a 3-unit cube centred 1.5 up.
			building.mainCollider = building.GetComponent<BoxCollider>();
			building.mainCollider.center = new Vector3(0f, 1.5f, 0f);
			building.mainCollider.size = new Vector3(3f, 3f, 3f);
		}
		// The tag lets Camera.main, used by Host's look line, find this camera.
		Obj("PlayerCamera").tag = "MainCamera";
		Obj("PlayerCamera").GetComponent<VehicleDetector>().ObjectsToDisableWhenUsingVehicle = new List<GameObject> { Obj("WeaponHolder") };
		Obj("WeaponHolder").GetComponent<WeaponManager>().SelectedWeapon = Obj("Rifle").GetComponent<PlayerWeapon>();
	}

	/// <summary>
	/// path[0] is the given parent, which may be null, and path[k + 1] the latest object at depth
	/// k.
	/// </summary>
	static GameObject Tree(string tree, GameObject parent)
	{
		List<GameObject> path = new List<GameObject> { parent };
		foreach (string line in tree.Split('\n', StringSplitOptions.RemoveEmptyEntries))
		{
			// Depth counts leading spaces; the raw literal already drops the indent of its closing
			// quotes, so a top line has depth 0.
			int depth = line.Length - line.TrimStart().Length;
			// The added colon gives a second part even for a bare name such as Loadout or All
			// Audio Sources; names may hold spaces, since only the colon splits them.
			string[] parts = (line.Trim() + ":").Split(':');
			string[] words = parts[1].Split(' ', StringSplitOptions.RemoveEmptyEntries);
			GameObject go = new GameObject(parts[0]) { isPrefab = words.Contains("*") };
			go.SetActive(!words.Contains("-"));
			// Keeps depth + 1 entries, so path[depth] is the parent: Username at depth 2 under
			// Login and Main sees [parent, Login, Main]. A line may be at most one level deeper
			// than the line before it.
			path.RemoveRange(depth + 1, path.Count - depth - 1);
			if (path[depth] != null)
				go.transform.SetParent(path[depth].transform);
			path.Add(go);
			scene.Add(go);
			foreach (string word in words)
			{
				// "@0,0.6,0" sets local position (0, 0.6, 0), relative to the parent set above.
				if (word.StartsWith('@'))
				{
					float[] p = word.Substring(1).Split(',').Select(v => float.Parse(v, CultureInfo.InvariantCulture)).ToArray();
					go.transform.localPosition = new Vector3(p[0], p[1], p[2]);
				}
				else if (word != "-" && word != "*")
					go.AddComponent(types[word]);
			}
		}
		// The latest top-level object, which for a tree with one root, such as a weapon slot, is
		// that root.
		return path[1];
	}

	/// <summary>
	/// The object itself, then everything below it, each before its own children.
	/// </summary>
	static IEnumerable<GameObject> Below(Transform t) => new[] { t.gameObject }.Concat(t.Cast<Transform>().SelectMany(Below));
	/// <summary>
	/// First object of the name in creation order; throws when there is none.
	/// </summary>
	static GameObject Obj(string name) => scene.First(g => g.name == name);
	/// <summary>
	/// First component of type T in creation order; throws when there is none.
	/// </summary>
	static T Get<T>() => scene.Select(g => g.GetComponent<T>()).First(c => c != null);
	/// <summary>
	/// A 64x64 sprite whose texture carries the given name.
	/// </summary>
	static Sprite Art(string name) => Sprite.Create(new Texture2D(64, 64) { name = name }, new Rect(0f, 0f, 64f, 64f), new Vector2(0f, 0f));
}
