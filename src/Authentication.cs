/*
 * Signs players up and in with the account web service and fills the menus from its replies.
 * Register and Login check the input, encrypt the password and start coroutines that send a form
 * through Post and wait for the reply. On an error the reply text goes to LoginInterface's
 * feedback; a login instead keeps the parsed Account in MyAccount and opens the welcome window.
 * EnterLobby then shows the lobby and fetches the ranking for LobbyInterface, while
 * _GetPositionInRanking needs the token that a login put into MyAccount.
 */
using System.Collections;
using UnityEngine;

public class Authentication : MonoBehaviour
{
	public static Authentication instance;
	public Account MyAccount;
	// Address of the account web service, ending in '/'; the pages register, login, position and
	// ranking are asked under it.
	public string ServerAddress;
	public GameObject WelcomeWindow, Lobby;

	void Awake()
	{
		// Lives on into the match; the copy that comes with "Main" loading again takes the account
		// over, so that its windows are the new scene's.
		if(instance != null)
		{
			MyAccount = instance.MyAccount;
			Destroy(instance.gameObject);
		}
		instance = this;
		DontDestroyOnLoad(gameObject);
	}

	public void Register()
	{
		LoginInterface login = LoginInterface.instance;
		// Empty fields are checked before matching, so three empty fields give the fill message.
		if(login.RegisterUsername.text == "" || login.RegisterPassword.text == "" || login.RegisterPasswordConfirm.text == "")
			login.Feedback.text = "Fill all the fields to create your account";
		else if(login.RegisterPassword.text != login.RegisterPasswordConfirm.text)
			login.Feedback.text = "The passwords don't match";
		else
			StartCoroutine(_Register(login.RegisterUsername.text, Encryption.Encrypt(login.RegisterPassword.text)));
	}

	IEnumerator _Register(string username, string password)
	{
		WWW www = Post("register", "username", username, "password", password);
		yield return www;
		// On failure the service's reply text is shown, such as its reason for refusing.
		LoginInterface.instance.Feedback.text = string.IsNullOrEmpty(www.error) ? "Account created, you can log in now" : www.text;
	}

	public void Login()
	{
		StartCoroutine(_Login(LoginInterface.instance.Username.text, Encryption.Encrypt(LoginInterface.instance.Password.text)));
	}

	IEnumerator _Login(string username, string password)
	{
		WWW www = Post("login", "username", username, "password", password);
		yield return www;
		if(!string.IsNullOrEmpty(www.error))
		{
			LoginInterface.instance.Feedback.text = www.text;
			yield break;
		}
		MyAccount = new Account();
		AccountUtility.ParseAccountData(MyAccount, www.text);
		PlayerPrefs.SetString("username", MyAccount.username);
		LoginInterface.instance.SetScreen(-1);
		WelcomeWindow.SetActive(true);
		WelcomeWindowBehaviour.instance.SetUserInfo(MyAccount.username, MyAccount.experience, MyAccount.level);
	}

	public IEnumerator _GetPositionInRanking()
	{
		WWW www = Post("position", "username", MyAccount.username, "token", MyAccount.token);
		yield return www;
		if(string.IsNullOrEmpty(www.error))
			AccountUtility.ParseRankingData(MyAccount, www.text);
	}

	// With no account, the player enters as a guest.
	public void EnterLobby()
	{
		if(MyAccount == null)
			AccountUtility.GenerateGuest();
		LoginInterface.instance.SetScreen(-1);
		WelcomeWindow.SetActive(false);
		Lobby.SetActive(true);
		LobbyInterface.instance.Feed();
		StartCoroutine(GetRanking());
	}

	IEnumerator GetRanking()
	{
		WWW www = Post("ranking");
		yield return www;
		// One account per non-empty line, kept in the order the service sends.
		string[] rows = www.text.Split('\n', System.StringSplitOptions.RemoveEmptyEntries);
		Account[] accounts = new Account[rows.Length];
		for(int i = 0; i < rows.Length; i++)
		{
			accounts[i] = new Account();
			AccountUtility.ParseRankingData(accounts[i], rows[i]);
		}
		LobbyInterface.instance.FeedRanking(accounts);
	}

	WWW Post(string page, params string[] fields)
	{
		WWWForm form = new WWWForm();
		// fields alternate name and value: Post("login", "username", u, "password", p) sends two
		// fields.
		for(int i = 0; i < fields.Length; i += 2)
			form.AddField(fields[i], fields[i + 1]);
		return new WWW(ServerAddress + page, form);
	}
}
