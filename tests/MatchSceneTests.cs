/*
 * Plays the "Match" scene as a guest on the red team. The constructor sets mouse sensitivity in
 * the lobby, loads Match, waits a second, and then joins team 0. Tests steer with look, key, move,
 * button, wait and destroy commands, and read the state of the VehicleDetector singleton, the
 * vehicles and the HUD. Board wraps the common boarding sequence: aim, give one frame for the
 * vehicle to become the target, press E, then allow two frames for entering. Beyond boarding
 * rules, the tests cover vehicle spawning and respawn timing, chase-camera limits, ownership
 * hand-over, view-based renderer culling and sound emitters.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// A guest of the red team, with the mouse sensitivity 2, in "Match" a second after it loaded.
public class MatchSceneTests : GameTest
{
	public MatchSceneTests()
	{
		// "wait 1" gives the Match scene a second before the team is joined.
		Run("call Authentication.EnterLobby", "type Sensitivity 2", "frames 1", "scene Match", "wait 1", "call RoomMultiplayerMenu.JoinTeam 0");
	}

	static VehicleDetector Detector => VehicleDetector.instance;
	static T Vehicle<T>(string name) where T : DrivableVehicle => Get<T>(name);

	/// <summary>
	/// Without the frame after look, E would be pressed before the vehicle is targeted.
	/// </summary>
	void Board(string vehicle) => Run("look " + vehicle, "frames 1", "key E", "frames 2");

	[Fact]
	public void MasterSpawnsAndRespawnsTheVehicles()
	{
		// Spawned vehicles carry their team and the spawn point they came from.
		Assert.Equal("Red", Vehicle<VehicleBehaviour>("Car(Clone)").teamName);
		Assert.Equal("Blue", Vehicle<HelicopterBehaviour>("Helicopter(Clone)").teamName);
		Assert.Same(Get<VehicleSpawn>("CarPoint"), Vehicle<VehicleBehaviour>("Car(Clone)").origin);
		Run("wait 10");
		Assert.Equal(5, VehicleHandler.instance.Vehicles.Count);
		// After a destroy, the count is still 4 at 9.9 s and back to 5 by 10.1 s, so the respawn
		// lands between those two times.
		Run("destroy Car(Clone)", "frames 1", "wait 9.9");
		Assert.Equal(4, VehicleHandler.instance.Vehicles.Count);
		Run("wait 0.2");
		Assert.Equal(5, VehicleHandler.instance.Vehicles.Count);
	}

	[Fact]
	public void BoardsTheTeamsCarAndLeavesWithE()
	{
		Run("look Car(Clone)", "frames 1");
		Assert.Equal("[E] To Enter", Get<IngameFeedback>("HUD").Message.text);
		// The on-foot pose is recorded so leaving can be shown to restore it. The later ToString
		// comparisons match components to two decimals.
		Vector3 position = Detector.transform.localPosition;
		Quaternion rotation = Detector.transform.rotation;
		Run("key E", "frames 2");
		Assert.Equal(CameraMode.VehicleChase, Detector.mode);
		Assert.True(Vehicle<VehicleBehaviour>("Car(Clone)").IsBeingDriven);
		Assert.False(Detector.controller.enabled || Detector.GetComponent<FPSMouseLook>().enabled || Active("WeaponHolder"));
		Run("key E", "frames 2");
		Assert.Equal(CameraMode.OnFoot, Detector.mode);
		Assert.False(Vehicle<VehicleBehaviour>("Car(Clone)").IsBeingDriven);
		Assert.Equal(position.ToString(), Detector.transform.localPosition.ToString());
		Assert.Equal(rotation.eulerAngles.ToString(), Detector.transform.eulerAngles.ToString());
		Assert.True(Detector.controller.enabled && Detector.GetComponent<FPSMouseLook>().enabled && Active("WeaponHolder"));
		// After two frames, the exit timer is expected to be below 0.25.
		Assert.True(Detector.TimeSinceExittedVehicle < 0.25f);
	}

	[Fact]
	public void ChaseCamerasKeepTheirLimitsAndAim()
	{
		Board("Car(Clone)");
		// A large downward move clamps pitch at 20, and the sideways move of 10 ends at a yaw of
		// 20.
		Run("move 10 -500", "frames 1");
		Assert.Equal("(20.00, 20.00, 0.00)", Detector.transform.eulerAngles.ToString());
		Run("move 0 500", "frames 1");
		// 280 is eulerAngles' form of -80, so the car camera's pitch spans -80 to 20.
		Assert.Equal(280f, Detector.transform.eulerAngles.x, 2);
		// Button 1 toggles aiming: the field of view goes to 30, and back to 60 on a second press.
		Run("button 1", "wait 1");
		Assert.Equal(30f, Camera.main.fieldOfView, 1);
		Run("button 1", "wait 1");
		Assert.Equal(60f, Camera.main.fieldOfView, 1);
		// Joining team 1 makes the blue helicopter boardable.
		Run("key E", "frames 1", "wait 0.5", "call RoomMultiplayerMenu.JoinTeam 1");
		Board("Helicopter(Clone)");
		// A sideways move of 500 leaves the helicopter camera at a yaw of 50.
		Run("move 500 0", "frames 1");
		Assert.Equal(CameraMode.HelicopterChase, Detector.mode);
		Assert.Equal(50f, Detector.transform.eulerAngles.y, 2);
	}

	[Fact]
	public void RefusesOtherTeamsAndLockedVehicles()
	{
		// An enemy car is refused without a message, while the Tank and Jet give their lock
		// reasons.
		Board("EnemyCar");
		Assert.Equal(CameraMode.OnFoot, Detector.mode);
		Board("Tank");
		Assert.Equal("Cannot use until Rank 5", Get<IngameFeedback>("HUD").Message.text);
		Board("Jet");
		Assert.Equal("Full version only", Get<IngameFeedback>("HUD").Message.text);
		Assert.Equal(CameraMode.OnFoot, Detector.mode);
		// Raising the account level to 5 lifts the Tank's rank lock.
		Authentication.instance.MyAccount.level = 5;
		Board("Tank");
		Assert.Equal(CameraMode.VehicleChase, Detector.mode);
	}

	[Fact]
	public void StealingBoardsAnyTeamAndTakesIt()
	{
		// With stealing allowed, the enemy car is boarded and takes the player's team.
		RoomMultiplayerMenu.instance.AllowVehicleStealing = true;
		Board("EnemyCar");
		Assert.Equal(CameraMode.VehicleChase, Detector.mode);
		Assert.Equal("Red", Vehicle<VehicleBehaviour>("EnemyCar").teamName);
	}

	[Fact]
	public void OneVehicleOfEachKind()
	{
		Board("Car(Clone)");
		Run("key E", "frames 1", "wait 0.5");
		// The Tank is refused while the earlier car still exists, and it is accepted once that car
		// is destroyed.
		Authentication.instance.MyAccount.level = 5;
		Board("Tank");
		Assert.Equal("Your other Vehicle is still active!", Get<IngameFeedback>("HUD").Message.text);
		Assert.Equal(CameraMode.OnFoot, Detector.mode);
		Run("destroy Car(Clone)", "frames 1");
		Board("Tank");
		Assert.Equal(CameraMode.VehicleChase, Detector.mode);
	}

	[Fact]
	public void BoardsAfterAnOwnershipRequest()
	{
		// With another owner id, boarding waits a second for the ownership request instead of
		// entering at once.
		Get<PhotonView>("Car(Clone)").ownerId = 2;
		Board("Car(Clone)");
		// The owner keeps the car: no boarding when the second is up.
		Get<PhotonView>("Car(Clone)").ownerId = 2;
		Run("wait 1");
		Assert.Equal(CameraMode.OnFoot, Detector.mode);
		Assert.False(Vehicle<VehicleBehaviour>("Car(Clone)").IsBeingDriven);
		// Left alone this time, the request succeeds: the view becomes the player's own and the
		// chase camera starts.
		Board("Car(Clone)");
		Assert.Equal(CameraMode.OnFoot, Detector.mode);
		Run("wait 1");
		Assert.Equal(CameraMode.VehicleChase, Detector.mode);
		Assert.True(Get<PhotonView>("Car(Clone)").isMine);
	}

	[Fact]
	public void NoBoardingWhileReloading()
	{
		// A reloading weapon hides the prompt Panel, and E does nothing.
		Get<PlayerWeapon>("Rifle").isReload = true;
		Run("look Car(Clone)", "frames 1");
		Assert.False(Active("Panel"));
		Run("key E", "frames 2");
		Assert.Equal(CameraMode.OnFoot, Detector.mode);
	}

	[Fact]
	public void LoadoutChangeTakesEffectAfterRespawn()
	{
		// Inside a match, a loadout click only shows a notice that it applies after respawn.
		Run("click PistolSlot");
		Assert.Equal("Your changes will take effect after you respawn.", Get<Feedback>("Popups").Message.text);
	}

	[Fact]
	public void RenderersFollowTheCamerasView()
	{
		// At the start House is rendered and Tower is not; looking at Tower swaps the two.
		Assert.True(Get<Renderer>("House").enabled);
		Assert.False(Get<Renderer>("Tower").enabled);
		Run("look Tower", "frames 1");
		Assert.False(Get<Renderer>("House").enabled);
		Assert.True(Get<Renderer>("Tower").enabled);
	}

	[Fact]
	public void SoundEmittersPlayIn3DAndGo()
	{
		// The car's sound plays from a fully 3D source under "All Audio Sources", while the
		// tower's plays from its "Sound" child at the tower's position.
		Run("sound Car(Clone) 0.5", "sound Tower 0.5");
		AudioSource car = Host.Find("All Audio Sources").transform.GetComponentInChildren<AudioSource>();
		AudioSource tower = Host.Find("Tower").transform.Find("Sound").GetComponent<AudioSource>();
		Assert.True(car.isPlaying && car.spatialBlend == 1f && tower.isPlaying);
		Assert.Equal(Host.Find("Tower").transform.position.ToString(), tower.transform.position.ToString());
		// Both sources still exist after 29 frames and are destroyed by frame 31, which the Unity
		// object bool checks show.
		Run("frames 29");
		Assert.True(car && tower);
		Run("frames 2");
		Assert.False(car || tower);
	}
}
