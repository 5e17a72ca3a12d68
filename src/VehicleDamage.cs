/*
 * Lists the vehicle with VehicleHandler while it lives and, when destroyed, tells its spawn point,
 * if any.
 */
using UnityEngine;

public class VehicleDamage : MonoBehaviour
{
	void Start()
	{
		VehicleHandler.instance.Vehicles.Add(this);
	}

	void OnDestroy()
	{
		VehicleHandler.instance.Vehicles.Remove(this);
		VehicleSpawn origin = GetComponent<DrivableVehicle>().origin;
		if(origin != null)
			origin.NotifyVehicleDestroyed();
	}
}
