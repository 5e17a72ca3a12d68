public class PlayerNetworkController : Photon.PunBehaviour
{
	// Seats this player in the vehicle with that view: its camera turns into that vehicle's chase camera.
	[PunRPC]
	void SetOnVehicle(int viewID)
	{
		PhotonView view = PhotonView.Find(viewID);
		VehicleDetector detector = GetComponentInChildren<VehicleDetector>();
		detector.CurrentVehicle = view.transform;
		detector.mode = view.GetComponent<VehicleBehaviour>() != null ? CameraMode.VehicleChase : CameraMode.HelicopterChase;
	}
}
