/*
 * Runs the local player's interaction camera, switching between on-foot vehicle boarding and
 * chase-camera control depending on `mode`. On foot, each frame it restores on-foot objects and
 * camera bob, raycasts forward, and shows an enter prompt for a free ground vehicle or helicopter.
 * Pressing E boards it once level, team or stealing rules, a short exit cooldown and the
 * one-active-vehicle rule pass. An owned vehicle is boarded at once; otherwise ownership is
 * requested and `EnterAfterTransfer` retries later. In chase modes it hides those objects, toggles
 * aim with right mouse, turns mouse input into pitch and yaw, and places the camera behind the
 * turret or helicopter.
 */
using System.Collections;
using System.Collections.Generic;
using Photon;
using UnityEngine;
using UnityEngine.SceneManagement;
using ControlFreak2;
public class VehicleDetector : MonoBehaviour
{
	/// <summary>
	/// Set in Awake, so with several instances the last one to wake is the one reached through
	/// here.
	/// </summary>
	public static VehicleDetector instance;

	[HideInInspector]
	public Vector3 OriginalPos;

	[HideInInspector]
	public Quaternion OriginalRot;

	private CameraBob camBob;

	[HideInInspector]
	public CharacterController controller;

	private WeaponManager wepManager;

	/// <summary>
	/// Reach of the forward raycast in world units; anything further away gets no prompt and closes
	/// the feedback.
	/// </summary>
	private float maxInteractDistance = 7f;

	/// <summary>
	/// Read from the main camera in Awake; the aim-off branches ease the field of view back toward
	/// this value.
	/// </summary>
	private float originalFoV;

	/// <summary>
	/// Kept in step with the mode every frame: activated on foot and deactivated in either chase
	/// mode, touching only objects whose state differs.
	/// </summary>
	public List<GameObject> ObjectsToDisableWhenUsingVehicle;

	public CameraMode mode;

	public Transform CurrentVehicle;

	/// <summary>
	/// Toggled between 0 and 1 by right mouse in chase modes; 1 selects the Alt offsets and a 30
	/// degree field of view.
	/// </summary>
	private int CurrentAim;

	/// <summary>
	/// Only ever incremented here; while it is under 0.25 seconds an E press is ignored, so setting
	/// it to zero blocks boarding for a quarter second.
	/// </summary>
	public float TimeSinceExittedVehicle;

	[HideInInspector]
	public float VehicleForwardOffset;

	[HideInInspector]
	public float VehicleHorizontalOffset;

	[HideInInspector]
	public float VehicleVerticalOffset;

	[HideInInspector]
	public float AltVehicleForwardOffset;

	[HideInInspector]
	public float AltVehicleHorizontalOffset;

	[HideInInspector]
	public float AltVehicleVerticalOffset;

	public float VerticalOffset = 7f;

	public float ChaseDistance = 7f;

	/// <summary>
	/// Accumulated pitch in degrees from vertical mouse movement, clamped differently per chase
	/// mode.
	/// </summary>
	private float x;

	/// <summary>
	/// Accumulated yaw in degrees; absolute for ground vehicles, relative to the helicopter heading
	/// in helicopter mode.
	/// </summary>
	private float y;

	private Vector3 LastHeliHitPoint;

	/// <summary>
	/// Needs a main camera to exist here, and a CameraBob below and a CharacterController above,
	/// since later code uses them without null checks.
	/// </summary>
	private void Awake()
	{
		OriginalPos = transform.localPosition;
		camBob = GetComponentInChildren<CameraBob>();
		controller = GetComponentInParent<CharacterController>();
		wepManager = GetComponentInChildren<WeaponManager>();
		originalFoV = Camera.main.fieldOfView;
		instance = this;
	}

