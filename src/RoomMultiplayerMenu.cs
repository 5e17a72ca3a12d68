/*
 * Holds the match's two teams and the local player's vehicles; JoinTeam stores a team name in the
 * player's custom properties, 0 giving team_1 and any other number team_2.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RoomMultiplayerMenu : MonoBehaviour
{
	public static RoomMultiplayerMenu instance;
	public bool AllowVehicleStealing;
	public Team team_1, team_2;
	public List<VehicleKind> ActiveVehicles = new List<VehicleKind>(); // the local player's vehicles

	void Awake()
	{
		instance = this;
	}

	public void JoinTeam(int team)
	{
		PhotonNetwork.player.SetCustomProperties(new Hashtable { { "TeamName", team == 0 ? team_1.teamName : team_2.teamName } });
	}
}

[System.Serializable]
public class Team
{
	public string teamName;
}
