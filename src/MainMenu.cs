/*
 * Runs a Unity main-menu scene with immediate-mode GUI: OnGUI draws whichever screen the `screen`
 * string names, and Orthello sprites plus iTween handle the fades around it. Navigation goes
 * through MoveView.MoveToScreen. ViewMoveStarted and ViewMoveDidComplete set isMoving and the new
 * screen, and while isMoving is true OnGUI draws no controls and only hides the level and trisk
 * sprites. Menu choices are written into the MapManager singleton: game type, network, map name,
 * turn limit and game id. FadeScreen then fades the camera and music, and LoadScreen switches to
 * the game scene. isMoving starts true in Start and is cleared only when the opening fade calls
 * FirstFadeComplete.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MainMenu : MonoBehaviour {
    public AudioClip buttonSound;

    public GUISkin mainMenuSkin;
    public GUISkin mainMenuDropdownSkin;
    public GUISkin mainMenuCampaignButtonSkin;

    /// <summary>
    /// Selects which Show method OnGUI runs; set to "mainmenu" in Start and afterwards only by
    /// ViewMoveDidComplete.
    /// </summary>
    private string screen;

    public GameObject view;
    /// <summary>
    /// Index into MapManager.Instance.mapList for the hotseat preview; ChangeMapDisplay moves it
    /// with wrap-around.
    /// </summary>
    private int currentMapIndex = 0;
    // fonts, etc.
    public GUIStyle creditHeaderStyle;
    public GUIStyle creditBodyStyle;
    public GUIStyle mapTitleStyle;
    public GUIStyle mapNumPlayersStyle;
    public GUIStyle textFieldStyle;

    public OTSprite creditInputBox;
    public OTSprite creditLogo;
    public OTSprite musicButton;
    public OTSprite minimapFrame;
	public OTSprite minimap;
    public OTSprite prevArrow;
    public OTSprite nextArrow;
    public OTSprite mapOver;

    public OTSprite ddLogo;

    public GUIText wwwText;

    // Menu items
    public GUIStyle versionStyle;
    public string versionNumber;
    /// <summary>
    /// Index into popupList; starts at 1 ("None"). Index 0 is a blank entry, and StartGame turns
    /// both 0 and 1 into a turn limit of 0.
    /// </summary>
    private int turnTimerIndex = 1;
    /// <summary>
    /// Picks the sub-screen that ShowMultiplayerScreen dispatches to.
    /// </summary>
    public string multiplayerMode;

    /// <summary>
    /// Style for the dropdown entries; its colours and padding are set in Start.
    /// </summary>
    private GUIStyle listStyle = new GUIStyle();

    private Popup popupControl;
    /// <summary>
    /// Turn-timer entries shown by the dropdown; filled in Start.
    /// </summary>
    private GUIContent[] popupList;
    /// <summary>
    /// Open/closed state of the dropdown, passed by ref to Popup.List so it persists between GUI
    /// passes.
    /// </summary>
    private bool showTurnTimerOptions;
    private bool picked;

    public PlayerProfile profile;

    /// <summary>
    /// Set when a signup is submitted; while it is true the profile screen keeps showing the signup
    /// form instead of the welcome text.
    /// </summary>
    private bool checkingProfile;
    /// <summary>
    /// Placeholder texts that the signup text fields start with.
    /// </summary>
    private string myName = "Username";
    private string myEmail = "Email";
    private string myPass = "Password";
    private string myPass2 = "Confirm";

    /// <summary>
    /// Credits page number; OnInput flips it between 1 and 2.
    /// </summary>
    private int creditScreen = 1;

    // transitions
    private MoveView viewPort;
    /// <summary>
    /// True while a view move or fade is running; OnGUI draws no controls while it is set.
    /// </summary>
    public bool isMoving;
    /// <summary>
    /// Once FadeScreen sets this, Update lowers the music volume every frame.
    /// </summary>
    private bool isFadingOut;

    // music
    private float musicVolume;

	// Use this for initialization
	private void Awake() {
		Debug.Log (MapManager.Instance.myGlobalVar);
	}
	/// <summary>
	/// Puts every preview sprite into its hidden state, builds the dropdown data and starts the
	/// fade-in.
	/// </summary>
	void Start () {

        // Keeps OnGUI from drawing buttons until the camera fade-in finishes and FirstFadeComplete
        // clears the flag.
        isMoving = true;
        isFadingOut = false;
        musicVolume = audio.volume;
        minimapFrame.alpha = 0f;
		minimap.alpha = 0f;
        prevArrow.alpha = 0f;
        nextArrow.alpha = 0f;
        mapOver.alpha = 0f;
        // Input on the hover region stays off, so the invisible sprite cannot start a game until
        // ShowMPScreenUI enables it.
        mapOver.registerInput = false;
        HideTrisks();

        // Entries 2 to 6 are seconds that StartGame parses. For example, index 3 gives "45", which
        // becomes 45f.
        popupList = new GUIContent[7];
        popupList[0] = new GUIContent("");
        popupList[1] = new GUIContent("None");
        popupList[2] = new GUIContent("30");
        popupList[3] = new GUIContent("45");
        popupList[4] = new GUIContent("60");
        popupList[5] = new GUIContent("90");
        popupList[6] = new GUIContent("120");
        
        listStyle.normal.textColor = Color.white; 
		// The chained assignments give hover and onHover the same 2x2 texture and set all four
		// paddings to 4.
		listStyle.onHover.background =
		listStyle.hover.background = new Texture2D(2, 2);
		listStyle.padding.left =
		listStyle.padding.right =
		listStyle.padding.top =
		listStyle.padding.bottom = 4;
        
        popupControl = new Popup();

        // CameraFadeAdd creates the fade overlay. CameraFadeFrom starts fully black and clears
        // over 0.5 s, then calls FirstFadeComplete on this gameObject through onCompleteTarget.
        iTween.CameraFadeAdd();
        iTween.CameraFadeFrom(iTween.Hash("amount", 1, "time", 0.5f, "onComplete", "FirstFadeComplete","onCompleteTarget",gameObject));

        viewPort = view.GetComponent<MoveView>();
        screen = "mainmenu";

        multiplayerMode = string.Empty;

        profile = new PlayerProfile();

        // Fades the logo to full alpha over 0.5 s.
        new OTTween(ddLogo, 0.5f, OTEasing.SineIn).Tween("alpha", 1f, OTEasing.SineOut);

	}

    /// <summary>
    /// Moves the logo 10 units right and 8 up over 5 s, then ping-pongs back and loops
    /// indefinitely.
    /// </summary>
    private void AnimateLogo()
    {
        Vector2 targetPos = ddLogo.position;
        targetPos.x += 10;
        targetPos.y += 8;
        
        new OTTween(ddLogo, 5f, OTEasing.Linear).Tween("position", targetPos, OTEasing.SineOut).PingPong().Loop();
    }

    /// <summary>
    /// Hides every object tagged LevelIcon at once; each one must carry an OTSprite.
    /// </summary>
    private void HideLevels()
    {
        GameObject[] levels = (GameObject.FindGameObjectsWithTag("LevelIcon"));

        foreach (GameObject obj in levels)
        {
            OTSprite sprite = obj.GetComponent<OTSprite>();
            sprite.alpha = 0f;
        }
    }

    /// <summary>
    /// Starts a 0.5 s fade-in on every LevelIcon. OnGUI calls this on each pass while the campaign
    /// screen is shown.
    /// </summary>
    private void ShowLevels()
    {
        GameObject[] levels = (GameObject.FindGameObjectsWithTag("LevelIcon"));
        
        foreach (GameObject obj in levels)
        {
            OTSprite sprite = obj.GetComponent<OTSprite>();
            new OTTween(sprite, 0.5f, OTEasing.Linear).Tween("alpha", 1f, OTEasing.Linear);
        }
    }

    /// <summary>
    /// Instantly hides every sprite tagged Trisk, each of which must carry an OTSprite.
    /// </summary>
    private void HideTrisks()
    {
        GameObject[] trisks = (GameObject.FindGameObjectsWithTag("Trisk"));

        foreach (GameObject obj in trisks)
        {
            OTSprite trisk = obj.GetComponent<OTSprite>();
            trisk.alpha = 0f;
        }
    }

    /// <summary>
    /// Uses a PlayerPrefs integer stored under each campaign map name as the frame index of its
    /// Trisks sprite. PlayerPrefs.GetInt returns 0 for a missing key, so maps with no stored value
    /// show frame 0.
    /// </summary>
    private void ShowTrisks()
    {
        int trisks = PlayerPrefs.GetInt("map_1");
        GameObject triskObj = GameObject.Find("Trisks1");
        OTSprite trisk = triskObj.GetComponent<OTSprite>();
        trisk.frameIndex = trisks;
        new OTTween(trisk, 0.5f, OTEasing.Linear).Tween("alpha", 1f, OTEasing.Linear);

        trisks = PlayerPrefs.GetInt("map_2");
        triskObj = GameObject.Find("Trisks2");
        trisk = triskObj.GetComponent<OTSprite>();
        trisk.frameIndex = trisks;
        new OTTween(trisk, 0.5f, OTEasing.Linear).Tween("alpha", 1f, OTEasing.Linear);

        trisks = PlayerPrefs.GetInt("map_3");
        triskObj = GameObject.Find("Trisks3");
        trisk = triskObj.GetComponent<OTSprite>();
        trisk.frameIndex = trisks;
        new OTTween(trisk, 0.5f, OTEasing.Linear).Tween("alpha", 1f, OTEasing.Linear);

        // The fourth sprite pairs with "map_10", the map name set by the fourth campaign button.
        trisks = PlayerPrefs.GetInt("map_10");
        triskObj = GameObject.Find("Trisks4");
        trisk = triskObj.GetComponent<OTSprite>();
        trisk.frameIndex = trisks;
        new OTTween(trisk, 0.5f, OTEasing.Linear).Tween("alpha", 1f, OTEasing.Linear);
    }

	// Update is called once per frame
	void Update () {

        // Only runs after FadeScreen, so the music fades out together with the camera.
        if (isFadingOut)
        {
            MusicFadeOut();
        }

        // mapOver acts as a hover highlight over the minimap: it is visible only while the pointer
        // is on it.
        if (OT.Over(mapOver))
        {
            mapOver.alpha = 1f;
        }
        else
        {
            mapOver.alpha = 0f;
        }
	}

    /// <summary>
    /// Stops the music if it is playing, otherwise starts it.
    /// </summary>
    public void ToggleMusic()
    {
        if (audio.isPlaying)
        {
            audio.Stop();
        }
        else
        {
            audio.Play();
        }
    }

    /// <summary>
    /// Unity can call OnGUI several times per frame, once for each GUI event, so everything drawn
    /// here is rebuilt on every call.
    /// </summary>
    void OnGUI() {

        // Scope constraints
        GUI.skin = mainMenuSkin;

        // Hidden on every pass; only ShowMainMenuScreen sets it back to visible, so the music
        // button appears only on the main menu.
        musicButton.alpha = 0f;

        if (!isMoving)
        {
            switch (screen)
            {
                case "mainmenu":
                    ShowMainMenuScreen();
                    break;
                case "campaign":
                    ShowSingleCampaignScreen();
                    // The campaign screen also fades in its level icons and the trisk frames.
                    ShowLevels();
                    ShowTrisks();
                    break;
                case "singleskirmish":
                    ShowSingleSkirmishScreen();
                    break;
                case "credits":
                    ShowCreditsScreen();
                    break;
                case "multiskirmish":
                    ShowMultiplayerScreen();
                    break;
                default:
                    break;
            }
        }
        else
        {
            // During a transition the icons are hidden, so they never show while the view is
            // moving.
            HideLevels();
            HideTrisks();
        }
	}

    /// <summary>
    /// Called by name by iTween when the opening fade ends; from then on OnGUI draws the menu.
    /// </summary>
    private void FirstFadeComplete()
    {
        isMoving = false;
    }

    /// <summary>
    /// Hides and disables the credit sprites that ShowCreditsScreen turns on.
    /// </summary>
    private void ShowMainMenuScreen()
    {
        creditInputBox.alpha = 0f;
        creditInputBox.registerInput = false;
        creditLogo.alpha = 0f;
        creditLogo.registerInput = false;
        musicButton.alpha = 1f;

        GUI.Label(new Rect(10, 726, 500, 20), versionNumber, versionStyle);
        
        if (GUI.Button(new Rect(632, 118, 220, 50), " Play Multiplayer"))
        {
            viewPort.MoveToScreen("multiskirmish");
        }

        if (GUI.Button(new Rect(632, 184, 220, 50), "Play Single Player"))
        {
            viewPort.MoveToScreen("campaign");
        }

        if (GUI.Button(new Rect(632, 248, 220, 50), "Credits"))
        {
            // Hides the multiplayer sprites that ShowMPScreenUI may have left visible before
            // moving to the credits.
            WipeMPScreenUI();
            viewPort.MoveToScreen("credits");
        }

        if (GUI.Button(new Rect(632, 314, 220,50), "Visit Website"))
        {
             // Opens the game's website in the system browser.
             Application.OpenURL("http://www.druidsduel.example/");
        }

        if (GUI.Button(new Rect(632, 377, 220, 50), "Exit Game"))
        {
            Application.Quit();
        }
    }

    private void ShowSingleCampaignScreen()
    {
        // Written on every pass, so the values are already in place when a map button calls
        // FadeScreen.
        MapManager.Instance.gameType = "campaign";
        MapManager.Instance.gameNetwork = "local";

        if (GUI.Button(new Rect(740, 609, 220, 50), "Main Menu"))
        {
            viewPort.MoveToScreen("mainmenu");
        }

        if (GUI.Button(new Rect(740, 678, 220, 50), "Play Multiplayer"))
        {
            viewPort.MoveToScreen("multiskirmish");
        }

        GUI.Label(new Rect(195, 128, 500, 30), "Play the first few campaign maps against a computer opponent.", creditBodyStyle);
        // Map buttons use their own skin; the main skin is restored at the end so later GUI calls
        // in the same pass are not affected.
        GUI.skin = mainMenuCampaignButtonSkin;

        // Each map name set here is also the PlayerPrefs key that ShowTrisks reads for that map.
        if (GUI.Button(new Rect(343, 185, 300, 80), "A Long Road"))
        {
            MapManager.Instance.mapName = "map_1";
            MapManager.Instance.gameType = "campaign";
            FadeScreen();
        }
        
        if (GUI.Button(new Rect(343, 300, 300, 80), "Perilous Borders"))
        {
            MapManager.Instance.mapName = "map_2";
            MapManager.Instance.gameType = "campaign";
            FadeScreen();
        }

        if (GUI.Button(new Rect(343, 415, 450, 80), "Crossing the Clouded Valley"))
        {
            MapManager.Instance.mapName = "map_3";
            MapManager.Instance.gameType = "campaign";
            FadeScreen();
        }

        if (GUI.Button(new Rect(343, 530, 400, 80), "The Battle for Gentry"))
        {
            MapManager.Instance.mapName = "map_10";
            MapManager.Instance.gameType = "campaign";
            FadeScreen();
        }
        
        GUI.skin = mainMenuSkin;
    }

    /// <summary>
    /// Shows only navigation buttons and an unavailability message; no game can be started from
    /// this screen.
    /// </summary>
    private void ShowSingleSkirmishScreen()
    {
        MapManager.Instance.gameType = "singleskirmish";
        MapManager.Instance.gameNetwork = "local";

        if (GUI.Button(new Rect(730, 450, 200, 30), "Main Menu"))
        {
            viewPort.MoveToScreen("mainmenu");
        }

        if (GUI.Button(new Rect(730, 490, 200, 30), "Single Player Campaign"))
        {
            viewPort.MoveToScreen("campaign");
        }

        if (GUI.Button(new Rect(730, 530, 200, 30), "Multiplayer Skirmish"))
        {
            viewPort.MoveToScreen("multiskirmish");
        }

        GUI.Label(new Rect(170, 220, 500, 30), "Limited Build", creditHeaderStyle);
        GUI.Label(new Rect(170, 255, 500, 30), "This build does not support Single Player games.", creditBodyStyle);
        GUI.Label(new Rect(170, 280, 500, 30), "Visit the website for final product details.", creditBodyStyle);

    }

    /// <summary>
    /// Draws one of two credit pages. creditInputBox stays invisible (alpha 0) but accepts input,
    /// so a click on it reaches OnInput and turns the page.
    /// </summary>
    private void ShowCreditsScreen()
    {
        if (GUI.Button(new Rect(769, 115, 200, 52), "Main Menu"))
        {
            viewPort.MoveToScreen("mainmenu");
        }

        creditInputBox.alpha = 0f;
        creditInputBox.registerInput = true;
        creditInputBox.onInput = OnInput;

        if (creditScreen == 1) {
            creditLogo.alpha = 0f;
            creditLogo.registerInput = false;

            GUI.Label(new Rect(230, 90, 200, 30), "Design & Programming", creditHeaderStyle);
            GUI.Label(new Rect(240, 125, 200, 30), "Alex Northwood", creditBodyStyle);
            GUI.Label(new Rect(270, 175, 200, 30), "Artwork", creditHeaderStyle);
            GUI.Label(new Rect(280, 210, 200, 30), "Alex Northwood", creditBodyStyle);
            GUI.Label(new Rect(280, 235, 200, 30), "Morgan Hale", creditBodyStyle);

            GUI.Label(new Rect(550, 175, 200, 30), "Music", creditHeaderStyle);
            GUI.Label(new Rect(560, 210, 200, 30), "Casey Lund", creditBodyStyle);

            GUI.Label(new Rect(320, 285, 200, 30), "AI Programming", creditHeaderStyle);
            GUI.Label(new Rect(330, 320, 200, 30), "Robin Tate", creditBodyStyle);

            GUI.Label(new Rect(270, 565, 200, 30), "SoundFX", creditHeaderStyle);
            GUI.Label(new Rect(280, 600, 200, 30), "OpenGameArt.org Community", creditBodyStyle);

            GUI.Label(new Rect(400, 650, 200, 30), "Made With", creditHeaderStyle);
            GUI.Label(new Rect(410, 685, 200, 30), "The Unity Game Engine & Orthello 2D Framework", creditBodyStyle);
        } 
        else 
        {
            // On page 2 the logo is visible and clickable, and its clicks go to the same OnInput
            // handler.
            creditLogo.alpha = 1f;
            creditLogo.registerInput = true;
            creditLogo.onInput = OnInput;

            GUI.Label(new Rect(320, 120, 200, 30), "special thanks to", creditHeaderStyle);
            GUI.Label(new Rect(350, 155, 200, 30), "Jamie Fenwick", creditBodyStyle);
            GUI.Label(new Rect(370, 180, 200, 30), "Drew Calloway", creditBodyStyle);
            GUI.Label(new Rect(390, 205, 200, 30), "Taylor Brooks", creditBodyStyle);
            GUI.Label(new Rect(410, 230, 200, 30), "Jordan Ellery", creditBodyStyle);
            GUI.Label(new Rect(430, 255, 200, 30), "Riley Ashford", creditBodyStyle);
            GUI.Label(new Rect(450, 280, 200, 30), "Friends at Example Studio", creditBodyStyle);

            GUI.Label(new Rect(390, 390, 200, 30), "Follow Tordevan Games", creditHeaderStyle);
        }
    }

    /// <summary>
    /// Shared click handler for both credit sprites; it acts only in the frame the left button goes
    /// down. The logo opens a website, and any other owner cycles the page: 1 becomes 2, 2 becomes
    /// 1.
    /// </summary>
    public void OnInput(OTObject owner)
    {
        if (Input.GetMouseButtonDown(0))
        {
            if (owner.name == "CreditsLogo")
            {
                Application.OpenURL("http://www.tordevan.example");
            }
            else
            {
                if (creditScreen > 1)
                {
                    creditScreen = 1;
                }
                else
                {
                    creditScreen += 1;
                }
            }
        }
    }

    /// <summary>
    /// Sets the mode and then dispatches on it, after drawing the two navigation buttons.
    /// </summary>
    private void ShowMultiplayerScreen()
    {
        multiplayerMode = "hotseat";
        
        if (GUI.Button(new Rect(728, 609, 220, 50), "Main Menu"))
        {
            viewPort.MoveToScreen("mainmenu");
        }

        if (GUI.Button(new Rect(728, 675, 220, 50), "Play Single Player"))
        {
            viewPort.MoveToScreen("campaign");
        }

        switch (multiplayerMode)
        {
            case "hotseat":
                ShowMPHotseatScreen();
                break;
            case "network":
                ShowMPNetworkScreen();
                break;
            case "profile":
                ShowProfileScreen();
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Stores hotseat settings in MapManager, shows the preview sprites and draws the details of
    /// the selected map.
    /// </summary>
    private void ShowMPHotseatScreen()
    {
        MapManager.Instance.gameType = "multiskirmish";
        MapManager.Instance.gameNetwork = "local";

        GUI.Label(new Rect(50, 110, 500, 30), "Choose a map for 2 - 4 player hotseat", creditBodyStyle);

        ShowMPScreenUI();

        // Builds the map list once, the first time it is found null.
        if (MapManager.Instance.mapList == null)
        {
            MapManager.Instance.BuildMapList();
        } 

        // With an empty list nothing is drawn and mapName is left unchanged.
        if (MapManager.Instance.mapList.Count > 0) 
        {
            MapProperties currentMap = MapManager.Instance.mapList[currentMapIndex];
            this.minimap.frameName = currentMap.mapfile;

            // Centres the 512-pixel title. On a 1024-pixel screen, 512 - 256 gives x = 256.
            int titlePos = Screen.width/2 - 256;
            GUI.Label( new Rect( titlePos, 160, 512, 40), currentMap.title, mapTitleStyle);
            GUI.Label( new Rect( 368, 500, 100, 100), currentMap.numPlayers.ToString(), mapNumPlayersStyle);
            GUI.Label( new Rect( 468, 526, 100, 25 ), currentMap.tileset, creditBodyStyle);
            GUI.Label( new Rect( 468, 551, 100, 25 ), "Turn Limit (seconds):", creditBodyStyle);
            
            GUI.skin = mainMenuDropdownSkin;
            // The open flag and selected index are passed by ref so the popup can update them; the
            // button caption is the currently selected entry.
            if (Popup.List(new Rect(668, 543, 60, 30), ref showTurnTimerOptions, ref turnTimerIndex, popupList[turnTimerIndex], popupList, listStyle, null))
            {
                
            }
            
            // Set on every pass, so StartGame always launches the map currently on display.
            MapManager.Instance.mapName = currentMap.mapfile;
        }
    }

    /// <summary>
    /// Finds the two buttons by object name, then hides them and every map preview sprite, and
    /// disables input on the hover region.
    /// </summary>
    private void WipeMPScreenUI()
    {
        OTSprite mainMenuButton = GameObject.Find("MPButton_MainMenu").GetComponent<OTSprite>();
        if (mainMenuButton != null)
        {
            mainMenuButton.alpha = 0f;
        }

        OTSprite campaignButton = GameObject.Find("MPButton_Campaign").GetComponent<OTSprite>();
        if (campaignButton != null)
        {
            campaignButton.alpha = 0f;
        }
        minimapFrame.alpha = 0f;
        minimap.alpha = 0f;
        prevArrow.alpha = 0f;
        nextArrow.alpha = 0f;
        mapOver.alpha = 0f;
        mapOver.registerInput = false;
    }

    /// <summary>
    /// Shows the preview sprites but leaves mapOver at alpha 0, because Update reveals it on hover.
    /// It enables mapOver's input with StartGame as the click handler.
    /// </summary>
    private void ShowMPScreenUI()
    {
        OTSprite mainMenuButton = GameObject.Find("MPButton_MainMenu").GetComponent<OTSprite>();
        if (mainMenuButton != null)
        {
            mainMenuButton.alpha = 1f;
        }

        OTSprite campaignButton = GameObject.Find("MPButton_Campaign").GetComponent<OTSprite>();
        if (campaignButton != null)
        {
            campaignButton.alpha = 1f;
        }

        minimapFrame.alpha = 1f;
        minimap.alpha = 1f;
        prevArrow.alpha = 1f;
        nextArrow.alpha = 1f;
        mapOver.alpha = 0f;
        mapOver.registerInput = true;
        mapOver.onInput = StartGame;
    }

    /// <summary>
    /// Acts only on the frame the left button is pressed. It turns the dropdown choice into
    /// seconds, stores it in MapManager and starts the fade-out.
    /// </summary>
    public void StartGame(OTObject owner)
    {
        if (Input.GetMouseButtonDown(0))
        {
            float turnTimer;

            if (turnTimerIndex <= 1)
            {
                turnTimer = 0.0f;
            } 
            else
            {
                // The entry text is parsed as a number. For example, index 4 gives "60", which
                // becomes 60f.
                turnTimer = (float)Convert.ToDecimal(popupList[turnTimerIndex].text);
            }

            MapManager.Instance.turnTimeLimit = turnTimer;
            FadeScreen();
        }
    }

    /// <summary>
    /// Any action containing "prev" steps back, and any other action steps forward, wrapping at
    /// both ends. With 3 maps maxIndex is 2: going back from 0 gives 2, and going forward from 2
    /// gives 0.
    /// </summary>
    public void ChangeMapDisplay(string action)
    {

        int maxIndex = (MapManager.Instance.mapList.Count - 1);

        if (action.Contains("prev"))
        {
            if ((currentMapIndex - 1) < 0)
            {
                currentMapIndex = maxIndex;
            }
            else
            {
                currentMapIndex -= 1;
            }
        } 
        else
        {
            if ((currentMapIndex + 1) > maxIndex)
            {
                currentMapIndex = 0;
            }
            else
            {
                currentMapIndex += 1;
            }
        }
    }

    /// <summary>
    /// Hides the map preview sprites. BeginGroup offsets every rect inside it by (100, 200) until
    /// EndGroup.
    /// </summary>
    private void ShowProfileScreen()
    {
        minimapFrame.alpha = 0f;
        minimap.alpha = 0f;
        prevArrow.alpha = 0f;
        nextArrow.alpha = 0f;
        mapOver.alpha = 0f;
        mapOver.registerInput = false;

        GUI.BeginGroup(new Rect(100, 200, 600, 500));
        // Shows the welcome text once a username other than "none" exists and no signup is
        // pending.
        if (profile.username != "none" && !checkingProfile)
        {
            GUI.Label(new Rect(0, 0, 200, 30), "Welcome back, " + profile.username + ".", creditHeaderStyle);
            if( GUI.Button( new Rect(132, 180, 110, 30), "Clear!") ) 
            { 
                profile.ClearPrefs();
            }
            checkingProfile = false;
        }
        else
        {
            GUI.Label(new Rect(0, 0, 300, 30), "Looks like you need to sign up!", creditHeaderStyle);
            GUI.Label(new Rect(20, 50, 100, 30), "Username:", creditBodyStyle);
            // The username field accepts at most 30 characters.
            myName = GUI.TextField (new Rect (130, 50, 150, 25), myName, 30);
            GUI.Label(new Rect(20, 80, 100, 30), "Email:", creditBodyStyle);
            myEmail = GUI.TextField (new Rect (130, 80, 250, 25), myEmail);
            GUI.Label(new Rect(20, 110, 100, 30), "Password:", creditBodyStyle);
            myPass = GUI.TextField (new Rect (130, 110, 150, 25), myPass);
            GUI.Label(new Rect(20, 140, 100, 30), "Confirm:", creditBodyStyle);
            myPass2 = GUI.TextField (new Rect (130, 140, 150, 25), myPass2);

            // Copies the form into the profile, marks a signup as pending and runs MapManager's
            // signup coroutine on this MonoBehaviour.
            if( GUI.Button( new Rect(132, 180, 110, 30), "Sign Me Up!") ) 
            {
                profile.username = myName;
                profile.email = myEmail;
                profile.password = myPass;
                profile.password2 = myPass2;
                
                checkingProfile = true;

                StartCoroutine( MapManager.Instance.PlayerSignup(profile) );

                // Shows MapManager's response text, if there is any, when the button is pressed.
                if (MapManager.Instance.responseText != null)
                {
                    wwwText.text = MapManager.Instance.responseText;    
                }
            }
        }
        GUI.EndGroup();
    }

    /// <summary>
    /// Sets network game settings in MapManager, hides the map preview and lists open games fetched
    /// from MapManager.
    /// </summary>
    private void ShowMPNetworkScreen()
    {
        MapManager.Instance.gameType = "network_multiplayer";
        MapManager.Instance.gameNetwork = "network";
        minimapFrame.alpha = 0f;
        minimap.alpha = 0f;
        prevArrow.alpha = 0f;
        nextArrow.alpha = 0f;
        mapOver.alpha = 0f;
        mapOver.registerInput = false;

        if( GUI.Button( new Rect(100, 120, 200,30), "Find Open Game") ) 
        {
            // Starts fetching the game list; the results show on later passes once
            // MapManager.gameList is filled.
            StartCoroutine( MapManager.Instance.GetNetworkGameList() );
        }

        // Copied on every pass, so the label follows MapManager's latest response.
        if (MapManager.Instance.responseText != null)
        {
            wwwText.text = MapManager.Instance.responseText;    
        }

        if (MapManager.Instance.gameList != null)
        {
            if (MapManager.Instance.gameList.Count > 0) 
            {
                // Buttons stack 50 pixels apart from y = 180; for example, the third one is at y =
                // 280.
                int xpos = 150;
                int ypos = 180;

                for (int i = 0; i < MapManager.Instance.gameList.Count; i++)
                {   
                    GameListing g = MapManager.Instance.gameList[i];
                    if( GUI.Button( new Rect(xpos, ypos, 200,30), g.mapName) ) 
                    {
                        // Stores the chosen game's id for the next scene, then fades out.
                        MapManager.Instance.gameID = g.gameID;
                        FadeScreen();
                    }
                    
                    ypos += 50;
                }
            }
        }

        GUI.Label(new Rect(100, 360, 200, 30), "Games in Progress", creditHeaderStyle);
    }

    /// <summary>
    /// Setting isMoving stops further GUI input. The camera fades to black over 1 s, and iTween
    /// then calls LoadScreen by name.
    /// </summary>
    private void FadeScreen()
    {
        isMoving = true;
        isFadingOut = true;
        iTween.CameraFadeAdd();
        iTween.CameraFadeTo(iTween.Hash("amount", 1, "time", 1, "onComplete", "LoadScreen","onCompleteTarget",gameObject));
    }

    /// <summary>
    /// Loads the game scene by its name; reached only through FadeScreen's completion callback.
    /// </summary>
    private void LoadScreen()
    {
        Application.LoadLevel("Game_scene");
    }

    /// <summary>
    /// Public hook that blocks GUI drawing while a view move runs.
    /// </summary>
    public void ViewMoveStarted()
    {
        isMoving = true;
    }

    /// <summary>
    /// The screen changes only when a move completes, so the old screen stays selected but undrawn
    /// during the move.
    /// </summary>
    public void ViewMoveDidComplete(string newScreen)
    {
        screen = newScreen;
        isMoving = false;
    }

    /// <summary>
    /// Lowers the volume by 0.9 per second; starting from a volume of 1, it reaches zero after
    /// about 1.1 s.
    /// </summary>
    private void MusicFadeOut()
    {
        if (musicVolume > 0) 
        {
            musicVolume -= 0.9f * Time.deltaTime;
            audio.volume = musicVolume;
        }
    }
}