	private void Update()
	{
		// Counted in every mode, including while inside a vehicle.
		TimeSinceExittedVehicle += Time.deltaTime;
		if (mode == CameraMode.OnFoot)
		{
			// While the selected weapon reloads, the whole on-foot pass is skipped, so prompts and
			// object states stay as they were.
			if (wepManager != null && wepManager.SelectedWeapon != null && wepManager.SelectedWeapon.isReload)
			{
				return;
			}
			camBob.enabled = true;
			for (int i = 0; i < ObjectsToDisableWhenUsingVehicle.Count; i++)
			{
				if (!ObjectsToDisableWhenUsingVehicle[i].activeInHierarchy)
				{
					ObjectsToDisableWhenUsingVehicle[i].SetActive(true);
				}
			}

			// A miss closes any open prompt, so the prompt vanishes as soon as the player looks
			// away.
			if (!Physics.Raycast(transform.position, transform.forward, out var hitInfo, maxInteractDistance))
			{
				IngameFeedback.instance.CloseFeedback();
				return;
			}
			// A demo requirement takes priority over everything else and shows its own text
			// instead of an enter prompt.
			if (hitInfo.collider.GetComponentInParent<DemoRequirement>() != null)
			{
				IngameFeedback.instance.ShowFeedback(hitInfo.collider.GetComponentInParent<DemoRequirement>().Requirement);
				return;
			}
			// With a level requirement, rank is checked first; only a high enough rank reaches the
			// boarding logic below.
			LevelRequirement lvlReq = hitInfo.collider.GetComponentInParent<LevelRequirement>();
			if (lvlReq != null)
			{
				if (!AccountUtility.IsEnoughLevel(Authentication.instance.MyAccount, lvlReq.Level))
				{
					IngameFeedback.instance.ShowFeedback("Cannot use until Rank " + lvlReq.Level);
				}
				else
				{
					// Both are looked up because a hit collider may belong to either kind of
					// vehicle; a ground vehicle is checked first.
					VehicleBehaviour vehicle = hitInfo.collider.GetComponentInParent<VehicleBehaviour>();
					HelicopterBehaviour heli = hitInfo.collider.GetComponentInParent<HelicopterBehaviour>();
					// A vehicle someone already drives gets no prompt and falls through to the
					// helicopter check, then to closing the feedback.
					if (vehicle != null && !vehicle.IsBeingDriven)
					{
						// With stealing allowed, any team may board; without it, only a matching
						// team name reaches the E handling below.
						if (RoomMultiplayerMenu.instance.AllowVehicleStealing)
						{
							if (!IngameFeedback.instance.IsOpened)
							{
								IngameFeedback.instance.ShowFeedback("[E] To Enter");
							}
							// The prompt is shown every frame the vehicle is in view, but boarding
							// happens only on the frame E goes down.
							if (CF2Input.GetKeyDown(KeyCode.E))
							{
								// Pressing E inside the cooldown just returns, leaving the prompt
								// open for a later press.
								if (TimeSinceExittedVehicle < 0.25f)
								{
									return;
								}
								// Looks up an active vehicle of the same kind by name; if one
								// exists and is a different object, this boarding is refused. No
								// entry means none is active.
								VehicleKind kind = RoomMultiplayerMenu.instance.ActiveVehicles.Find(v => v.name == vehicle.kind.name);
								if (kind != null && kind.actor != vehicle.gameObject)
								{
									IngameFeedback.instance.ShowFeedback("Your other Vehicle is still active!");
								}
								else if (vehicle.photonView.isMine)
								{
									// The owned path: boarding, team claim, broadcast and
									// disabling the character controller all happen in this frame.
									vehicle.EnterVehicle();
									// Only the stealing branches claim the vehicle for the
									// player's team; the team-match branches below leave teamName
									// alone because it already matches.
									vehicle.teamName = (string)PhotonNetwork.player.customProperties["TeamName"];
									Debug.Log("photonView.RPC(SetOnVehicle vehicleBehaviour viewId " + vehicle.photonView.viewID, this);
									// Sent through the player's own view with the vehicle's view
									// ID, via the server, so every client, this one included, gets
									// the same call.
									transform.GetComponentInParent<PlayerNetworkController>().photonView.RPC("SetOnVehicle", PhotonTargets.AllViaServer, vehicle.photonView.viewID);
									vehicle.PlayerInside = transform.root.gameObject;
									// Turned off so the character controller does not fight the
									// vehicle for the player's transform while seated.
									controller.enabled = false;
									OriginalRot = transform.rotation;
								}
								else
								{
									// Ownership is not granted at once; EnterAfterTransfer waits a
									// second and boards only if the transfer happened and no one
									// drives the vehicle.
									vehicle.photonView.RequestOwnership();
									StartCoroutine(EnterAfterTransfer(vehicle.gameObject));
								}
							}
							return;
						}
						// Team names are compared as plain strings from the player's custom
						// properties.
						if (vehicle.teamName == (string)PhotonNetwork.player.customProperties["TeamName"])
						{
							if (!IngameFeedback.instance.IsOpened)
							{
								IngameFeedback.instance.ShowFeedback("[E] To Enter");
							}
							if (CF2Input.GetKeyDown(KeyCode.E))
							{
								if (TimeSinceExittedVehicle < 0.25f)
								{
									return;
								}
								VehicleKind kind = RoomMultiplayerMenu.instance.ActiveVehicles.Find(v => v.name == vehicle.kind.name);
								if (kind != null && kind.actor != vehicle.gameObject)
								{
									IngameFeedback.instance.ShowFeedback("Your other Vehicle is still active!");
								}
								else if (vehicle.photonView.isMine)
								{
									vehicle.EnterVehicle();
									Debug.Log("photonView.RPC(SetOnVehicle vehicleBehaviour viewId " + vehicle.photonView.viewID, this);
									transform.GetComponentInParent<PlayerNetworkController>().photonView.RPC("SetOnVehicle", PhotonTargets.AllViaServer, vehicle.photonView.viewID);
									vehicle.PlayerInside = transform.root.gameObject;
									controller.enabled = false;
									OriginalRot = transform.rotation;
								}
								else
								{
									vehicle.photonView.RequestOwnership();
									StartCoroutine(EnterAfterTransfer(vehicle.gameObject));
								}
							}
							return;
						}
						// A vehicle of another team with stealing off ends the frame here without
						// changing the feedback.
						return;
					}
					// Helicopters follow the same four branches as ground vehicles, using
					// HelicopterBehaviour for the same members.
					if (heli != null && !heli.IsBeingDriven)
					{
						if (RoomMultiplayerMenu.instance.AllowVehicleStealing)
						{
							if (!IngameFeedback.instance.IsOpened)
							{
								IngameFeedback.instance.ShowFeedback("[E] To Enter");
							}
							if (CF2Input.GetKeyDown(KeyCode.E))
							{
								if (TimeSinceExittedVehicle < 0.25f)
								{
									return;
								}
								VehicleKind kind = RoomMultiplayerMenu.instance.ActiveVehicles.Find(v => v.name == heli.kind.name);
								if (kind != null && kind.actor != heli.gameObject)
								{
									IngameFeedback.instance.ShowFeedback("Your other Vehicle is still active!");
								}
								else if (heli.photonView.isMine)
								{
									hitInfo.collider.GetComponentInParent<HelicopterBehaviour>().EnterVehicle();
									hitInfo.collider.GetComponentInParent<HelicopterBehaviour>().teamName = (string)PhotonNetwork.player.customProperties["TeamName"];
									transform.GetComponentInParent<PlayerNetworkController>().photonView.RPC("SetOnVehicle", PhotonTargets.AllViaServer, heli.photonView.viewID);
									heli.PlayerInside = transform.root.gameObject;
									controller.enabled = false;
									OriginalRot = transform.rotation;
								}
								else
								{
									heli.photonView.RequestOwnership();
									StartCoroutine(EnterAfterTransfer(heli.gameObject));
								}
							}
							return;
						}
						if (heli.teamName == (string)PhotonNetwork.player.customProperties["TeamName"])
						{
							if (!IngameFeedback.instance.IsOpened)
							{
								IngameFeedback.instance.ShowFeedback("[E] To Enter");
							}
							if (CF2Input.GetKeyDown(KeyCode.E) && !heli.IsBeingDriven)
							{
								if (TimeSinceExittedVehicle < 0.25f)
								{
									return;
								}
								VehicleKind kind = RoomMultiplayerMenu.instance.ActiveVehicles.Find(v => v.name == heli.kind.name);
								if (kind != null && kind.actor != heli.gameObject)
								{
									IngameFeedback.instance.ShowFeedback("Your other Vehicle is still active!");
								}
								else if (heli.photonView.isMine)
								{
									hitInfo.collider.GetComponentInParent<HelicopterBehaviour>().EnterVehicle();
									transform.GetComponentInParent<PlayerNetworkController>().photonView.RPC("SetOnVehicle", PhotonTargets.AllViaServer, heli.photonView.viewID);
									heli.PlayerInside = transform.root.gameObject;
									controller.enabled = false;
									OriginalRot = transform.rotation;
								}
								else
								{
									heli.photonView.RequestOwnership();
									StartCoroutine(EnterAfterTransfer(heli.gameObject));
								}
							}
							return;
						}
						return;
					}
					// Reached when the hit object is neither a free vehicle nor a free helicopter.
					IngameFeedback.instance.CloseFeedback();
				}
			}
			else
			{
				// Same boarding logic with no rank check; it differs only in turning off
				// FPSMouseLook for ground vehicles.
				VehicleBehaviour vehicle = hitInfo.collider.GetComponentInParent<VehicleBehaviour>();
				HelicopterBehaviour heli = hitInfo.collider.GetComponentInParent<HelicopterBehaviour>();
				if (vehicle != null && !vehicle.IsBeingDriven)
				{
					if (RoomMultiplayerMenu.instance.AllowVehicleStealing)
					{
						if (!IngameFeedback.instance.IsOpened)
						{
							IngameFeedback.instance.ShowFeedback("[E] To Enter");
						}
						if (CF2Input.GetKeyDown(KeyCode.E))
						{
							if (TimeSinceExittedVehicle < 0.25f)
							{
								return;
							}
							VehicleKind kind = RoomMultiplayerMenu.instance.ActiveVehicles.Find(v => v.name == vehicle.kind.name);
							if (kind != null && kind.actor != vehicle.gameObject)
							{
								IngameFeedback.instance.ShowFeedback("Your other Vehicle is still active!");
							}
							else if (vehicle.photonView.isMine)
							{
								vehicle.EnterVehicle();
								vehicle.teamName = (string)PhotonNetwork.player.customProperties["TeamName"];
								// Mouse look is disabled only on this no-requirement
								// ground-vehicle path; helicopter and level-requirement paths
								// leave it on.
								GetComponent<FPSMouseLook>().enabled = false;
								Debug.Log("photonView.RPC(SetOnVehicle vehicleBehaviour viewId " + vehicle.photonView.viewID, this);
								transform.GetComponentInParent<PlayerNetworkController>().photonView.RPC("SetOnVehicle", PhotonTargets.AllViaServer, vehicle.photonView.viewID);
								vehicle.PlayerInside = transform.root.gameObject;
								controller.enabled = false;
								OriginalRot = transform.rotation;
							}
							else
							{
								vehicle.photonView.RequestOwnership();
								StartCoroutine(EnterAfterTransfer(vehicle.gameObject));
							}
						}
						return;
					}
					if (vehicle.teamName == (string)PhotonNetwork.player.customProperties["TeamName"])
					{
						if (!IngameFeedback.instance.IsOpened)
						{
							IngameFeedback.instance.ShowFeedback("[E] To Enter");
						}
						if (CF2Input.GetKeyDown(KeyCode.E))
						{
							if (TimeSinceExittedVehicle < 0.25f)
							{
								return;
							}
							VehicleKind kind = RoomMultiplayerMenu.instance.ActiveVehicles.Find(v => v.name == vehicle.kind.name);
							if (kind != null && kind.actor != vehicle.gameObject)
							{
								IngameFeedback.instance.ShowFeedback("Your other Vehicle is still active!");
							}
							else if (vehicle.photonView.isMine)
							{
								vehicle.EnterVehicle();
								GetComponent<FPSMouseLook>().enabled = false;
								Debug.Log("photonView.RPC(SetOnVehicle vehicleBehaviour viewId " + vehicle.photonView.viewID, this);
								transform.GetComponentInParent<PlayerNetworkController>().photonView.RPC("SetOnVehicle", PhotonTargets.AllViaServer, vehicle.photonView.viewID);
								vehicle.PlayerInside = transform.root.gameObject;
								controller.enabled = false;
								OriginalRot = transform.rotation;
							}
							else
							{
								vehicle.photonView.RequestOwnership();
								StartCoroutine(EnterAfterTransfer(vehicle.gameObject));
							}
						}
						return;
					}
					return;
				}
				if (heli != null && !heli.IsBeingDriven)
				{
					if (RoomMultiplayerMenu.instance.AllowVehicleStealing)
					{
						if (!IngameFeedback.instance.IsOpened)
						{
							IngameFeedback.instance.ShowFeedback("[E] To Enter");
						}
						if (CF2Input.GetKeyDown(KeyCode.E))
						{
							if (TimeSinceExittedVehicle < 0.25f)
							{
								return;
							}
							VehicleKind kind = RoomMultiplayerMenu.instance.ActiveVehicles.Find(v => v.name == heli.kind.name);
							if (kind != null && kind.actor != heli.gameObject)
							{
								IngameFeedback.instance.ShowFeedback("Your other Vehicle is still active!");
							}
							else if (heli.photonView.isMine)
							{
								hitInfo.collider.GetComponentInParent<HelicopterBehaviour>().EnterVehicle();
								hitInfo.collider.GetComponentInParent<HelicopterBehaviour>().teamName = (string)PhotonNetwork.player.customProperties["TeamName"];
								transform.GetComponentInParent<PlayerNetworkController>().photonView.RPC("SetOnVehicle", PhotonTargets.AllViaServer, heli.photonView.viewID);
								heli.PlayerInside = transform.root.gameObject;
								controller.enabled = false;
								OriginalRot = transform.rotation;
							}
							else
							{
								heli.photonView.RequestOwnership();
								StartCoroutine(EnterAfterTransfer(heli.gameObject));
							}
						}
						return;
					}
					if (heli.teamName == (string)PhotonNetwork.player.customProperties["TeamName"])
					{
						if (!IngameFeedback.instance.IsOpened)
						{
							IngameFeedback.instance.ShowFeedback("[E] To Enter");
						}
						if (CF2Input.GetKeyDown(KeyCode.E))
						{
							if (TimeSinceExittedVehicle < 0.25f)
							{
								return;
							}
							VehicleKind kind = RoomMultiplayerMenu.instance.ActiveVehicles.Find(v => v.name == heli.kind.name);
							if (kind != null && kind.actor != heli.gameObject)
							{
								IngameFeedback.instance.ShowFeedback("Your other Vehicle is still active!");
							}
							else if (heli.photonView.isMine)
							{
								hitInfo.collider.GetComponentInParent<HelicopterBehaviour>().EnterVehicle();
								transform.GetComponentInParent<PlayerNetworkController>().photonView.RPC("SetOnVehicle", PhotonTargets.AllViaServer, heli.photonView.viewID);
								heli.PlayerInside = transform.root.gameObject;
								controller.enabled = false;
								OriginalRot = transform.rotation;
							}
							else
							{
								heli.photonView.RequestOwnership();
								StartCoroutine(EnterAfterTransfer(heli.gameObject));
							}
						}
						return;
					}
					return;
				}
				// Closes the prompt when the object in view is not something that can be boarded.
				IngameFeedback.instance.CloseFeedback();
			}
			return;
		}
		// From here on the mode is a vehicle mode, so on-foot visuals are suppressed every frame.
		camBob.enabled = false;
		for (int j = 0; j < ObjectsToDisableWhenUsingVehicle.Count; j++)
		{
			if (ObjectsToDisableWhenUsingVehicle[j].activeInHierarchy)
			{
				ObjectsToDisableWhenUsingVehicle[j].SetActive(false);
			}
		}
		// Right mouse flips CurrentAim each press, so a second press returns to the normal
		// offsets.
		if (CF2Input.GetMouseButtonDown(1))
		{
			if (CurrentAim == 0)
			{
				CurrentAim = 1;
			}
			else
			{
				CurrentAim = 0;
			}
		}
		if (mode == CameraMode.VehicleChase)
		{
			VehicleBehaviour vehicleBehaviour = CurrentVehicle.GetComponent<VehicleBehaviour>();
			// Places the camera relative to the turret: subtracting forward moves it behind,
			// subtracting right moves it left for a positive offset. With forward 5 and vertical 2
			// it sits 5 units behind and 2 above the turret.
			Vector3 target = vehicleBehaviour.turret.transform.position - vehicleBehaviour.turret.transform.forward * VehicleForwardOffset - vehicleBehaviour.turret.transform.right * VehicleHorizontalOffset + Vector3.up * VehicleVerticalOffset;
			// Moving the mouse up lowers x, which tilts the view upward, so screen motion matches
			// the look direction.
			x -= CF2Input.GetAxis("Mouse Y") * Settings.instance.OriginalSensitivity;
			y += CF2Input.GetAxis("Mouse X") * Settings.instance.OriginalSensitivity;
			// Pitch range is -80 to 20: up to 80 degrees looking up but only 20 looking down. Yaw
			// stays unclamped here.
			if (x < -80f)
			{
				x = -80f;
			}
			if (x > 20)
			{
				x = 20f;
			}
			if (CurrentAim == 1)
			{
				// Lerping by 15 times deltaTime eases the FoV; at 60 fps that is a quarter of the
				// gap per frame, so 60 becomes 52.5 after one frame.
				Camera.main.fieldOfView = Mathf.Lerp(Camera.main.fieldOfView, 30f, 15f * Time.deltaTime);
				target = vehicleBehaviour.turret.transform.position - vehicleBehaviour.turret.transform.forward * AltVehicleForwardOffset - vehicleBehaviour.turret.transform.right * AltVehicleHorizontalOffset + Vector3.up * AltVehicleVerticalOffset;
			}
			else
			{
				Camera.main.fieldOfView = Mathf.Lerp(Camera.main.fieldOfView, originalFoV, 15f * Time.deltaTime);
			}
			transform.position = target;
			// Yaw here is absolute in world space, so the view does not turn with the turret or
			// hull; roll is kept as it was.
			transform.rotation = Quaternion.Euler(new Vector3(x, y, transform.eulerAngles.z));
		}
		else if (mode == CameraMode.HelicopterChase)
		{
			HelicopterBehaviour heliBehaviour = CurrentVehicle.GetComponent<HelicopterBehaviour>();
			// Same offset formula as the ground case, but anchored to the helicopter body rather
			// than a turret.
			Vector3 target = heliBehaviour.transform.position - heliBehaviour.transform.forward * VehicleForwardOffset - heliBehaviour.transform.right * VehicleHorizontalOffset + Vector3.up * VehicleVerticalOffset;
			x -= CF2Input.GetAxis("Mouse Y") * Settings.instance.OriginalSensitivity;
			y += CF2Input.GetAxis("Mouse X") * Settings.instance.OriginalSensitivity;
			// Pitch is allowed 80 degrees either way for helicopters.
			x = Mathf.Clamp(x, -80f, 80f);
			// Yaw is limited to 50 degrees either side because it is added to the helicopter
			// heading below.
			y = Mathf.Clamp(y, -50f, 50f);
			if (CurrentAim == 1)
			{
				Camera.main.fieldOfView = Mathf.Lerp(Camera.main.fieldOfView, 30f, 15f * Time.deltaTime);
				target = heliBehaviour.transform.position - heliBehaviour.transform.forward * AltVehicleForwardOffset - heliBehaviour.transform.right * AltVehicleHorizontalOffset + Vector3.up * AltVehicleVerticalOffset;

			}
			else
			{
				Camera.main.fieldOfView = Mathf.Lerp(Camera.main.fieldOfView, originalFoV, 15f * Time.deltaTime);
			}
			transform.position = target;
			// With a helicopter heading of 90 and y pushed to 60, the clamp leaves 50 and the
			// camera faces 140, so the view turns with the aircraft.
			transform.rotation = Quaternion.Euler(new Vector3(x, y + heliBehaviour.transform.eulerAngles.y, transform.eulerAngles.z));
			
		}
	}

