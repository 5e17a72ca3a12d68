/*
 * Spawns this point's vehicle as a networked scene object, gives it the team name for its slot,
 * and links it back to this spawner. On the master client, Update tries to spawn again each time
 * the timer fills, skipping the attempt while a listed vehicle is within 10 units.
 */
using UnityEngine;

public class VehicleSpawn : MonoBehaviour
{
	public GameObject VehicleToSpawn;

	public float TimeToRespawnAfterDestroy = 10f;

	private float timer;

	private bool Destroyed;

	private int LastSavedTeam;

	public void Spawn(int team)
	{
		LastSavedTeam = team;
		// Instantiated by prefab name, so the prefab must be findable by that name for Photon to
		// spawn it.
		GameObject go = PhotonNetwork.InstantiateSceneObject(VehicleToSpawn.name, transform.position, transform.rotation, 0, null);
		VehicleBehaviour vehicle = go.GetComponent<VehicleBehaviour>();
		HelicopterBehaviour helicopter = go.GetComponent<HelicopterBehaviour>();
		if (vehicle != null)
		{
			vehicle.origin = GetComponent<VehicleSpawn>();
			// Team 0 maps to team_1 and any other value to team_2.
			if (team == 0)
			{
				vehicle.teamName = RoomMultiplayerMenu.instance.team_1.teamName;
			}
			else
			{
				vehicle.teamName = RoomMultiplayerMenu.instance.team_2.teamName;
			}
		}
		if (helicopter != null)
		{
			helicopter.origin = GetComponent<VehicleSpawn>();
			if (team == 0)
			{
				helicopter.teamName = RoomMultiplayerMenu.instance.team_1.teamName;
			}
			else
			{
				helicopter.teamName = RoomMultiplayerMenu.instance.team_2.teamName;
			}
		}
	}

	private void Update()
	{
		if (!PhotonNetwork.isMasterClient)
		{
			return;
		}
		bool canSpawn = true;

		// Any tracked vehicle within 10 units blocks this spawn attempt, though the timer still
		// resets.
		for (int i = 0; i < VehicleHandler.instance.Vehicles.Count; i++)
		{
			if (Vector3.Distance(VehicleHandler.instance.Vehicles[i].transform.position, transform.position) <= 10f)
			{
				canSpawn = false;
				break;
			}
		}

		timer += Time.deltaTime;
		// With the default of 10 seconds, an attempt is made about every 10 seconds; a blocked
		// attempt waits a full period before the next.
		if (timer >= TimeToRespawnAfterDestroy)
		{
			if (canSpawn)
			{
				Spawn(LastSavedTeam);
			}
			timer = 0f;
		}
	}

	public void NotifyVehicleDestroyed()
	{
		if (PhotonNetwork.isMasterClient)
		{
			timer = 0f;
			Destroyed = true;
		}
	}
}
