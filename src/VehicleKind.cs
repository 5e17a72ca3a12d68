/*
 * A vehicle kind's name and, for the local player's held vehicles, the vehicle object.
 */
using UnityEngine;

[System.Serializable]
public class VehicleKind
{
	public string name;
	public GameObject actor;
}
