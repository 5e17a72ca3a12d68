// Stand-in for Photon PUN (classic API) and its server: one client, so it is the master; the lobby's
// room list holds other players' rooms, which the host opens with AddRoom.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace Photon
{
	public class PunBehaviour : UnityEngine.MonoBehaviour
	{
		public PhotonView photonView => GetComponent<PhotonView>();
		public virtual void OnJoinedLobby() { }
		public virtual void OnReceivedRoomListUpdate() { }
	}
}

public static class PhotonNetwork
{
	static readonly List<RoomInfo> rooms = new List<RoomInfo>();
	public static PhotonPlayer player = new PhotonPlayer();
	public static bool isMasterClient => true;
	public static string CloudRegion { get; private set; }
	public static int countOfPlayersInRooms => rooms.Sum(r => r.playerCount);

	public static bool ConnectToRegion(string region, string gameVersion)
	{
		CloudRegion = region;
		Notify(p => p.OnJoinedLobby());
		return true;
	}

	public static RoomInfo[] GetRoomList() => rooms.ToArray();

	/// <summary>Host side: another player opens a room; the lobby hears of it.</summary>
	public static void AddRoom(string name, int players, int max)
	{
		rooms.Add(new RoomInfo { name = name, playerCount = players, maxPlayers = max });
		Notify(p => p.OnReceivedRoomListUpdate());
	}

	/// <summary>Host side: every other player's room closes.</summary>
	public static void ClearRooms() => rooms.Clear();

	static void Notify(Action<Photon.PunBehaviour> callback)
	{
		foreach (Photon.PunBehaviour behaviour in UnityEngine.Object.FindObjectsOfType<Photon.PunBehaviour>())
			callback(behaviour);
	}

	// A copy of the prefab of that name, owned by the room; its views get new ids as they wake.
	public static GameObject InstantiateSceneObject(string prefabName, Vector3 position, Quaternion rotation, byte group, object[] data) =>
		UnityEngine.Object.Instantiate(GameObject.all.First(g => g.isPrefab && g.name == prefabName), position, rotation);
}

public class PhotonPlayer
{
	public string name;
	public int ID = 1;
	public Hashtable customProperties = new Hashtable();

	public void SetCustomProperties(Hashtable propertiesToSet)
	{
		foreach (DictionaryEntry entry in propertiesToSet)
			customProperties[entry.Key] = entry.Value;
	}
}

public class RoomInfo
{
	public string name;
	public int playerCount, maxPlayers;
}

public enum PhotonTargets
{
	AllViaServer,
}

[AttributeUsage(AttributeTargets.Method)]
public class PunRPC : Attribute { }

public class PhotonView : UnityEngine.MonoBehaviour
{
	static int lastViewID;
	public int viewID;
	/// <summary>The owning player's ID; 0 for an object of the room, which the master runs.</summary>
	public int ownerId;

	public bool isMine => ownerId == PhotonNetwork.player.ID || ownerId == 0 && PhotonNetwork.isMasterClient;

	void Awake()
	{
		if (viewID == 0)
			viewID = ++lastViewID;
	}

	public static PhotonView Find(int viewID) => UnityEngine.Object.FindObjectsOfType<PhotonView>().FirstOrDefault(v => v.viewID == viewID);

	// With no other client to ask, the server hands the view over at once.
	public void RequestOwnership() => ownerId = PhotonNetwork.player.ID;

	// Every client here is this one: the [PunRPC] method of that name runs on this object.
	public void RPC(string methodName, PhotonTargets target, params object[] parameters)
	{
		foreach (UnityEngine.MonoBehaviour behaviour in gameObject.GetComponents<UnityEngine.MonoBehaviour>())
		{
			MethodInfo method = behaviour.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (method != null && method.IsDefined(typeof(PunRPC)))
				method.Invoke(behaviour, parameters);
		}
	}
}
