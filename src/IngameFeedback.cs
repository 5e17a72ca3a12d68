/*
 * Opens and closes the in-match message panel; IsOpened tells whether ShowFeedback or
 * CloseFeedback ran last.
 */
using UnityEngine;
using UnityEngine.UI;

public class IngameFeedback : MonoBehaviour
{
	public static IngameFeedback instance;
	public GameObject Panel;
	public Text Message;
	public bool IsOpened;

	void Awake()
	{
		instance = this;
	}

	public void ShowFeedback(string text)
	{
		Message.text = text;
		Panel.SetActive(true);
		IsOpened = true;
	}

	public void CloseFeedback()
	{
		Panel.SetActive(false);
		IsOpened = false;
	}
}
