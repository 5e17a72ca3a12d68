/*
 * Fills the welcome panel with account details, then waits for the ranking request before showing
 * position, kills and deaths.
 */
using UnityEngine;
using UnityEngine.UI;

public class WelcomeWindowBehaviour : MonoBehaviour
{
	public static WelcomeWindowBehaviour instance;
	public Text Welcome, Username, exp, Level, Statistics;
	public Slider experience;
	public Image Rank;

	void Awake()
	{
		instance = this;
	}

	public void SetUserInfo(string username, float experience, int level)
	{
		Welcome.text = "Welcome back, " + username + "!";
		Username.text = username;
		// The bar's maximum grows with level: with baseExp 100 and level 3 it is 300.
		this.experience.maxValue = GameResources.instance.baseExp * level;
		this.experience.value = experience;
		Level.text = level.ToString();
		// This reads the shared account rather than the experience argument.
		exp.text = "Experiance: " + Authentication.instance.MyAccount.experience;
		// Left empty until the ranking coroutine finishes.
		Statistics.text = string.Empty;

		Rank.sprite = GameResources.instance.GetRankSpriteByLevel(level);
		StartCoroutine(GetPositionInRanking());
	}

	System.Collections.IEnumerator GetPositionInRanking()
	{
		yield return StartCoroutine(Authentication.instance._GetPositionInRanking());
		Statistics.text = "Rank: #" + Authentication.instance.MyAccount.PositionInRanking + "\nKills: " + Authentication.instance.MyAccount.kills + "\nDeaths: " +  Authentication.instance.MyAccount.deaths;
	}
}
