/*
 * Keeps the scene's spawn-point and vehicle lists and, on the master client only, spawns one
 * vehicle per spawn point at start. VehicleSpawn reads `Vehicles` to keep respawns clear of
 * existing vehicles.
 */
using System.Collections.Generic;
using UnityEngine;

public class VehicleHandler : MonoBehaviour
{
	public static VehicleHandler instance;

	public List<VehicleSpawnPoint> SpawnPoints = new List<VehicleSpawnPoint>();

	public List<VehicleDamage> Vehicles = new List<VehicleDamage>();

	private void Awake()
	{
		instance = this;
	}

	private void Start()
	{
		// Only the master client spawns, because scene objects are instantiated once for the whole
		// room.
		if (PhotonNetwork.isMasterClient)
		{
			InitializeSpawner();
		}
	}

	public void InitializeSpawner()
	{
		foreach (VehicleSpawnPoint point in SpawnPoints)
		{
			point.point.GetComponent<VehicleSpawn>().Spawn(point.team);
			// IsBusy is set after each spawn; nothing here clears or reads it.
			point.IsBusy = true;
		}
	}

	private void OnDrawGizmos()
	{
		for (int i = 0; i < SpawnPoints.Count; i++)
		{
			Gizmos.color = Color.yellow;
			Gizmos.DrawWireSphere(SpawnPoints[i].point.position, 1f);
			Gizmos.DrawLine(SpawnPoints[i].point.position, SpawnPoints[i].point.position + Vector3.up * 5f);
		}
	}
}
