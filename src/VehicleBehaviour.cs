using UnityEngine;

public class VehicleBehaviour : DrivableVehicle
{
	public Transform turret; // the chase camera follows it
}