	/// <summary>
	/// Boarding after an ownership request; a second later, if the vehicle is now ours and no one
	/// drives it, runs the same steps as the owned path, handling whichever behaviour it carries.
	/// </summary>
	private IEnumerator EnterAfterTransfer(GameObject Vehicle)
	{
		// The one-second delay gives the ownership request time to complete before ownership is
		// checked.
		yield return new WaitForSeconds(1f);
		VehicleBehaviour vehicle = Vehicle.GetComponent<VehicleBehaviour>();
		HelicopterBehaviour helicopter = Vehicle.GetComponent<HelicopterBehaviour>();
		// Rechecks ownership and that no one got in meanwhile; if either fails, the coroutine ends
		// without boarding or feedback.
		if (vehicle && vehicle.photonView.isMine && !vehicle.IsBeingDriven)
		{
			vehicle.EnterVehicle();
			vehicle.teamName = (string)PhotonNetwork.player.customProperties["TeamName"];
			Debug.Log("photonView.RPC(SetOnVehicle viewId " + vehicle.photonView.viewID, this);
			transform.GetComponentInParent<PlayerNetworkController>().photonView.RPC("SetOnVehicle", PhotonTargets.AllViaServer, vehicle.photonView.viewID);
			vehicle.PlayerInside = transform.root.gameObject;
			controller.enabled = false;
			OriginalRot = transform.rotation;
		}
		else if (helicopter && helicopter.photonView.isMine && !helicopter.IsBeingDriven)
		{
			// Unlike the direct team-match paths, this one always sets teamName, so the vehicle is
			// claimed for the player's team after a transfer.
			helicopter.EnterVehicle();
			helicopter.teamName = (string)PhotonNetwork.player.customProperties["TeamName"];
			Debug.Log("photonView.RPC(SetOnVehicle viewId " + helicopter.photonView.viewID, this);
			transform.GetComponentInParent<PlayerNetworkController>().photonView.RPC("SetOnVehicle", PhotonTargets.AllViaServer, helicopter.photonView.viewID);
			helicopter.PlayerInside = transform.root.gameObject;
			controller.enabled = false;
			OriginalRot = transform.rotation;
		}
	}
}
