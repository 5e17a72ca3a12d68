/*
 * Inspector data for one weapon: its name, rank needed, unlock state, icon, prefab, camera offset
 * and whether it is added on start.
 */
using System;
using UnityEngine;

[Serializable]
public class Weapon
{
	public string Name;

	public int LevelRequired;

	public bool IsUnlocked;

	public Sprite Icon;

	public GameObject Prefab;

	public Vector3 OffsetFromCamera;

	public bool AddOnStart;
}
