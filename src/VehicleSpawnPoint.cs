/*
 * Inspector data for one spawn location: its transform, a busy flag set after spawning, and a team
 * slot of 0 or 1.
 */
using System;
using UnityEngine;

[Serializable]
public class VehicleSpawnPoint
{
	public Transform point;

	public bool IsBusy;

	[Range(0f, 1f)]
	public int team;
}
