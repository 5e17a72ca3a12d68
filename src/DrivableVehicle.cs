using ControlFreak2;
using UnityEngine;

/// <summary>
/// What cars and helicopters share: boarding, the chase offsets handed to the player's camera, and
/// leaving with E.
/// </summary>
public abstract class DrivableVehicle : Photon.PunBehaviour
{
	public VehicleKind kind;
	public string teamName;
	public VehicleSpawn origin;
	public bool IsBeingDriven;
	public GameObject PlayerInside;

	public float ForwardOffset = 7f, HorizontalOffset, VerticalOffset = 3f;
	public float AltForwardOffset = 3f, AltHorizontalOffset = -1f, AltVerticalOffset = 1.5f;

	private int enteredFrame;

	public void EnterVehicle()
	{
		IsBeingDriven = true;
		enteredFrame = Time.frameCount;
		// Held while this vehicle lives, so the player may take no other of its kind.
		if(RoomMultiplayerMenu.instance.ActiveVehicles.Find(v => v.actor == gameObject) == null)
			RoomMultiplayerMenu.instance.ActiveVehicles.Add(new VehicleKind { name = kind.name, actor = gameObject });
		VehicleDetector detector = VehicleDetector.instance;
		detector.VehicleForwardOffset = ForwardOffset;
		detector.VehicleHorizontalOffset = HorizontalOffset;
		detector.VehicleVerticalOffset = VerticalOffset;
		detector.AltVehicleForwardOffset = AltForwardOffset;
		detector.AltVehicleHorizontalOffset = AltHorizontalOffset;
		detector.AltVehicleVerticalOffset = AltVerticalOffset;
	}

	void Update()
	{
		// The press that boarded does not also leave.
		if(IsBeingDriven && photonView.isMine && Time.frameCount > enteredFrame && CF2Input.GetKeyDown(KeyCode.E))
			ExitVehicle();
	}

	public void ExitVehicle()
	{
		VehicleDetector detector = PlayerInside.transform.GetComponentInChildren<VehicleDetector>();
		IsBeingDriven = false;
		PlayerInside = null;
		detector.mode = CameraMode.OnFoot;
		detector.CurrentVehicle = null;
		detector.transform.localPosition = detector.OriginalPos;
		detector.transform.rotation = detector.OriginalRot;
		detector.controller.enabled = true;
		detector.GetComponent<FPSMouseLook>().enabled = true;
		// Starts the detector's guard, so this press does not board again.
		detector.TimeSinceExittedVehicle = 0f;
	}

	void OnDestroy()
	{
		RoomMultiplayerMenu.instance.ActiveVehicles.RemoveAll(v => v.actor == gameObject);
		// A vehicle destroyed under its driver puts the driver out, unless the scene is unloading.
		if(IsBeingDriven && PlayerInside != null)
			ExitVehicle();
	}
}
