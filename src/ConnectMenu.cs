using System.Collections.Generic;
using UnityEngine;

public class ConnectMenu : Photon.PunBehaviour
{
	public static ConnectMenu instance;
	public string Region = "eu";
	public string GameVersion = "1.0";
	public string regionConnected;
	public RoomInfo[] allRooms = new RoomInfo[0];
	public string newRoomName;
	public int selectedMap;
	public List<Map> allMaps = new List<Map>();
	public List<Weapon> Loadout = new List<Weapon>();

	void Awake()
	{
		// Lives on into the match; the copy that comes with "Main" loading again replaces it.
		if(instance != null)
			Destroy(instance.gameObject);
		instance = this;
		DontDestroyOnLoad(gameObject);
	}

	void Start()
	{
		// A weapon is in the loadout when its slot was saved with its id or, with nothing saved for
		// it, when it is added on start.
		List<Weapon> weapons = GameResources.instance.GameWeapons;
		for(int i = 0; i < weapons.Count; i++)
		{
			if(PlayerPrefs.GetInt("loadoutslot_" + i, weapons[i].AddOnStart ? i : -1) == i)
				Loadout.Add(weapons[i]);
		}
		PhotonNetwork.ConnectToRegion(Region, GameVersion);
	}

	public override void OnJoinedLobby()
	{
		regionConnected = PhotonNetwork.CloudRegion;
		allRooms = PhotonNetwork.GetRoomList();
	}

	public override void OnReceivedRoomListUpdate()
	{
		allRooms = PhotonNetwork.GetRoomList();
	}
}

[System.Serializable]
public class Map
{
	public string mapName;
	public Texture2D mapPreview;
}
