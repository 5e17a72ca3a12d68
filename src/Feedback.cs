/*
 * Shows a timed popup: ShowPopup sets the message and hide time on the last instance to wake, and
 * Update hides the popup once Time.time reaches it.
 */
using UnityEngine;
using UnityEngine.UI;

public class Feedback : MonoBehaviour
{
	static Feedback instance;
	public GameObject Popup;
	public Text Message;
	float hideTime;

	void Awake()
	{
		instance = this;
	}

	public static void ShowPopup(string text, float seconds)
	{
		instance.Message.text = text;
		instance.Popup.SetActive(true);
		instance.hideTime = Time.time + seconds;
	}

	void Update()
	{
		if(Popup.activeSelf && Time.time >= hideTime)
			Popup.SetActive(false);
	}
}
