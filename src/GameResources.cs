using System.Collections.Generic;
using UnityEngine;

public class GameResources : MonoBehaviour
{
	public static GameResources instance;
	public int baseExp = 100; // experience a level adds to the bar's length
	public Sprite[] RankSprites; // one a level; higher levels keep the last
	public List<Weapon> GameWeapons = new List<Weapon>();

	public bool CursorLocked
	{
		set
		{
			Cursor.lockState = value ? CursorLockMode.Locked : CursorLockMode.None;
			Cursor.visible = !value;
		}
	}

	void Awake()
	{
		instance = this;
	}

	public Sprite GetRankSpriteByLevel(int level)
	{
		return RankSprites[Mathf.Clamp(level - 1, 0, RankSprites.Length - 1)];
	}
}
