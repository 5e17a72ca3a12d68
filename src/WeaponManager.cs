/*
 * Holds the selected weapon, and a reload flag on each weapon.
 */
using UnityEngine;

public class WeaponManager : MonoBehaviour
{
	public PlayerWeapon SelectedWeapon;
}

public class PlayerWeapon : MonoBehaviour
{
	public bool isReload;
}
