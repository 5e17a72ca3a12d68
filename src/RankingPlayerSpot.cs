/*
 * Fills one ranking row from account, which must be set before Feed: position as #2, then name,
 * level, kills and deaths.
 */
using UnityEngine;
using UnityEngine.UI;

public class RankingPlayerSpot : MonoBehaviour
{
	public Account account;
	public Text Position, Username, Level, Kills, Deaths;

	public void Feed()
	{
		Position.text = "#" + account.PositionInRanking;
		Username.text = account.username;
		Level.text = account.level.ToString();
		Kills.text = account.kills.ToString();
		Deaths.text = account.deaths.ToString();
	}
}
