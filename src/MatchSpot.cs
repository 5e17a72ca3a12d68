/*
 * Fills one room row: its name and players as count/max, e.g. 3/8.
 */
using UnityEngine;
using UnityEngine.UI;

public class MatchSpot : MonoBehaviour
{
	public Text RoomName, Players;

	public void Feed(RoomInfo room)
	{
		RoomName.text = room.name;
		Players.text = room.playerCount + "/" + room.maxPlayers;
	}
}
