using System;

/// <summary>
/// Serializable so Unity can store it inside other serialized objects.
/// </summary>
[Serializable]
public class Account
{
	public string token;
	public string username;
	public int level; // current player level
	public float experience; // used to calculate next level
	public int kills;
	public int deaths;
	public bool IsGuest;
	/// <summary>
	/// Set by ParseRankingData from the first semicolon-separated field.
	/// </summary>
	public int PositionInRanking; // position in the ranking table
}
