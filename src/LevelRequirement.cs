/*
 * The level needed, set on weapon slots and the Tank.
 */
using UnityEngine;

public class LevelRequirement : MonoBehaviour
{
	public int Level;
}
