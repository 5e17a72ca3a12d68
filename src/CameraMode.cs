/// <summary>
/// Which view VehicleDetector gives: on foot, or chasing a car or helicopter.
/// </summary>
public enum CameraMode
{
	OnFoot,
	VehicleChase,
	HelicopterChase
}
