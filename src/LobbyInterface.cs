/*
 * Drives the lobby menu through a static instance set in Awake. It fills the profile widgets from
 * Authentication.instance.MyAccount and rebuilds the ranking and match-list scroll contents by
 * destroying their children and instantiating fresh slot prefabs. SetScreen shows one panel per
 * screen number, and the Quick Create panel also pulls its defaults from ConnectMenu.instance. Map
 * selection is stored in ConnectMenu.instance.selectedMap and allMaps: NextMap and PreviousMap
 * wrap that index and then redraw the preview. Each frame, Update runs a timer only while screen 1
 * is current, and LateUpdate keeps the cursor unlocked and refreshes the online player count.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LobbyInterface : MonoBehaviour
{
    /// <summary>
    /// Set by each Awake, so if more than one LobbyInterface exists the last one to wake is the one
    /// stored here.
    /// </summary>
    public static LobbyInterface instance;

    public GameObject Loadout;
    public GameObject Character;
    public GameObject TeamAbuton;
    public GameObject TeamBbuton;
    public GameObject Create;
    public GameObject Find;
    public GameObject Players;
    public GameObject Settings;
    public GameObject ChangeRegion;
    public GameObject HowToPlay;
    public GameObject Credits;

    public InputField PlayerName;
    public Slider ExperienceBar;
    public Text Level;
    public Text Rank;

    public Text OnlinePlayers;
    public Text LobbyInfo;
    public GameObject MatchSlot;
    public Transform FindMatchScrollRectContent;

    public GameObject RankingSlot;
    public Transform RankingScrollRectContent;

    //Quick Create
    public IntegerSettingController RoundTime;
    public IntegerSettingController MaxPlayers;
    public InputField MatchName;
    public InputField MatchPassword;
    public Text MapName;
    public Image MapPreview;


    //Settings
    public Text QualityLevel;
    public Slider Sensitivity;

    //Rank
    public Image RankSprite;

    /// <summary>
    /// Last number passed to SetScreen; it starts at 0 without any panel being set, and only the
    /// value 1 changes what Update does.
    /// </summary>
    private int curScreen;

    //ServerListTimer
    private float ServerListTimer;

    void Awake()
    {
        // Assigned in Awake so the reference is in place before any Start runs in the scene.
        instance = this;
    }

    // Start is called before the first frame update
    void Start()
    {
        // Activating these objects before hiding them lets Unity run Awake and OnEnable on their
        // components if they began inactive; the net result of Start is that all three end
        // inactive.
        Character.SetActive(true);

        TeamAbuton.SetActive(true);
        TeamBbuton.SetActive(true);

        Character.SetActive(false);

        TeamAbuton.SetActive(false);
        TeamBbuton.SetActive(false);


    }

    /// <summary>
    /// The typed name goes into the account first, and the Photon player name and the PlayerPrefs
    /// key "GuestName" are then copied from that account field.
    /// </summary>
    public void ChangePlayerName()
    {
        Authentication.instance.MyAccount.username = PlayerName.text;
        PhotonNetwork.player.name = Authentication.instance.MyAccount.username;
        PlayerPrefs.SetString("GuestName", Authentication.instance.MyAccount.username);
    }

    public void Feed()
    {
        PlayerName.text = Authentication.instance.MyAccount.username;

        // The bar's maximum grows with level, for example baseExp 100 at level 3 gives 300, so 150
        // experience fills half the bar; at level 0 the maximum is 0.
        ExperienceBar.maxValue = GameResources.instance.baseExp * Authentication.instance.MyAccount.level;
        ExperienceBar.value = Authentication.instance.MyAccount.experience;

        Level.text = Authentication.instance.MyAccount.level.ToString();

        // PositionInRanking is concatenated as-is after "Rank: #".
        Rank.text = "Rank: #" + Authentication.instance.MyAccount.PositionInRanking;

        // The rank icon is chosen by account level, not by ranking position.
        RankSprite.sprite = GameResources.instance.GetRankSpriteByLevel(Authentication.instance.MyAccount.level);
    }

    public void FeedRanking(Account[] accounts)
    {

        // Destroy only takes effect at the end of the frame, so the old slots are still children
        // while the new ones are added below and are removed afterwards.
        foreach (Transform i in RankingScrollRectContent)
        {
            Destroy(i.gameObject);
        }

        // One slot is made per account, in array order, because SetAsLastSibling appends each new
        // slot after the previous one.
        foreach (Account i in accounts)
        {
            GameObject newSlot = Instantiate(RankingSlot, Vector3.zero, Quaternion.identity);
            newSlot.transform.SetParent(RankingScrollRectContent.transform);
            newSlot.transform.SetAsLastSibling();

            //Feed
            newSlot.GetComponent<RankingPlayerSpot>().account = i;
            // The account must be assigned before Feed, since the slot is fed from that field.
            newSlot.GetComponent<RankingPlayerSpot>().Feed();
        }

    }

    /// <summary>
    /// Runs after every Update, so the cursor is set to unlocked each frame after other scripts'
    /// Update calls.
    /// </summary>
    private void LateUpdate()
    {
        //Cursor
        GameResources.instance.CursorLocked = false;

        // Rich-text color tags wrap only the count, which is rewritten every frame from
        // PhotonNetwork.countOfPlayersInRooms.
        OnlinePlayers.text = "<color=yellow>" + PhotonNetwork.countOfPlayersInRooms + "</color> Players Playing";

    }

    void Update()
    {
        // Time accumulates only while the match finder screen is current; leaving it resets the
        // timer to zero.
        if (curScreen == 1)
        {
            ServerListTimer += Time.deltaTime;
        }
        else
        {
            ServerListTimer = 0;
        }

    }

    public void FeedMatchList()
    {

        foreach (Transform i in FindMatchScrollRectContent.transform)
        {
            Destroy(i.gameObject);
        }

        // The header shows the region name held by ConnectMenu.
        LobbyInfo.text = "> Lobby -> " + ConnectMenu.instance.regionConnected;

        // One MatchSpot per entry in ConnectMenu.instance.allRooms, in array order; the list is as
        // current as that array was when this runs.
        for (int i = 0; i < ConnectMenu.instance.allRooms.Length; i++)
        {
            GameObject newSlot = Instantiate(MatchSlot, Vector3.zero, Quaternion.identity);
            newSlot.transform.SetParent(FindMatchScrollRectContent.transform);
            newSlot.transform.SetAsLastSibling();
            newSlot.GetComponent<MatchSpot>().Feed(ConnectMenu.instance.allRooms[i]);
        }
    }

    //Set Screen
    public void SetScreen(int i)
    {
        // Stored before the switch, so a number with no case is still recorded while every panel
        // keeps its previous state.
        curScreen = i;

        switch (i)
        {
            // Screen -1 shows only the loadout panel; each case sets all eleven objects so nothing
            // from the previous screen stays visible.
            case -1:
                Loadout.SetActive(true);
                Character.SetActive(false);
                TeamAbuton.SetActive(false);
                TeamBbuton.SetActive(false);
                Create.SetActive(false);
                Find.SetActive(false);
                Players.SetActive(false);
                Settings.SetActive(false);
                ChangeRegion.SetActive(false);
                HowToPlay.SetActive(false);
                Credits.SetActive(false);
                break;
            case 0:
                Loadout.SetActive(false);
                Character.SetActive(false);
                TeamAbuton.SetActive(false);
                TeamBbuton.SetActive(false);
                Create.SetActive(true); //Quick Create
                Find.SetActive(false);
                Players.SetActive(false);
                Settings.SetActive(false);
                ChangeRegion.SetActive(false);
                HowToPlay.SetActive(false);
                Credits.SetActive(false);
                // The match name field is pre-filled from ConnectMenu.instance.newRoomName each
                // time this screen opens, overwriting any earlier edit.
                MatchName.text = ConnectMenu.instance.newRoomName;

                // Both setting controllers are refreshed when the panel opens.
                RoundTime.Feed();
                MaxPlayers.Feed();

                break;
            case 1:
                Loadout.SetActive(false);
                Character.SetActive(false);
                TeamAbuton.SetActive(false);
                TeamBbuton.SetActive(false);
                Create.SetActive(false);
                Find.SetActive(true);
                Players.SetActive(false);
                Settings.SetActive(false);
                ChangeRegion.SetActive(false);
                HowToPlay.SetActive(false);
                Credits.SetActive(false);

                // Entering screen 1 rebuilds the room list once from the current room array.
                FeedMatchList();
                break;
            case 2:
                Loadout.SetActive(false);
                Character.SetActive(false);
                TeamAbuton.SetActive(false);
                TeamBbuton.SetActive(false);
                Create.SetActive(false);
                Find.SetActive(false);
                Players.SetActive(true);
                Settings.SetActive(false);
                ChangeRegion.SetActive(false);
                HowToPlay.SetActive(false);
                Credits.SetActive(false);
                break;
            case 3:
                Loadout.SetActive(false);
                Character.SetActive(false);
                TeamAbuton.SetActive(false);
                TeamBbuton.SetActive(false);
                Create.SetActive(false);
                Find.SetActive(false);
                Players.SetActive(false);
                Settings.SetActive(true);
                ChangeRegion.SetActive(false);
                HowToPlay.SetActive(false);
                Credits.SetActive(false);
                break;
            case 4:
                Loadout.SetActive(false);
                Character.SetActive(false);
                TeamAbuton.SetActive(false);
                TeamBbuton.SetActive(false);
                Create.SetActive(false);
                Find.SetActive(false);
                Players.SetActive(false);
                Settings.SetActive(false);
                ChangeRegion.SetActive(true);
                HowToPlay.SetActive(false);
                Credits.SetActive(false);
                break;
            case 5:
                Loadout.SetActive(false);
                Character.SetActive(false);
                TeamAbuton.SetActive(false);
                TeamBbuton.SetActive(false);
                Create.SetActive(false);
                Find.SetActive(false);
                Players.SetActive(false);
                Settings.SetActive(false);
                ChangeRegion.SetActive(false);
                HowToPlay.SetActive(true);
                Credits.SetActive(false);
                break;
            case 6:
                Loadout.SetActive(false);
                Character.SetActive(false);
                TeamAbuton.SetActive(false);
                TeamBbuton.SetActive(false);
                Create.SetActive(false);
                Find.SetActive(false);
                Players.SetActive(false);
                Settings.SetActive(false);
                ChangeRegion.SetActive(false);
                HowToPlay.SetActive(false);
                Credits.SetActive(true);
                break;
            // Cases 7 and 8 set the same objects: the character panel with the team A button; case
            // 9 shows team B instead.
            case 7: //Select Character/Team To Create Normally
                Loadout.SetActive(false);
                Character.SetActive(true);
                TeamAbuton.SetActive(true);
                TeamBbuton.SetActive(false);
                Create.SetActive(false);
                Find.SetActive(false);
                Players.SetActive(false);
                Settings.SetActive(false);
                ChangeRegion.SetActive(false);
                HowToPlay.SetActive(false);
                Credits.SetActive(false);
                break;
            case 8: //Select Character/Team To Create Quickly
                Loadout.SetActive(false);
                Character.SetActive(true);
                TeamAbuton.SetActive(true);
                TeamBbuton.SetActive(false);
                Create.SetActive(false);
                Find.SetActive(false);
                Players.SetActive(false);
                Settings.SetActive(false);
                ChangeRegion.SetActive(false);
                HowToPlay.SetActive(false);
                Credits.SetActive(false);
                break;
            case 9: //Select Character/Team To Create Quickly
                Loadout.SetActive(false);
                Character.SetActive(true);
                TeamAbuton.SetActive(false);
                TeamBbuton.SetActive(true);
                Create.SetActive(false);
                Find.SetActive(false);
                Players.SetActive(false);
                Settings.SetActive(false);
                ChangeRegion.SetActive(false);
                HowToPlay.SetActive(false);
                Credits.SetActive(false);
                break;
        }

    }


    //Change Map
    public void NextMap()
    {
        // Wraps forward, for example with 3 maps, index 2 plus 1 is not below 3, so it becomes 0.
        if (ConnectMenu.instance.selectedMap + 1 < ConnectMenu.instance.allMaps.Count)
        {
            ConnectMenu.instance.selectedMap += 1;
        }
        else
        {
            ConnectMenu.instance.selectedMap = 0;
        }

        UpdateMapPreview();
    }

    public void PreviousMap()
    {
        // Wraps backward, for example index 0 becomes Count - 1, which is 2 with 3 maps; with an
        // empty map list it would become -1.
        if (ConnectMenu.instance.selectedMap - 1 >= 0)
        {
            ConnectMenu.instance.selectedMap -= 1;
        }
        else
        {
            ConnectMenu.instance.selectedMap = (ConnectMenu.instance.allMaps.Count - 1);
        }

        UpdateMapPreview();
    }


    public void UpdateMapPreview()
    {
        // Requires selectedMap to be a valid index into allMaps.
        MapName.text = "Map: " + ConnectMenu.instance.allMaps[ConnectMenu.instance.selectedMap].mapName;
        // A new Sprite covering the whole preview texture, measured in pixels, is created on every
        // call, with its pivot at the bottom-left corner (0, 0).
        Sprite newSprite = Sprite.Create(ConnectMenu.instance.allMaps[ConnectMenu.instance.selectedMap].mapPreview, new Rect(0.0f, 0.0f, ConnectMenu.instance.allMaps[ConnectMenu.instance.selectedMap].mapPreview.width, ConnectMenu.instance.allMaps[ConnectMenu.instance.selectedMap].mapPreview.height), new Vector2(0.0f, 0.0f));
        MapPreview.sprite = newSprite;
    }
}
