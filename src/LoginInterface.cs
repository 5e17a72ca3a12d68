/*
 * Drives the login screen: it prefills the saved username and switches between the login and
 * register panels.
 */
using UnityEngine;
using UnityEngine.UI;

public class LoginInterface : MonoBehaviour
{
	public static LoginInterface instance;
	public Text Feedback;
	public GameObject Main, Register;
	public InputField Username, Password, RegisterUsername, RegisterPassword, RegisterPasswordConfirm;

	void Awake()
	{
		instance = this;
	}

	void Start()
	{
		// Reads the name stored under "username" and leaves the field untouched when it is empty.
		if(!string.IsNullOrEmpty(PlayerPrefs.GetString("username")))
			Username.text = PlayerPrefs.GetString("username");
	}

	/// <summary>
	/// -1 hides both panels, 0 shows login and 1 shows register; any other value changes nothing.
	/// </summary>
	public void SetScreen(int screen)
	{
		switch(screen)
		{
			case -1:
				Main.SetActive(false);
				Register.SetActive(false);
				break;
			case 0:
				Feedback.color = Color.white;
				Feedback.text =  "For new Year the game is fully version =))";
				Main.SetActive(true);
				Register.SetActive(false);
				break;
			case 1:
				Feedback.text = "Fill all the fields to create your account";
				Main.SetActive(false);
				Register.SetActive(true);
				break;
		}
	}
}
