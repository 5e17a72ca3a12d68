/*
 * An empty component that ExitVehicle enables again when the player leaves.
 */
using UnityEngine;

public class FPSMouseLook : MonoBehaviour
{
}
