/// <summary>
/// A drivable vehicle with nothing of its own; its class alone makes the seat's camera a helicopter
/// chase.
/// </summary>
public class HelicopterBehaviour : DrivableVehicle
{
}
