// The player's part: starts the account web service's stand-in and takes the player's input lines
// (see README.md): loading scenes, running frames, typing, clicking, keys, the mouse, and showing objects.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Host
{
	/// <summary>
	/// Set by Start; Program disposes it after the last input line.
	/// </summary>
	public static AccountServer Server;

	// The service keeps its accounts in storeFile, which starts as a copy of accounts.txt.
	public static void Start(string storeFile)
	{
		// Only the first run copies accounts.txt from the program's folder; later runs keep the
		// accounts already stored.
		if (!File.Exists(storeFile))
		{
			// File.Copy needs the folder to exist.
			Directory.CreateDirectory(Path.GetDirectoryName(storeFile));
			File.Copy(Path.Combine(AppContext.BaseDirectory, "accounts.txt"), storeFile);
		}
		// Port 0 lets the system pick a free port; the listener is stopped only to free that port
		// for the account server at the same address.
		TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		Scenes.ServerAddress = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
		probe.Stop();
		Server = new AccountServer(Scenes.ServerAddress, storeFile);
		// Set after ServerAddress, which Scenes.Build copies into Authentication when it builds
		// Main.
		SceneManager.SceneBuilder = Scenes.Build;
	}

	public static void Run(string line)
	{
		// Words are split on single spaces, so a doubled space makes an empty word.
		string[] w = line.Trim().Split(' ');
		float Number(int i) => float.Parse(w[i], CultureInfo.InvariantCulture);
		switch (w[0])
		{
			case "scene":
				SceneManager.LoadScene(w[1]);
				break;
			case "frames":
			case "wait":
				// wait takes seconds at 60 frames each, so "wait 1.5" runs 90 frames; frames takes
				// a count and drops any fraction, so "frames 2.7" runs 2.
				for (int i = w[0] == "wait" ? (int)MathF.Round(Number(1) * 60f) : (int)Number(1); i > 0; i--)
					EngineLoop.RunFrame();
				break;
			case "type":
				// Everything after the object's name, joined again: "type Username Bob Smith"
				// enters "Bob Smith".
				string text = string.Join(" ", w.Skip(2));
				GameObject field = Find(w[1]);
				// A slider gets the text as a number; any other object must hold an InputField.
				if (field.GetComponent<Slider>() is Slider slider)
					slider.value = float.Parse(text, CultureInfo.InvariantCulture);
				else
					field.GetComponent<InputField>().text = text;
				break;
			case "call":
				string[] target = w[1].Split('.');
				// "call Type.Method" takes the first component of that type name on an active
				// object; GetMethod sees public methods only, and a third word is passed as the
				// one int argument, as in "call RoomMultiplayerMenu.JoinTeam 1".
				MonoBehaviour behaviour = EngineLoop.Objects.Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<MonoBehaviour>()).First(b => b.GetType().Name == target[0]);
				MethodInfo method = behaviour.GetType().GetMethod(target[1]);
				method.Invoke(behaviour, w.Length > 2 ? new object[] { int.Parse(w[2]) } : null);
				break;
			case "click":
				// Every click handler on the object is called, each with a new event.
				foreach (IPointerClickHandler handler in Find(w[1]).GetComponents<IPointerClickHandler>())
					handler.OnPointerClick(new PointerEventData());
				break;
			case "key":
				// The key is named as in KeyCode, such as E.
				Input.KeysDown.Add(Enum.Parse<KeyCode>(w[1]));
				break;
			case "button":
				Input.ButtonsDown.Add(int.Parse(w[1]));
				break;
			case "move":
				Input.MouseX = Number(1);
				Input.MouseY = Number(2);
				break;
			case "look":
				Look(Find(w[1]).transform);
				break;
			case "destroy":
				UnityEngine.Object.Destroy(Find(w[1]));
				break;
			case "room":
				// Given as name, players and maximum: "room Arena 3 8".
				PhotonNetwork.AddRoom(w[1], int.Parse(w[2]), int.Parse(w[3]));
				break;
			case "sound":
				// The clip lasts the second number in seconds at 44100 samples a second: 2 gives
				// 88200 samples.
				AudioClip clip = AudioClip.Create("blank", (int)(Number(2) * 44100f), 1, 44100, false);
				RCCCreateAudioSource.NewAudioSource(Find(w[1]), "Sound", 5f, 100f, 1f, clip, false, true, true);
				break;
			case "show":
				Show(Find(w[1]).transform, "");
				break;
			default:
				// Empty lines and lines starting with # are passed over; any other unknown word
				// stops the run with an exception.
				if (w[0] != "" && !w[0].StartsWith('#'))
					throw new ArgumentException("Unknown line: " + line);
				break;
		}
	}

	/// <summary>
	/// Matches any object of the name, active or not, and takes the first in EngineLoop.Objects.
	/// </summary>
	public static GameObject Find(string name) =>
		EngineLoop.Objects.FirstOrDefault(g => g.name == name) ?? throw new ArgumentException("No object named " + name);

	// Walks up to four units from the object, on the line from where the player stands, and looks at it.
	static void Look(Transform target)
	{
		Transform camera = Camera.main.transform, player = camera.root;
		// Only the horizontal direction counts, so the player keeps its height.
		Vector3 away = player.position - target.position;
		away.y = 0f;
		// Player at (0,0,10) and target at (0,0,0) give away (0,0,10) and a standing point of
		// (0,0,4).
		Vector3 standing = target.position + away.normalized * 4f;
		player.position = new Vector3(standing.x, player.position.y, standing.z);
		// Taken after the move, since the camera moves with its root.
		Vector3 view = target.position - camera.position;
		// Pitch is negated because a positive x angle turns the view down; yaw is 0 facing +z. A
		// target 1 up and 1 ahead gives pitch -45 and yaw 0.
		float pitch = -MathF.Atan2(view.y, MathF.Sqrt(view.x * view.x + view.z * view.z)), yaw = MathF.Atan2(view.x, view.z);
		camera.rotation = Quaternion.Euler(pitch * Mathf.Rad2Deg, yaw * Mathf.Rad2Deg, 0f);
	}

	static void Show(Transform t, string indent)
	{
		GameObject go = t.gameObject;
		// Name, "(off)" when the object's own active flag is false, then what Describe gives for
		// each component.
		Console.WriteLine(indent + go.name + (go.activeSelf ? "" : " (off)") + string.Concat(go.GetComponents<Component>().Select(Describe)));
		// Children follow, two spaces further in.
		foreach (Transform child in t)
			Show(child, indent + "  ");
	}

	/// <summary>
	/// The first matching arm wins, so cars and helicopters show their kind, team and place through
	/// DrivableVehicle; components of no listed type add nothing. Newlines in a Text are escaped so
	/// each object stays on one line.
	/// </summary>
	static string Describe(Component c) => c switch
	{
		Text text => " | text \"" + text.text.Replace("\n", "\\n") + "\"",
		InputField field => " | field \"" + field.text + "\"",
		Slider slider => FormattableString.Invariant($" | slider {slider.value:0.##} of {slider.maxValue:0.##}"),
		Image image => " | sprite " + (image.sprite?.name ?? "none"),
		Renderer renderer => " | renderer " + (renderer.enabled ? "on" : "off"),
		Camera camera => FormattableString.Invariant($" | camera at {c.transform.position} turned {c.transform.eulerAngles} fov {camera.fieldOfView:0.#}"),
		AudioSource audio => FormattableString.Invariant($" | audio {audio.clip?.name} {audio.clip?.length:0.##} s {(audio.isPlaying ? "playing" : "stopped")}, 3D {audio.spatialBlend} at {c.transform.position}"),
		DrivableVehicle vehicle => " | " + vehicle.kind?.name + " of " + vehicle.teamName + " at " + c.transform.position + (vehicle.IsBeingDriven ? ", driven" : ""),
		VehicleDetector detector => " | " + detector.mode,
		VehicleHandler handler => " | " + handler.Vehicles.Count + " vehicles",
		_ => "",
	};
}
