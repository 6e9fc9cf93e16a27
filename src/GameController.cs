using UnityEngine;
using System.Xml.Linq;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Text;
using System.Security.Cryptography;


public class GameController : MonoBehaviour, IModalDialogUser{

	public delegate void AnnounceCallback();

	// map info based on current map loaded
	public string tilesetName;
	public static int numPlayers;

	// game boimegna info
	public int tileManaValue = 2;
	public int relicValue = 10;
	public int minimumManaValue = 5;
	public int guardianCost = 5;
	public int hunterCost = 10;
	public int strikerCost = 15;
	public int walkerCost = 20;
	public int wolfCost = 10;
	public int eagleCost = 10;
	public int bearCost = 10;
	public int turtleCost = 5;
	public int bridgeCost = 5;
	public int landCost = 3;
	public int obstacleCost = 2;
	public int landStealCost = 3;
	public float defeatedPlayerManaBonusPercent = 0.1f;

	// game options borrowed from DDBC
	private float turnTimer;
	private float gameTimer;
	private float totalGameTime;
	private float turnTimeLimit;
	public bool gameOver = false;
	public string firstPlayer;
	public bool isPaused = false;
	public bool isRestartingTurn = false;
	public bool isAITurn = false;
	public bool reselectAttackingAnimal = false;
	public bool restartTurnCheck = false;

	// MapManager overrides - used when testing scenes
	public string mapOverride;

	// Version number
	public string gameVersionNumber = "0.0.0";

	// When variable is true we don't check for hanging bridges after every change
	public bool startingUp = true;

	// used to id the game in the event we should reload
	private string gameID;

	// announce string
	private string mapStoryText = string.Empty;
	public bool announcing = false;
	private float announceTimer;

	// tells the AI whether it's okay to take a turn yet in an intro room
	public bool storyTextMode = false;

	// control stats animation
	private bool animatedScore = false;

	// room stuff
	public static int longCols = 7;
	public static int shortCols = 6;
	public static int rows = 13;
	public static int tileWidth = 144;
	public static int tileHeight = 98;
    public static int tileSpaceHeight = 64;
	public static int numTileTypes = 4;
	public static int gameboardOffset = 50;

	public static bool attackEndsTurn = true;
	public static bool captureRelicEndsTurn = true;

	// Internal vars
	private string mapName;

	// externally linked game objects
	public GameState gameState;
	public Board board;
	public GameObject myGameLoc;
	public UnitManager unitManager;
	public PlayerManager playerManager;
	public EventManager eventManager;
	public OTSprite bgTintTexture;

	// skins
	public GUISkin mainMenuSkin;
	public GUISkin gameSceneSkin;
	public GUISkin GUIPlayerStatusLabel;
	public GUISkin GUIPlayerHealthStatusLabel;
	public GUISkin GUITopBarLabelWhite;
	public GUISkin GUITopBarLabelDimmed;
	public GUISkin GUITopBarLabelShadow;
	public GUISkin GUIGameState;
	public GUISkin statsHeaderSkin;
	public GUISkin statsLabelSkin;
	public GUIStyle defeatedLabelStyle;
	public GUIStyle storyTextStyle;

	// Gui elements
	public GUIText manaDisplay;
	public GUIText tooltip;
	public GUIText announceText;
	public OTSprite manaJarSprite;
	public OTSprite GUIBg;
	public OTSprite GUITopBg;
	public OTSprite announcePanel;
	public OTSprite statsPanel;
	public OTSprite actionCounter;

	public OTSprite warrenCharacter;
	public OTSprite GUIdialogBG;
	public OTTextSprite textSprite;


	public OTSprite KSButton;
	public OTSprite MMButton;

	private Queue<OTSprite> topClouds;
	private Queue<OTSprite> bottomClouds;
	private string cloudTypeTop;
	private string cloudTypeBottom;

	// Sound effects
	public AudioClip UnitMove;
	public AudioClip GuardianAttack;
	public AudioClip StrikerAttack;
	public AudioClip BearAttack;
	public AudioClip CaptureRelic;
	public AudioClip SpawnUnit;
	public AudioClip HunterShoot;
	public AudioClip BuildBridge;
	public AudioClip NewTurn;
	public AudioClip WolfSound;
	public AudioClip EagleSound;
	public AudioClip BearSound;
	public AudioClip TurtleSound;
	public AudioClip FlySound;
	public AudioClip CastSound;
	public AudioClip AlterLandSound;
	public AudioClip AlterObstacleSound;
	public AudioClip LandStealSound;
	public AudioClip DefeatSound;

	// Music
	public MusicManager musicManager;


	void OnLevelWasLoaded() {
		iTween.CameraFadeAdd();
		iTween.CameraFadeFrom( iTween.Hash( "amount", 1, "time", 0.2f));
	}

	public delegate void PauseHandler(bool pause);
	public static event PauseHandler onGamePause;

	private static Dictionary<string, int> directionRotations =
		new Dictionary<string, int>() { { "N", 180 }, { "NE", 240 },        { "E", 300 },
									    { "W", 0 },   { "NW", 120 },        { "S", 0 }, 
    									// Special Cases
									    { "L1SE", 0 },   { "L1E", 0 },
									    { "L2E", 0 },    { "L2SE", 4 }, { "L2NE", 4 },
									    { "R1SE", 1 },   { "R1E", 0 },
                                        { "R2E", 0 },    { "R2SE", 4 }, { "R2NE", 4 } };

	private static Dictionary<string, int> reverseDirectionRotations =
		new Dictionary<string, int>() { { "N", 0 },     { "NE", 60 },       { "E", 120 },
									    { "W", 180 },   { "NW", 240 },      { "S", 0 }, 
    									// Special Cases
									    { "L1SE", 0 },  { "L1E", 0 },
									    { "L2E", 0 },   { "L2SE", 2 }, { "L2NE", 2 },
									    { "R1SE", 3 },  { "R1E", 0 },
                                        { "R2E", 0 },   { "R2SE", 2 }, { "R2NE", 2 } };
										
	private static Dictionary<string, int> directionOffsets =
		new Dictionary<string, int>() { { "N", -130 },   { "NE", -70 },      { "E", -10 },
									    { "W", 170 },    { "NW", 110 },      { "S", 0 }, 
    									// Special Cases
									    { "L1SE", 0 },  { "L1E", 0 },
									    { "L2E", 0 },   { "L2SE", 4 }, { "L2NE", 4 },
									    { "R1SE", 5 },  { "R1E", 0 },
                                        { "R2E", 0 },   { "R2SE", 4 }, { "R2NE", 4 } };
										
	private static Dictionary<string, int> directionTurnAngles =
		new Dictionary<string, int>() { { "N", -180 },   { "NE", -120 },      { "E", -60 },
									    { "W", 120 },    { "NW", 60 },        { "S", 0 }, 
    									// Special Cases
									    { "L1SE", 0 },  { "L1E", 0 },
									    { "L2E", 0 },   { "L2SE", -60 },	{ "L2NE", -60 },
									    { "R1SE", 60 },  { "R1E", 0 },
                                        { "R2E", 0 },   { "R2SE", 60 }, { "R2NE", 60 } };
	
	void Awake() {
		Debug.Log(MapManager.Instance.myGlobalVar); 
		startingUp = true;
	}
	
	// Use this for initialization
	void Start () {
		
		// check time limit
		turnTimeLimit = MapManager.Instance.turnTimeLimit;
		
		// make local games the default
		if(MapManager.Instance.gameNetwork == null){ MapManager.Instance.gameNetwork = "local"; }
		
		// Choose right kind of game to star
		if (MapManager.Instance.gameNetwork == "local"){
			print( "starting local game" );
			StartNewLocalGame();
		} 
		
		if (MapManager.Instance.gameNetwork == "network"){
			print( "starting new network game!!");
			StartNewNetworkGame();
		}
		
	}
	
	// called by both StartNewNetworkGame and StartNewLocalGame - basically set all the basic stuff
	// we need for the game
	void GameSetup(){
		
		// set these vars
		gameOver = false;
		totalGameTime = 0;
		
		// show the GUI elements
		manaDisplay.enabled = true;
		tooltip.enabled = true;
		TileInfo.textOn = true;  // show the location info text
		statsPanel.alpha = 0;
		
		// hides the MM and Kickstarter buttons on game screen
		SetUpButtons();

		// set this turned off till we need it
		announceText.enabled = false;
		announceText.text = string.Empty;
		
		// clouds created here
		topClouds = new Queue<OTSprite>();
		bottomClouds = new Queue<OTSprite>();

		
	}
	
	// hides the MM and Kickstarter buttons on game screen
	private void SetUpButtons(){
		
		MMButton.alpha = 0;
		MMButton.registerInput = false;
		
		KSButton.alpha = 0;
		KSButton.registerInput = false;
		
	}
	
	
	void StartNewNetworkGame(){
		
		GameSetup();
		
		// get the chosen GameListing - should be set by previous menu - or fail!
		GameListing ngame = MapManager.Instance.GetSelectedNetworkGame();
		gameID = ngame.gameID;


		if( ngame.mapName != null ) {
			print( ngame.mapName );
			board.LoadMapFromXML( ngame.mapName );
		} else {

			ngame.mapName = mapOverride;
			print( "No map given from Server or MapManager. Loading something safe." );
			board.LoadMapFromXML( ngame.mapName );
		}

		// update the game state
		UpdateSettings();

		// create the season
		SetGameBackground( tilesetName );

		// Creating the gameboard
		CreateGameLocations();
		
		StartCoroutine( SetUpNetworkPlayers( ngame ) );
	}	

	IEnumerator SetUpNetworkPlayers( GameListing game ){
		
		// wait until we get the game state to set this up
		yield return StartCoroutine( MapManager.Instance.GetPlayerNumber() );
		
		// Players
		playerManager.Setup( MapManager.Instance.gameType, game.numPlayers,
							  game.firstPlayer, MapManager.Instance.clientPlayerNumber );
		
		// GameState class
		gameState.Reset();
		
		// Announce
		announcing = false;
		
		// Mana Display
		manaDisplay.text = gameState.currentPlayerMana.ToString();
		
		// Tooltip
		UpdateTooltip( string.Empty );
		
		// this tells the game listings which gameID we want to find events for
		eventManager.myPlayerNumber = MapManager.Instance.clientPlayerNumber;
		firstPlayer = playerManager.GetCurrentPlayer().color;
		ChangeTurn( true );
		
		musicManager.StartSeasonMusic( tilesetName );
		
	}


	// this is a test game with random spawned units
	void StartNewLocalGame(){
		
		GameSetup();

		// load either mapmanager map or override if there is none given that I'm aware
		if( MapManager.Instance.mapName != null ) {
			board.LoadMapFromXML( MapManager.Instance.mapName );
		} else {

			MapManager.Instance.mapName = mapOverride;
			print( "No map given from MapManager. Loading override: " + MapManager.Instance.mapName );
			board.LoadMapFromXML( MapManager.Instance.mapName );
		}
			
		// if this game is a local test game, we will give it a random GameID
		string tempID = MapManager.Instance.mapName + UnityEngine.Random.Range( 100, 100000 ).ToString() + DateTime.Now.ToString();
		byte[] bytes = new System.Text.UTF8Encoding().GetBytes( tempID );
		byte[] hash = MD5.Create().ComputeHash( bytes );
		gameID = BitConverter.ToString( hash ).Replace( "-", String.Empty ).ToLower();
		
		// update the game state
		UpdateSettings();

		// create the season
		SetGameBackground( tilesetName );

		// Creating the gameboard
		CreateGameLocations();

		// Music
		musicManager.StartSeasonMusic( tilesetName );		
		
		// Announce
		announcing = false;
		
		// Mana Display
		manaDisplay.text = gameState.currentPlayerMana.ToString();
		
		// Tooltip
		UpdateTooltip( string.Empty );
		
		if( MapManager.Instance.gameType == "campaign" ){
			
			// Players
			playerManager.Setup( MapManager.Instance.gameType, numPlayers );
			
			// Choose first player after players are set up
			firstPlayer = playerManager.GetCurrentPlayer().color;
			
			// GameState class
			gameState.Reset();  // this might be weird. 
			
			StartCampaignMap();
			
		} else {
			
			// Players
			playerManager.Setup( MapManager.Instance.gameType, numPlayers );
			
			// Choose first player after players are set up
			firstPlayer = playerManager.GetCurrentPlayer().color;
			
			// GameState class
			gameState.Reset();  // this might be weird. 
			
			ChangeTurn( true );
		
		}
	}
	
	// reveals and starts the campaign intro screen
	void StartCampaignMap() {
		
		storyTextMode = true;
		
		// re-use last sprite ( why not ) Start by moving Gui in
		if( mapStoryText.Length > 0 ) {

			 
			Vector2 newPosition = GUIdialogBG.position;
			newPosition.x += 1024;
			
			new OTTween(GUIdialogBG, 0.3f, OTEasing.Linear)
				.Tween("position", newPosition, OTEasing.SineOut).OnFinish(
				delegate (OTTween tween) { 
					
					// Now move Warren in
					Vector2 warrenNewPosition = warrenCharacter.position;
					warrenNewPosition.x += 100;
					warrenNewPosition.y += 459;
					
					new OTTween(warrenCharacter, 0.5f, OTEasing.Linear).Tween("position", warrenNewPosition, OTEasing.SineOut).OnFinish(
					delegate (OTTween mytween) { 

						GUIdialogBG.registerInput = true;
						GUIdialogBG.onInput = NextDialog;

						// sprite text fade stuff
						textSprite.alpha = 0;
						textSprite.text = mapStoryText;
					
						// move text box up
						Vector2 newSpritePosition = textSprite.position;
						newSpritePosition.y += 222;
						new OTTween(textSprite, 0.3f, OTEasing.Linear).Tween("position", newSpritePosition, OTEasing.SineOut);
					
						// fade text in
						new OTTween(textSprite, 0.3f, OTEasing.SineIn).Tween("alpha", 1f, OTEasing.SineOut);
						});
					
					});											
								
		} else {
			
			// Ready to start!
			ChangeTurn( true );
			
		}
		
		
	}
	
	// Input handler for GUI dialog - basically dismiss the window
	private void NextDialog( OTObject owner ) {
		HideStoryDialogElements();
	}
		
	
	private void HideStoryDialogElements() {
		
		GUIdialogBG.registerInput = false;
		
		Vector2 textTarget = textSprite.position;
		textTarget.y -= 222;		
		new OTTween(textSprite, 0.3f, OTEasing.Linear).Tween("position", textTarget, OTEasing.SineOut);
		
		// fade text out
		new OTTween(textSprite, 0.3f, OTEasing.SineIn).Tween("alpha", 0f, OTEasing.SineOut).OnFinish(
		delegate (OTTween thetween) {
			
			// Warren byeBye
			Vector2 startWarrenPosition = warrenCharacter.position;
			startWarrenPosition.x -= 100;
			startWarrenPosition.y -= 459;
									
			new OTTween(warrenCharacter, 0.3f, OTEasing.Linear).Tween("position", startWarrenPosition, OTEasing.SineOut).OnFinish(
			delegate (OTTween mytween) {
				
				Vector2 newPosition = GUIdialogBG.position;
				newPosition.x -= 1024;
				
				new OTTween(GUIdialogBG, 0.3f, OTEasing.Linear)
					.Tween("position", newPosition, OTEasing.SineOut).OnFinish(
					delegate (OTTween tween) { 

						// ready to start!
						playerManager.Setup( MapManager.Instance.gameType, numPlayers );
						
						// Choose first player after players are set up
						firstPlayer = playerManager.GetCurrentPlayer().color;
						
						// GameState class
						gameState.Reset();  // this might be weird.         

						// go!
						storyTextMode = false;
						ChangeTurn( true );

						});
					});
				});
		
		
	}

	
	
	// Called every frame
	void Update(){
		
		// check here if it's not the user's turn
		if( !gameOver && !isPaused ){
		
			// turn timer if setting is on
			if( turnTimeLimit > 0 ){
				// With a time limit the timer counts down; without one it counts up.
				// ResetTurnTimer starts the countdown at limit + 1, so the turn runs out when the
				// timer drops below 1.
				turnTimer -= Time.deltaTime;
				if( turnTimer < 1 && !startingUp ){
					Announce( "Time is Up!" );
				}
			} else {
				turnTimer += Time.deltaTime;
			}
	
			// count elapsed time
			gameTimer += Time.deltaTime;
		}
		
		// clouds
		if( topClouds != null ) {
			// Each cloud queue keeps at most two sprites. A new one is spawned once the front
			// cloud passes x = -512, and the front one is destroyed once it passes 512. Peek
			// requires SetGameBackground to have seeded both queues first.
			OTSprite checkSpriteTop = topClouds.Peek();
			if( checkSpriteTop.position.x > -512 && topClouds.Count < 2 ) { // start new
				SpawnTopCloud();
			} 
			
			if( checkSpriteTop.position.x > 512 ) {
				
				Destroy(topClouds.Dequeue()); // remove the old
			
			}
		
			OTSprite checkSpriteBottom = bottomClouds.Peek();
			if( checkSpriteBottom.position.x > -512 && bottomClouds.Count < 2 ) { // start new
				SpawnBottomCloud();
			} 
			
			if( checkSpriteBottom.position.x > 512 ) {
				
				Destroy(bottomClouds.Dequeue()); // remove the old
			
			}
		}

		
	}
	
	// makes a cloud in the top left corner
	void SpawnTopCloud() {

		topClouds.Enqueue( OT.CreateSpriteAt( cloudTypeTop, new Vector2( -2191f, 154f ) ) );
		
	}
	
	
	// makes a cloud in the bottom left corner
	void SpawnBottomCloud() {

		bottomClouds.Enqueue( OT.CreateSpriteAt( cloudTypeBottom, new Vector2( -2166f, -235f ) ) );
		
	}
		
	// Update unset game variables with loaded map values
	private void UpdateSettings(){
		
		MapProperties mapProperties = board.GetMapProperties();
		if( mapProperties.title != null ) mapName = mapProperties.title;
		else {
 			print( "This map does not have a title!" );
			mapName = "Untitled Board";
		}

		numPlayers = mapProperties.numPlayers;
		if( mapProperties.tileset != null ) tilesetName = mapProperties.tileset;
		else {
			tilesetName = "Highsommar";
		}

		// update tile mana values with the values in the map - should be the same, but hey
		if( mapProperties.tileManaValue > 0 ) tileManaValue = mapProperties.tileManaValue;
		if( mapProperties.relicValue > 0 ) relicValue = mapProperties.relicValue;

		// story stuff
		if( mapProperties.storyText != null ) mapStoryText = mapProperties.storyText;

		
		// Two-player maps hide the red and black markers. Three-player maps hide only the black
		// one.
		if( numPlayers == 2 ){
			GameObject dotLocation = GameObject.Find ("PH_RedDot");
			dotLocation.SetActive(false);
			
			dotLocation = GameObject.Find ("PH_BlackDot");
			dotLocation.SetActive(false);
			
		}
		
		if( numPlayers == 3 ){
			GameObject dotLocation = GameObject.Find ("PH_BlackDot");
			dotLocation.SetActive(false);
			
		}
				
	}

/*
 * 
 * GUI STUFF
 *  
 */
 
 
	void OnGUI(){

		GUI.skin = GUIGameState;
		GUI.Label (new Rect (124,752,150,30), "v" + gameVersionNumber ); // this is DDBC version

		// check to see if the game is over - if so, show that end screen first, letting the game over
		// variables trigger things
		if( gameOver ) {
			
			ShowStatsScreen();
			
		} else {
		
		/*
		 *
		 * MAIN GUI ELEMENTS
		 * 
		 */
		
			// Time left
			GUI.skin = GUITopBarLabelShadow;
			// Each top bar label is drawn twice, the second 1 px up and left in the lighter skin,
			// over the first in the shadow skin.
			GUI.Label(new Rect(19,8,300, 26), mapName ); // Map name
			GUI.Label(new Rect(663,8,160, 26), "Round: " + gameState.turn ); // Round Counter
			// Elapsed Time
			int minutes = (int)gameTimer / 60;
			int seconds = (int)gameTimer % 60;
			string elapsedTime = string.Empty;
			// Seconds are padded to two digits, so 125 s shows as "2:05".
			if( seconds.ToString().Length == 1 ) {
				elapsedTime = minutes + ":0" + seconds;
			} else{
				elapsedTime = minutes + ":" + seconds;
			}
			GUI.Label(new Rect(790,8,200, 26), "Time: " + elapsedTime);
			
			// round stuff
			if ( announcing ) {
				GUI.skin = GUITopBarLabelDimmed;
			} else {
				GUI.skin = GUITopBarLabelWhite;
			}
					
			GUI.Label(new Rect(18,6,300, 26), mapName ); // Map name
			GUI.Label(new Rect(662,6,160, 26), "Round: " + gameState.turn ); // Round Counter
			GUI.Label(new Rect(789,6,200, 26), "Time: " + elapsedTime);
				
			if( !storyTextMode ) {
				/*
				 * 
				 * LOCATION INFO BOXES
				 * 
				 */
				
				// Gamespace Info - a bit different from AGD because we only show selectedX and
				// selectedY if something is already selected - that way we're not always showing
				// the last tile's info - confusing for players
				GameObject targetLocation = GameObject.Find ("GL:" + gameState.selectedX + "-" + gameState.selectedY);
				if (targetLocation != null) { // fixes an annoying error that happens sometimes
					GameSpace infoArea = targetLocation.GetComponent<GameSpace>();
					if (infoArea != null) { // fixes dodgy bug crash
						
						LocationDetails dLocation = infoArea.GetLocationInformation();
						if ( dLocation.isOccupied && gameState.unitSelected ) { // only show stats if space is occp and unit selected
							
							GameObject myAnimal = GameObject.Find("Unit:" + gameState.selectedX + "-" + gameState.selectedY );

							UnitStatus aStatus = myAnimal.GetComponent<UnitStatus>();
							if( aStatus.enabled ){ // only show me moves when they are allowed
								
								// figure out different values based on animal type
								Vector2 counterPosition;
					        	counterPosition = new Vector2(targetLocation.transform.position.x, targetLocation.transform.position.y + 92);
								
								// show how many actions we have left
								actionCounter.frameIndex = aStatus.actions - 1;
								
								// if changed to Bear, alter position
								if ( aStatus.upgraded ) {
									// Upgraded Bears are taller, so their counter sits 114 px
									// above the space instead of 92.
									if( myAnimal.tag.Contains("Bear") ) {
										counterPosition = new Vector2(targetLocation.transform.position.x, targetLocation.transform.position.y + 114);
									} else {
										counterPosition = new Vector2(targetLocation.transform.position.x, targetLocation.transform.position.y + 92);
									}
								}
								
								// update position
								actionCounter.position = counterPosition;
								actionCounter.alpha = 1;
							} else {
								actionCounter.alpha = 0;
							}
						} else {
							actionCounter.alpha = 0;
						}
					}
				}
			
				
				/*
				 * 
				 * MANA PANEL
				 * 
				 */		
				GUI.skin = GUIPlayerStatusLabel;
				GUI.Label(new Rect(41,624,200, 26), "Mana Strength");
	
				// now player stats
				UpdatePlayerHealthGUI();

				/*
				 * 
				 * POP-UP ANNOUNCEMENT STUFF - this is most useful for phase changes
				 * 
				 */

				if ( announcing ) {
					
					// OnGUI runs more than once a frame, so the timer advances on the repaint alone.
					if( Event.current.type == EventType.Repaint ) {
						announceTimer += Time.deltaTime;
					}
					isPaused = true;
					TogglePause(isPaused);
					
					// background tint for sprites
					bgTintTexture.position = new Vector2(0, 0);
					bgTintTexture.size = new Vector2(Screen.width, Screen.height);
					
					
					announcePanel.alpha = 1;
					announceText.enabled = true;
					
					// After 7 s of announcing, the panel closes and the game unpauses. If the turn
					// timer had run out, the turn is then forced to change.
					if( announceTimer > 7f ) {
						announcePanel.alpha = 0;
						announceTimer = 0;
						bgTintTexture.position = new Vector2(-Screen.width, 0);
						bgTintTexture.size = new Vector2(2, 2);
						announcing = false;
						announceText.enabled = false;
						isPaused = false;
						TogglePause(isPaused);
						
						// if the timer ran out - force a new turn, sent to the server when it is this client's own
						if( turnTimeLimit > 0 && turnTimer < 1 ) {
							ChangeTurn( !playerManager.GetCurrentPlayer().isThisClient );
						}
						
					}
				}
			}

		}

		// make this a callback and an else so that we show the panel AFTER the player clicks OK? What about
		// secondary announcements, such as stray unit Spawns?
		if( isPaused && !gameOver && !announcing && !restartTurnCheck ){
			
			// Dialog
			string messageText = "Would you like to Quit this game and return to the Main Menu?";
			
			MonoSingleton<ModalDialog>.Instance.Show(messageText, "Go to Main Menu", "Cancel", this, "id_twobuttons2" );
			MonoSingleton<ModalDialog>.Instance.ModalDialogGui();			
		}

		// restart a turn.
		if( isPaused && restartTurnCheck ) {
			
			string messageText = "Do you want to restart your turn?";
			
			MonoSingleton<ModalDialog>.Instance.Show(messageText, "Restart Turn", "Cancel", this, "id_twobuttons2" );
			MonoSingleton<ModalDialog>.Instance.ModalDialogGui();
		}
		
	}	// end on gui

	void UpdatePlayerHealthGUI(){
	
		int xloc = 100;
		int yloc = 658;
	
		
		
		GUI.skin = GUIPlayerHealthStatusLabel;
		for( int i = 0; i < numPlayers; i++ ){
			
			Player thePlayer = playerManager.GetPlayer(i);
			if( thePlayer.active ){
			
				// get mana stat for each player
				GameObject[] playersNormalTiles = GameObject.FindGameObjectsWithTag( thePlayer.ownerTag );
				GameObject[] playersRelicTiles = GameObject.FindGameObjectsWithTag( thePlayer.ownerTag + "WithRelic" );
				
				int numTiles = playersNormalTiles.Length;
				int numRelics = playersRelicTiles.Length;
				// This preview repeats the top-up rule of CalculatePlayerMana without changing
				// manaBank. So it shows what each player would get next turn, not what they hold
				// now.
				int manaValue = ( numTiles * tileManaValue ) + ( numRelics * relicValue );
				 
				if( manaValue < minimumManaValue && thePlayer.manaBank > 0) {
					
					
					if( ( thePlayer.manaBank + manaValue ) < minimumManaValue){
						
						manaValue = thePlayer.manaBank + manaValue;
			
					} else if ( ( thePlayer.manaBank + manaValue ) >= minimumManaValue) {
						
						manaValue = minimumManaValue;
						
					}
				
				}
				
				// Example of the figure in brackets: a player who has generated 120 mana shows
				// floor(120 * 0.1) = 12. Anything under 5 shows as 5.
				int bonusMana = Mathf.FloorToInt( thePlayer.stat_mana_gen * defeatedPlayerManaBonusPercent );
				if( bonusMana < 5 ) bonusMana = 5;
				
				GUI.Label(new Rect(xloc,yloc,350, 26), manaValue.ToString() + "/" + thePlayer.stat_mana_gen.ToString()
					 + " (+" + bonusMana.ToString() + ")" );

			} else {
				
				// show that the player is defeated
				GUI.Label(new Rect(xloc,yloc+2,150, 26), "Defeated", defeatedLabelStyle );
			}
			
			yloc += 21;
		}
	
	}
	
	/*
	 * MODAL DIALOG POP-UP HANDLERS
	 */
	
	// button 1  in this modal  = quit game
	public void ModalSelectedButton1( string id ) {
		
		// unpause
		isPaused = false;
		
		// Button 1 means restart the turn when restartTurnCheck is set, and go to the main menu
		// otherwise.
		if( restartTurnCheck ) {
			
			// reset variable
			restartTurnCheck = false;
			TogglePause(isPaused);
		
			// do the goods
			RestartTurn();
			
		} else {
			
			// go back to main menu
			Application.LoadLevel( "MainMenu_scene" );
		}
	}
	   
	// cancel on the dialog, just unpause
	public void ModalSelectedButton2( string id ) {
		
		// unpause
		isPaused = false;
		restartTurnCheck = false;
		
		TogglePause(isPaused);

		// shut up and don't do anything
	}
	
	// what is this for?
    public void ModalSelectedButton3( string id ) {
		
		// unpause
		isPaused = false;
		restartTurnCheck = false;
		
		TogglePause(isPaused);
		
		// shut up and don't do anything
	}
		
	/*
	 * Make the board
	 */
	void CreateGameLocations(){
		
		// For tracking where to position each location
		int i;
		int c = 0;
		int r = 0;
		int y = 242;
		// The first column is centred half a tile in from the left screen edge, plus 8 px. Example
		// at 1024 wide: -512 + 72 + 8 = -432.
		int x = ( Screen.width / 2) * -1;
		
		x = x + ( tileWidth / 2 ) + 8;
		
		// Create the game areas out of prefabs as we go
		print( "creating game spaces with season: " + tilesetName );
		for(r = 0; r < rows; r++){
			if(r % 2 == 0) {
				c = x;
				for(i = 0; i < longCols; i++){
					
					Vector3 objectLocation = new Vector3(c, y, -120);
					Vector3 objectRotation = new Vector3(64.86f, 0, 45);
					
					GameObject locationContainer = (GameObject) Instantiate(myGameLoc, objectLocation, Quaternion.Euler(objectRotation));
					GameSpace locationComponent = locationContainer.GetComponent<GameSpace>();
					locationComponent.SetCoordinates(i,r);
					
					// The "GL:x-y" names are how every lookup in this class finds a space, so this
					// format must not change.
					locationContainer.name = "GL:" + i + "-" + r;
					
					locationComponent.CreateTile( tilesetName, board.GetTile( r, i ) );
					locationComponent.CreateObstacle( tilesetName, board.GetObstacle( r, i ) );
					locationComponent.SetOwner( board.GetOwner( r, i ) );
					
					// Check for unit and create
					int thisUnit = board.GetUnit( r , i );
					if(thisUnit > 0){
						unitManager.SpawnUnit(thisUnit, i , r);
					}
					
					c = c + tileWidth;
				}
			} else {
				// Short rows are shifted right by half a tile, 72 px, so they sit between the
				// long-row spaces.
				c = x + ( tileWidth / 2 );
				for(i = 0; i < shortCols; i++){
					
					Vector3 objectLocation = new Vector3(c, y, -120);
					Vector3 objectRotation = new Vector3(64.86f, 0, 45);
					
					GameObject locationContainer = (GameObject) Instantiate(myGameLoc, objectLocation, Quaternion.Euler(objectRotation));
					GameSpace locationComponent = locationContainer.GetComponent<GameSpace>();
					locationComponent.SetCoordinates(i,r);
					
					locationContainer.name = "GL:" + i + "-" + r;
					
					locationComponent.CreateTile( tilesetName, board.GetTile(r,i));
					locationComponent.CreateObstacle( tilesetName, board.GetObstacle(r,i));
					locationComponent.SetOwner( board.GetOwner( r, i ) );
					
					// Check for unit and create
					int thisUnit = board.GetUnit(r,i);
					if(thisUnit > 0){
						unitManager.SpawnUnit(thisUnit, i , r);
					}
					
					c = c + tileWidth;
				}
				
			}
			// Each row is placed 32 px lower, which is half of tileSpaceHeight, so alternate rows
			// interlock.
			y = y - (tileSpaceHeight/2);
		}
		
	}
	
	/*
	 * Refresh the board
	 */
	void ResetGameLocations(){
		
		// For tracking where to position each location
		int i;
		int r = 0;
		for(r = 0; r < rows; r++){
			if(r % 2 == 0) {
				for(i = 0; i < longCols; i++){
					
					// GameSpace stuff
					GameObject locationContainer = GameObject.Find ("GL:" + i + "-" + r );
					if (locationContainer != null) {
					
						GameSpace locationComponent = locationContainer.GetComponent<GameSpace>();
						
						// Destroy current Unit
						unitManager.DestroyUnit( i, r );
						
						// Destroy the land object
						locationComponent.DestroyLand();

						locationComponent.CreateTile( tilesetName, board.GetTile(r,i));
						locationComponent.CreateObstacle( tilesetName, board.GetObstacle(r,i));
						locationComponent.SetOwner( board.GetOwner( r, i ) );
						
						// Check for unit and create
						int thisUnit = board.GetUnit(r,i);
						if(thisUnit > 0){
							
							if( unitManager.IsTurtle( thisUnit ) ){
								
								unitManager.SpawnTurtle( thisUnit, i , r);
								
							} else {
								unitManager.SpawnUnit(thisUnit, i , r);
								
							}
							
						}
					} else {
						print("location is null");
					}
				}
			} else {
				for(i = 0; i < shortCols; i++){
					
					// GameSpace stuff
					GameObject locationContainer = GameObject.Find ("GL:" + i + "-" + r );
					if (locationContainer != null) {
					
						GameSpace locationComponent = locationContainer.GetComponent<GameSpace>();
						
						// Destroy current Unit
						unitManager.DestroyUnit( i, r );
						
						// Destroy the land object
						locationComponent.DestroyLand();
						
						locationComponent.CreateTile( tilesetName, board.GetTile(r,i));
						locationComponent.CreateObstacle( tilesetName, board.GetObstacle(r,i));
						locationComponent.SetOwner( board.GetOwner( r, i ) );
					
						// Check for unit and create
						int thisUnit = board.GetUnit(r,i);
						if(thisUnit > 0){
							
							if( unitManager.IsTurtle( thisUnit ) ){
								
								unitManager.SpawnTurtle( thisUnit, i , r);
								
							} else {
								unitManager.SpawnUnit(thisUnit, i , r);
								
							} 
						}
					} else {
						print("location is null");
					}
				}
				
			}
		}
  		
	}
	
	/*
	 * Remove the board
	 */
	void DestroyGameLocations(){
		
		// For tracking where to position each location
		int i;
		int r = 0;
		// remove game locations
		for(r = 0; r < rows; r++){
			if(r % 2 == 0) {
				for(i = 0; i < longCols; i++){
					
					// GameSpace stuff
					GameObject locationContainer = GameObject.Find ("GL:" + i + "-" + r );
					if (locationContainer != null) {
						GameSpace locationComponent = locationContainer.GetComponent<GameSpace>();
						
						Destroy(locationComponent);
						Destroy(locationContainer);
						
					}
					
					// Destroy current Unit
					unitManager.DestroyUnit( i, r );
						
				}
			} else {
				for(i = 0; i < shortCols; i++){
					
					// GameSpace stuff
					GameObject locationContainer = GameObject.Find ("GL:" + i + "-" + r );
					if (locationContainer != null) {
					
						GameSpace locationComponent = locationContainer.GetComponent<GameSpace>();
						
						Destroy(locationComponent);
						Destroy(locationContainer);
						
					}
					
					// Destroy current Unit
					unitManager.DestroyUnit( i, r );
						
				}
			}
		}
	}
	
	IEnumerator MultiMoveWait( Vector2 here ) {
		
		if( !gameOver ) {
		// this is necessary for the Turtle - gives the renderer a chance to update
			yield return new WaitForSeconds( 0.05f ); 
		 
			SelectTile( here );
		}
	}

	IEnumerator RenamingUnit( int unitType, int gameX, int gameY ) {
		
		if( !gameOver ) {		
		// this is necessary for the Striker/Bear - gives the renderer a chance to update
			yield return new WaitForSeconds( 0.05f ); // white sprite flicker
			 
			unitManager.SpawnUnit(unitType, gameX, gameY );
		}
	}


	public void SelectTile(Vector2 coord){
		
		int selectedTileX = (int) coord.x;
		int selectedTileY = (int) coord.y;
		int extraAction = 0;
		
		TileInfo.message = selectedTileX.ToString() + ", " + selectedTileY.ToString();
	
		if(gameState.unitSelected){
			/* 
			 * Moving a selected unit! 
			 */ 
			
			
			// Clicked a location that is in targeting range?
			Move targetLocation = IsInRange(selectedTileX,selectedTileY, gameState.selectionTargetMoves);
			if(targetLocation.cursor != "noMove"){
				
				// Get selected target location with all its data bits
				GameObject selectedLocation = GameObject.Find("Unit:"+gameState.selectedX+"-"+gameState.selectedY);
				
				switch(targetLocation.cursor) {
					
				  case "move":
				    extraAction = unitManager.MoveUnit(gameState.selectedX,gameState.selectedY, gameState.selectedOwner, selectedTileX,selectedTileY);
					audio.PlayOneShot(UnitMove);
					if( MapManager.Instance.gameNetwork == "network" ){
						eventManager.PackageTurnEvent( gameState.selectedX, gameState.selectedY, 
													   selectedTileX, selectedTileY, gameState.selectedOwner, (int)TurnEvent.eventType.move );
					}
				    break;
				  case "attack":
				    extraAction = unitManager.AttackUnit(gameState.selectedX,gameState.selectedY, gameState.selectedOwner, selectedTileX,selectedTileY);
					
					if( gameState.selectedType.Contains("Striker") ) {
						audio.PlayOneShot(StrikerAttack);
					} else if( gameState.selectedType.Contains("Bear") ) {
						audio.PlayOneShot(BearAttack);
					} else {
						audio.PlayOneShot(GuardianAttack);
					}
					
					playerManager.CountCapture();
					
					if( MapManager.Instance.gameNetwork == "network" ){
						eventManager.PackageTurnEvent( gameState.selectedX, gameState.selectedY, 
													   selectedTileX, selectedTileY, gameState.selectedType,
													   gameState.selectedOwner, (int)TurnEvent.eventType.attack );
					}
				    break;
				  case "fly":
				    extraAction = unitManager.FlyUnit(gameState.selectedX,gameState.selectedY, gameState.selectedOwner, selectedTileX,selectedTileY);
					audio.PlayOneShot(FlySound);
					
					if( MapManager.Instance.gameNetwork == "network" ){
						eventManager.PackageTurnEvent( gameState.selectedX, gameState.selectedY, 
													   selectedTileX, selectedTileY, gameState.selectedOwner, (int)TurnEvent.eventType.fly );
					}
					unitManager.ChangeUnitBack( selectedTileX, selectedTileY );
				    break;
				  case "shoot":
				    // Will hold a barrier back because Walkers can land on Shot spaces
				    unitManager.ShootUnit(gameState.selectedX,gameState.selectedY, gameState.selectedOwner, selectedTileX,selectedTileY);
					audio.PlayOneShot(HunterShoot);
					
					if( MapManager.Instance.gameNetwork == "network" ){
						eventManager.PackageTurnEvent( gameState.selectedX, gameState.selectedY, 
													   selectedTileX, selectedTileY, gameState.selectedOwner, (int)TurnEvent.eventType.shoot );
					}
					playerManager.CountCapture();
				    break;
				  case "relic":
				    unitManager.CaptureRelic(gameState.selectedX,gameState.selectedY, gameState.selectedOwner, selectedTileX,selectedTileY);
					
					if( MapManager.Instance.gameNetwork == "network" ){
						eventManager.PackageTurnEvent( gameState.selectedX, gameState.selectedY, 
													   selectedTileX, selectedTileY, gameState.selectedOwner, (int)TurnEvent.eventType.relic );
					}
					audio.PlayOneShot(CaptureRelic);
				    break;
				  case "cast":
				    audio.PlayOneShot(CastSound);
					if( gameState.alterLandSelect ){
						extraAction = AlterLand(gameState.selectedX,gameState.selectedY, selectedTileX,selectedTileY);
						
						if( MapManager.Instance.gameNetwork == "network" ){
							eventManager.PackageTurnEvent( gameState.selectedX, gameState.selectedY, 
														   selectedTileX, selectedTileY, gameState.selectedOwner, (int)TurnEvent.eventType.castLand );
						}
						// After a cast the follow-up selection goes back to the casting unit's own
						// space rather than the target. This lets a Walker with actions left cast
						// again.
						selectedTileX = gameState.selectedX;
						selectedTileY = gameState.selectedY;
						SpendMana( "land" );
						gameState.alterLandSelect = false;
						audio.PlayOneShot(AlterLandSound);
					} 
					
					if( gameState.alterObstacleSelect ){
						extraAction = AlterObstacle(gameState.selectedX,gameState.selectedY, selectedTileX,selectedTileY);
						
						if( MapManager.Instance.gameNetwork == "network" ){
							eventManager.PackageTurnEvent( gameState.selectedX, gameState.selectedY, 
														   selectedTileX, selectedTileY, gameState.selectedOwner, (int)TurnEvent.eventType.castObstacle );
						}
						selectedTileX = gameState.selectedX;
						selectedTileY = gameState.selectedY;
						SpendMana( "obstacle" );
						gameState.alterObstacleSelect = false;
						audio.PlayOneShot(AlterObstacleSound);
						
					} 
					
					if( gameState.landStealSelect ){
						extraAction = StealLand(gameState.selectedX,gameState.selectedY, selectedTileX,selectedTileY);
						
						if( MapManager.Instance.gameNetwork == "network" ){
							eventManager.PackageTurnEvent( gameState.selectedX, gameState.selectedY, 
														   selectedTileX, selectedTileY, gameState.selectedOwner, (int)TurnEvent.eventType.castLandSteal );
						}
						selectedTileX = gameState.selectedX;
						selectedTileY = gameState.selectedY;
						SpendMana( "landsteal" );
						gameState.landStealSelect = false;
						audio.PlayOneShot(LandStealSound);
					} 
					
					break;
				}

				// this is a useful function for units whose name gets changed so that new targets are
				// ready to attack.
				unitManager.CheckUpgrades( selectedLocation );
				
				gameState.Reset();
				ResetCursors();

				// check players - continues game if players are active - more importantly
				// it gives the player their mana bump if they've captured a player's last
				// spot
				CheckPlayers();
				
				// resets the round to make things more clear
				if( extraAction > 0 ) {
					
					gameState.selectedUnitActions = extraAction;
					StartCoroutine(MultiMoveWait( new Vector2(selectedTileX,selectedTileY)) );

				}
			} else { 
				/*
				 * Clicked an empty space and there is a selected unit. Deselect 
				 * unit. Go into selection 
				 */
				unitManager.DeselectUnit(gameState.selectedX,gameState.selectedY);
				gameState.Reset();
				ResetCursors();
				// After deselecting, the same click is handled again as a fresh selection, so
				// clicking another of your own units switches to it in one click.
				SelectTile ( new Vector2(selectedTileX,selectedTileY) );
				
			}
		} else {
			 
			 GameObject theTarget = GameObject.Find( "GL:"+ selectedTileX + "-" + selectedTileY );
			
			
			 // list to contain moves and shots
			 ArrayList selections;
			 
			 /*
			  *	
			  *	No unit selected - we're going into selection mode
			  *
			  */
			 
			 /*
			 *  Desktop Bridges / Add Unit from Gui
			 */
			
			 if( gameState.addBridgeSelect ){
				 
				 // fields borrowed from unit selection for safety
				// Clicked a location that is in targeting range?
				Move targetLocation = IsInRange(selectedTileX,selectedTileY, gameState.selectionTargetMoves);
				// Bridge and spawn clicks only take effect on spaces that were put into
				// selectionTargetMoves when the mode was entered.
				if(targetLocation.cursor != "noMove"){

					GameObject emptyLand = GameObject.Find( "GL:" + selectedTileX + "-" + selectedTileY );
					GameSpace bridgeSpace = emptyLand.GetComponent<GameSpace>();
					
					
					bridgeSpace.CreateBridge(tilesetName, GetAdjacentLocations( selectedTileX,selectedTileY ));
					audio.PlayOneShot(BuildBridge);
					SpendMana( "Bridge" );
					
					if( MapManager.Instance.gameNetwork == "network" ){
						eventManager.PackageTurnEvent( selectedTileX,selectedTileY, 
													   "Bridge", playerManager.GetCurrentPlayerNumber(), (int)TurnEvent.eventType.bridge );
					}
					
					gameState.Reset();
					ResetCursors();
					
				}	
				
			 }
			 
			 // SPAWN UNIT HERE!!
			 if( gameState.addUnitSelect ){
				
				// Clicked a location that is in targeting range?
				Move targetLocation = IsInRange(selectedTileX,selectedTileY, gameState.selectionTargetMoves);
				if(targetLocation.cursor != "noMove"){
					
					unitManager.SpawnUnit( gameState.addUnitType, playerManager.GetCurrentPlayerColor(), selectedTileX,selectedTileY );
					audio.PlayOneShot(SpawnUnit);  
					SpendMana( gameState.addUnitType );
					
					if( MapManager.Instance.gameNetwork == "network" ){
						eventManager.PackageTurnEvent( selectedTileX,selectedTileY, gameState.addUnitType,
													   playerManager.GetCurrentPlayerNumber(), (int)TurnEvent.eventType.addUnit );
					}
					
					gameState.Reset();
					ResetCursors();
					
				}	
				
			}
			 
			 /*
			 * Just clicked a bridge or unit - set it and make a selection tile
			 */
			 
			// Clicked a location with a unit - and it's the current player's unit?
			if( theTarget.tag.Contains( gameState.currentPlayerTagColor ) || theTarget.tag.Contains( "Bridge" ) ) {
 
				GameObject selectedLocation = GameObject.Find("Unit:"+selectedTileX+"-"+selectedTileY);
				if( selectedLocation != null ) {
					
					UnitStatus aStatus = selectedLocation.GetComponent<UnitStatus>();
					// Units whose UnitStatus is disabled have spent their actions and cannot be
					// selected again this turn.
					if( aStatus.enabled ){ // dont allow units to be selected AFTER their moves are over
				
						// Get available moves for that unit
						int unitMoves = unitManager.GetUnitMoves(selectedLocation.tag);
						int shotRange = unitManager.GetUnitShotRange(selectedLocation.tag);
						
					
						// Build a list of all possible locations and check each one
						if (selectedLocation.tag.Contains("Eagle")){
							selections = GetAllSpacesWithinRange(selectedTileX, selectedTileY, unitMoves, false);
						} else {
							selections = GetAdjacentLocations(selectedTileX, selectedTileY );
						}
					
					
						// Determine if a space is: Moveable
						ArrayList moves =  DetermineMoves(selections, selectedLocation.tag, unitMoves);
						
						// Determine if a space is: Shootable for hunters
						if( shotRange > 0 ){
							
							// Only Hunters add shot targets here, taken from the ring exactly
							// shotRange away, on top of their normal moves.
							if ( selectedLocation.tag.Contains( "Hunter" ) ){
								ArrayList shots =  DetermineShots(selectedTileX, selectedTileY, selectedLocation.tag, shotRange, true );
								moves.AddRange(shots);
							}
							
						}
		
						ResetCursors();
		
						// It's moveable, make it easy to find out where to feed this animal
						foreach (Move option in moves)
						{
							GameObject highlightTile = GameObject.Find( "GL:"+ option.moveX + "-" + option.moveY);
							GameSpace highlightSpace = highlightTile.GetComponent<GameSpace>();
							highlightSpace.SetCursor( option.cursor );
						}
		
						unitManager.SelectUnit(selectedLocation, gameState.selectedX, gameState.selectedY);
		
						gameState.unitSelected = true;
						gameState.selectedUnitActions = unitManager.GetUnitMoves(selectedLocation);
						gameState.selectedType = selectedLocation.tag;
						gameState.selectedIsUpgraded = aStatus.upgraded;
						gameState.selectedX = selectedTileX;
						gameState.selectedY = selectedTileY;
						gameState.selectedMoveRange = unitMoves;
						gameState.selectedShotRange = shotRange;
						gameState.selectedOwner = playerManager.GetCurrentPlayerNumber();
						gameState.selectionTargetMoves = moves;
					} else {
						// not selectable here
						gameState.selectedX = selectedTileX;
						gameState.selectedY = selectedTileY;
					}
				} else {
					// No unit on that space now
					gameState.selectedX = selectedTileX;
					gameState.selectedY = selectedTileY;
				}
				
			} else {
				// Not a tile this player can select units on
				gameState.selectedX = selectedTileX;
				gameState.selectedY = selectedTileY;
			}
			 
		}
	}
	
	// this should not be here - it's a check on unit's moveable list
	public ArrayList DetermineMoves(ArrayList possibleMoves, string unitTag, int moveRange ){
		
		ArrayList moves = new ArrayList();
		Move singleMove = new Move();
		
		for(int i = 0; i < possibleMoves.Count; i++){
			LocationDetails aLocation = (LocationDetails)possibleMoves[i];
			
			if(aLocation.isTraversable && aLocation.isValid){
				
				if(aLocation.isOccupied){
					GameObject occupyingUnit = GameObject.Find("Unit:"+aLocation.tileX+"-"+aLocation.tileY);
				
					// Hunters, Wolves and Walkers never get a melee attack. Turtles and the
					// current player's own units can never be attacked.
					if(
						// fancy conditional stuff with Tag colors
						!unitTag.Contains("Hunter") && !unitTag.Contains("Wolf") && ! unitTag.Contains("Walker") &&
						!occupyingUnit.tag.Contains(  playerManager.GetCurrentPlayerColor() ) && 
						!occupyingUnit.tag.Contains(  "Turtle" )
					
					){
						singleMove.cursor = "attack";
						singleMove.moveX = aLocation.tileX;
						singleMove.moveY = aLocation.tileY;
						moves.Add(singleMove);
					}
				} else {
					// Eagles get the "fly" cursor instead of "move" so that SelectTile sends the
					// move through FlyUnit.
					if( unitTag.Contains("Eagle") ){
						singleMove.cursor = "fly";
					} else {
						singleMove.cursor = "move";
					}
					
					singleMove.moveX = aLocation.tileX;
					singleMove.moveY = aLocation.tileY;
					moves.Add(singleMove);
				}
			} else if( aLocation.hasRelic ){
				// Is there a relic on this space that's not owned by the player and not
				// flying unit? 
				// Latter check fixes Eagle Relic glitch
				if( ! aLocation.tileTag.Contains( playerManager.GetCurrentPlayerColor() ) && !unitTag.Contains("Eagle") ){
					singleMove.cursor = "relic";
					singleMove.moveX = aLocation.tileX;
					singleMove.moveY = aLocation.tileY;
					moves.Add(singleMove);
				}
			}
		}
		
		return moves;
	}





	// this checks for Walker/Hunter spaces close up
	private ArrayList DetermineWalkerCloseShots(int x, int y ){
		
		// New lists for targets that are traversable and all spaces passed in.		
		ArrayList shots = new ArrayList();		
		Move singleShot = new Move();
					
		ArrayList selections = GetAdjacentLocations( x, y );
		
		// Determine if a space is: Shootable
		foreach( LocationDetails aLocation in selections )
		{
		
			if( gameState.alterLandSelect ){
				
				if( aLocation.tileType == Board.TileTypes.EMPTY && aLocation.isValid ){
					
					singleShot.cursor = "cast";
					singleShot.moveX = aLocation.tileX;
					singleShot.moveY = aLocation.tileY;
					shots.Add(singleShot);
					
				}
				
				if( aLocation.tileType != Board.TileTypes.HOME0 && aLocation.tileType != Board.TileTypes.HOME1 && !aLocation.hasRelic ){
					if( aLocation.tileType == Board.TileTypes.DESERT || aLocation.tileType == Board.TileTypes.FOREST ){
						if( !aLocation.isOccupied && aLocation.isValid ) {
							singleShot.cursor = "cast";
							singleShot.moveX = aLocation.tileX;
							singleShot.moveY = aLocation.tileY;
							shots.Add(singleShot);
						}
					}
				} // grass
				
			} //land
			
		}

		return shots;
	}

	// hunters and walkers are allowed to shoot ( or transform land for now )
	private ArrayList DetermineShots(int x, int y, string unitTag, int shotRange, bool returnOnlyAtRange ){
		
		// New lists for targets that are traversable and all spaces passed in.		
		ArrayList shots = new ArrayList();		
		Move singleShot = new Move();
		LocationDetails aLocation;
		
		ArrayList selections = GetAllSpacesWithinRange(x, y, shotRange, returnOnlyAtRange );
		
		// Determine if a space is: Shootable
		for(int i = 0; i < selections.Count; i++){
			aLocation = (LocationDetails) selections[i];		
			
			// hunter targets units
			if( unitTag.Contains("Hunter") && aLocation.isOccupied ){
				GameObject occupyingUnit = GameObject.Find("Unit:"+aLocation.tileX+"-"+aLocation.tileY);
				if( ! occupyingUnit.tag.Contains(  playerManager.GetCurrentPlayerColor() ) && !occupyingUnit.tag.Contains("Turtle") ){
					singleShot.cursor = "shoot";
					singleShot.moveX = aLocation.tileX;
					singleShot.moveY = aLocation.tileY;
					shots.Add(singleShot);
				}
			}
			
			// Walker targets land
			if( unitTag.Contains("Walker") ){
				
				if( gameState.alterLandSelect ){
					
					
					// Alter land can target empty spaces. It can also target land tiles of type 1
					// or 2 that are not type 3 or 4 and hold no relic.
					if( aLocation.tileTag.Contains( "Empty" )  && aLocation.isValid ){
						singleShot.cursor = "cast";
						singleShot.moveX = aLocation.tileX;
						singleShot.moveY = aLocation.tileY;
						shots.Add(singleShot);
					}
					
					
					if( aLocation.tileType != Board.TileTypes.HOME0 && aLocation.tileType != Board.TileTypes.HOME1 && !aLocation.hasRelic ){
						if( aLocation.tileType == Board.TileTypes.DESERT || aLocation.tileType == Board.TileTypes.FOREST ){
							
							if(  aLocation.isValid ) {
								singleShot.cursor = "cast";
								singleShot.moveX = aLocation.tileX;
								singleShot.moveY = aLocation.tileY;
								shots.Add(singleShot);
							}
						}
						
						if( !aLocation.isOccupied && aLocation.isValid ){
							singleShot.cursor = "cast";
							singleShot.moveX = aLocation.tileX;
							singleShot.moveY = aLocation.tileY;
							shots.Add(singleShot);
						}
					} // grass
					
				} //land
				
				if( gameState.alterObstacleSelect ){
					if( aLocation.tileType > 0 && // not blank 
						!aLocation.isOccupied &&
						aLocation.tileType != Board.TileTypes.HOME0 && // not transient
						aLocation.tileType != Board.TileTypes.HOME1 && // not transients
						!aLocation.hasRelic && 
						aLocation.isValid ){
						
						singleShot.cursor = "cast";
						singleShot.moveX = aLocation.tileX;
						singleShot.moveY = aLocation.tileY;
						shots.Add(singleShot);
				
					}
						
				} // obstacle
				
				if( gameState.landStealSelect ){
					
					// Land steal needs plain, unoccupied and traversable land with no relic and no
					// obstacle, owned by someone other than the current player.
					if( aLocation.tileType > 0 && // not blank 
						!aLocation.isOccupied &&
						aLocation.tileType != Board.TileTypes.HOME0 && // not transient
						aLocation.tileType != Board.TileTypes.HOME1 && // not transients
						!aLocation.hasRelic && 
						!aLocation.hasObstacle &&
						aLocation.isTraversable && 
						aLocation.isValid ){
						
						if( aLocation.tileOwnerNumber != playerManager.GetCurrentPlayerNumber() ){
							singleShot.cursor = "cast";
							singleShot.moveX = aLocation.tileX;
							singleShot.moveY = aLocation.tileY;
							shots.Add(singleShot);
						} else if ( aLocation.tileTag == "NoOwner" ){
							singleShot.cursor = "cast";
							singleShot.moveX = aLocation.tileX;
							singleShot.moveY = aLocation.tileY;
							shots.Add(singleShot);
						}
				
					}
						
				} // landsteal
			}
			
		}

		return shots;
	}
	
	/*
	 * 
	 * EVENT STUFF
	 * 
	 */
	
	// plays a turn event after the AI makes it's move so players can see what
	// the AI is doing
	public void PlayTurnEvent( TurnEvent theEvent ) {
		
		UpdateTooltip( "AI Turn" );
		
		GameObject selectedLocation = GameObject.Find( "Unit:" + theEvent.fromX + "-" + theEvent.fromY );
		if( selectedLocation != null){
			// During playback the unit is selected so it is highlighted. The selection coordinates
			// passed here are 0, 0.
			unitManager.SelectUnit( selectedLocation, 0, 0 );
			gameState.unitSelected = true;	
		}
		
		// Action codes are the TurnEvent.eventType values that SelectTile passes to PackageTurnEvent.
		switch( theEvent.action ){
		case (int)TurnEvent.eventType.move:
			
			unitManager.MoveUnit( theEvent.fromX, theEvent.fromY, 
								  theEvent.playerNumber, theEvent.toX, theEvent.toY );
			audio.PlayOneShot(UnitMove);
		break;
		
		case (int)TurnEvent.eventType.toAnimal: // change
			
			ChangeUnitPlayback( theEvent );

			
		break;
		
		case (int)TurnEvent.eventType.attack:
		
			unitManager.AttackUnit( theEvent.fromX, theEvent.fromY,
									theEvent.playerNumber, theEvent.toX, theEvent.toY );
			
			if( theEvent.unitType.Contains("Striker") ) {
				audio.PlayOneShot(StrikerAttack);
			} else if( theEvent.unitType.Contains("Bear") ) {
				audio.PlayOneShot(BearAttack);
			} else {
				audio.PlayOneShot(GuardianAttack);
			}
			
			playerManager.CountCapture();
			
		break;
		
		case (int)TurnEvent.eventType.fly:
		
			unitManager.FlyUnit( theEvent.fromX, theEvent.fromY,
								 theEvent.playerNumber, theEvent.toX, theEvent.toY );
			
			audio.PlayOneShot(FlySound);
			unitManager.ChangeUnitBack( theEvent.toX, theEvent.toY );
			
		break;
		
		case (int)TurnEvent.eventType.shoot:
		
			unitManager.ShootUnit( theEvent.fromX, theEvent.fromY, theEvent.playerNumber, theEvent.toX, theEvent.toY );
			audio.PlayOneShot(HunterShoot);
			
			playerManager.CountCapture();
		
		break;
		
		case (int)TurnEvent.eventType.relic: // capture relic
		
			unitManager.CaptureRelic( theEvent.fromX, theEvent.fromY, theEvent.playerNumber, theEvent.toX, theEvent.toY );
			audio.PlayOneShot(CaptureRelic);
			
		break;
		
		case (int)TurnEvent.eventType.addUnit: // spawn unit
		
			unitManager.SpawnUnit( theEvent.unitType, playerManager.GetPlayerColor( theEvent.playerNumber ), 
								    theEvent.fromX, theEvent.fromY ); 
			
			audio.PlayOneShot(SpawnUnit);
			
			SpendMana( theEvent.unitType );
			
		break;
		
		case (int)TurnEvent.eventType.bridge: // create bridge
		
			GameObject emptyLand = GameObject.Find( "GL:" + theEvent.fromX + "-" + theEvent.fromY );
			GameSpace bridgeSpace = emptyLand.GetComponent<GameSpace>();
			
			bridgeSpace.CreateBridge(tilesetName, GetAdjacentLocations( theEvent.fromX,theEvent.fromY ));
			audio.PlayOneShot(BuildBridge);
			
			SpendMana( "Bridge" );
				
		break;
		
		case (int)TurnEvent.eventType.castLand:
			AlterLand( theEvent.fromX,theEvent.fromY, theEvent.toX,theEvent.toY );
			audio.PlayOneShot(AlterLandSound);
			
			SpendMana( "land" );
			
			break;
		
		case (int)TurnEvent.eventType.castObstacle:
			AlterObstacle(theEvent.fromX,theEvent.fromY, theEvent.toX,theEvent.toY);
			audio.PlayOneShot(AlterObstacleSound);
			SpendMana( "obstacle" );
		break;
		
		case (int)TurnEvent.eventType.castLandSteal:
			StealLand(theEvent.fromX,theEvent.fromY, theEvent.toX,theEvent.toY);
			audio.PlayOneShot(LandStealSound);
			SpendMana( "landsteal" );
		break;
		
		case (int)TurnEvent.eventType.changeTurn: // End Turn
		
			ChangeTurn( true );
			
		break;
		}
		
		unitManager.DeselectUnit( selectedLocation );
		gameState.unitSelected = false;
		unitManager.CheckUpgrades( selectedLocation );
		gameState.Reset();
		ResetCursors();
		CheckPlayers();
		
	}
	
	public void HandleGUIButtonClick( string buttonAction ){
		
		ResetCursors();
		if(buttonAction == "Bridge") {
			
			SetAddBridgeState();
			
		} else if(buttonAction == "UpgradeUnit") {
			
			ChangeUnit();
			
		} else if(buttonAction == "AlterLand") {
			
			SetAlterLandState();
			 
		} else if(buttonAction == "AlterObstacle") {
			
			SetAlterObstacleState();
			
		} else if(buttonAction == "LandSteal") {
			
			SetLandStealState();
			
		} else if(buttonAction == "EndTurn") {
			
			ChangeTurn( false );
			
		} else if(buttonAction == "Undo") {
			
			UndoLastMove();
			
		} else if(buttonAction == "Settings") {
			
			ShowSettingsMenu();
			
		} else if(buttonAction == "ToggleMusic") {
			
			ToggleMusic();
			
		}  else if(buttonAction == "Saysomething") {
			
			Announce( "Testing GUI Dim" );
			
		}  
		else if(buttonAction == "RestartTurn") {
			
			isPaused = true;
			TogglePause(isPaused);
			restartTurnCheck = true;
			
		} else if(buttonAction == "PlayEvent"){
			
		} else if(buttonAction == "ExitGame"){
			
			isPaused = true;
			TogglePause(isPaused);
			
		} else if(buttonAction == "MainMenu"){
			
			Application.LoadLevel( "MainMenu_scene" );
			
		} else {
			
			// A unit button was passed in.
			SetAddUnitState(buttonAction);
			
		}
		
	}
	

	// Toggles the pause state of the game
	public static void TogglePause(bool pause) {
		
		if (onGamePause != null) {
   			onGamePause(pause);
       	}
	}

	/*
	 * 
	 * UI/GUI helper methods
	 * 
	 */
	
	// yeah - what she said
	public void UpdateTooltip( string message ){

		tooltip.text = message;
		
	}


	private void ChangeUnit(){
		
		bool prepareChange = true;
		
		gameState.addBridgeSelect = false;
		if( prepareChange ){
			
			string animal = unitManager.ChangeUnit( gameState.selectedX, gameState.selectedY, 
											 gameState.selectedOwner, gameState.selectedType,
											 playerManager.GetCurrentPlayerColor() );
			
			if( MapManager.Instance.gameNetwork == "network" ){
				eventManager.PackageTurnEvent( gameState.selectedX, gameState.selectedY, 
											   gameState.selectedType, playerManager.GetCurrentPlayerNumber(), (int)TurnEvent.eventType.toAnimal );
			}
			
			// ChangeUnit returns the new animal name, which picks both the sound and the mana
			// cost.
			PlayAnimalSound( animal );
			
			SpendMana( animal );
			
		}
		
		gameState.addUnitSelect = false;
		gameState.addUnitType =  string.Empty;
		
		
		SelectTile( new Vector2(gameState.selectedX, gameState.selectedY) );
		
	}
	
	public void ChangeUnitPlayback( TurnEvent e ){
		
		string animal = unitManager.ChangeUnit( e.fromX, e.fromY, 
											 e.playerNumber, e.unitType,
											 playerManager.GetCurrentPlayerColor() );
			
		PlayAnimalSound( animal );
		
		SpendMana( animal );
		
	}
	
	private void ToggleMusic() {
		
		if( musicManager.source.audio.isPlaying ) {
			musicManager.source.audio.Stop();
		} else {
			musicManager.source.audio.Play();
		}
			
		
	}
	

	// SOLID FOR ALL PLZ HAZ
	public void CheckForHangingBridges(){
		
		GameObject[] bridges = GameObject.FindGameObjectsWithTag("Bridge");
		ArrayList badBridges = new ArrayList();
		bool hangingBridge;
		
		// iterate through all the bridges
		foreach( GameObject aBridge in bridges ){
			
			GameSpace aBridgeSpace = aBridge.GetComponent<GameSpace>();
			LocationDetails aBridgeDetails = aBridgeSpace.GetLocationInformation();
			
			hangingBridge = CheckBridge( aBridgeDetails, new List<LocationDetails>() );
			
			// if we have an issue.
			if( hangingBridge ){
				badBridges.Add(aBridgeSpace);
			}
			
		}
		
		// kill em
		foreach( GameSpace bSpace in badBridges ){
			Vector2 coords = bSpace.GetCoordinates();
			GameObject selectedLocation = GameObject.Find("Unit:"+(int)coords.x+"-"+(int)coords.y );
			if(selectedLocation != null){
				unitManager.DestroyUnit((int)coords.x,(int)coords.y);
			}
			bSpace.DestroyLand();
		}
	}
	
	// this checks all bridge bits - eliminates loops in an effort to find if the bridge is floating or not
	private bool CheckBridge( LocationDetails location, List<LocationDetails> previousSpaces ){
		
		bool isHanging = true;
		
		if( location != null ){
		
			// add this to previously checked so we dont check it again
			previousSpaces.Add( location );
			
			// make sure space is not empty and either it's a space connected to another bridge piece or
			// a space connected to another land piece
			
			ArrayList selections = GetAdjacentLocations( location.tileX, location.tileY );
			foreach( LocationDetails aSpace in selections ){
				
				// second bit prevents checking area we've already looked at
				
				if( ! previousSpaces.Contains( aSpace ) ) {
					
					if( aSpace.tileTag.Contains( "Bridge" ) ) {
						isHanging = CheckBridge( aSpace, previousSpaces );
						if( !isHanging ) { return false;}
					} else {
						if ( aSpace.tileType == Board.TileTypes.DESERT || aSpace.tileType == Board.TileTypes.FOREST ){
							return false; // no need to keep checking - it's done. 
						}
					}
				}
			}
			
			
		}
		return isHanging;
	}
	
	/*
	 * Turn methods 
	 */
	 
	public void ChangeTurn( bool isEventPlayback ){
		
		ResetCursors();
		
		// this puts extravalues into the turn event - spawns, for example
		if( MapManager.Instance.gameNetwork == "network" && !isEventPlayback ){
			eventManager.PackageTurnEvent( 0, 0, string.Empty, playerManager.GetCurrentPlayerNumber(), (int)TurnEvent.eventType.changeTurn );
			
			// send to server - if host, this will execute events in local game
			eventManager.SendTurnEvents();
		} 
		 
		// A turn that was just restored from the save must not save again. Doing so would
		// overwrite the restart point with the reloaded state.
		if( isRestartingTurn ) {
			isRestartingTurn = false;
		} else {
			// The state is saved before the player is cycled, so the file holds the board exactly
			// as the finished turn left it. RestartTurn reloads this file.
			SaveGameState();
		}
		
		// Setup the new turn
		playerManager.CyclePlayer();
		
		Player nextPlayer = playerManager.GetCurrentPlayer();
		
		// The next player's units are re-enabled before the turn starts, because units that have
		// used their actions are disabled.
		unitManager.EnablePlayerUnits(nextPlayer.color);
		
		// Update the GameState class
		gameState.turn = nextPlayer.turn;
		gameState.Reset();
		gameState.currentPlayerTagColor = nextPlayer.color;
		
		
		// Play new turn sound
		audio.PlayOneShot(NewTurn);
		
		// Determine players mana level from map	
		CalculatePlayerMana();
		
		// Reset the turn timer if it's running
		ResetTurnTimer();
		
		// new player announce
		
		if( nextPlayer.isThisClient ) {
			Announce( "Your Turn!" );
			
			// asks the current TurnEvents from the server as this is our turn to play.
			eventManager.PollForEvents();
		} else if( MapManager.Instance.gameNetwork == "network" ){
			// polling for events as it is not this player's turn
			eventManager.PollForEvents();
		}

		// update the season GUI
		GUIBg.frameIndex = playerManager.GetCurrentPlayerNumber();
		GUITopBg.frameIndex = playerManager.GetCurrentPlayerNumber();
		manaJarSprite.frameIndex = playerManager.GetCurrentPlayerNumber();

		
		// Check if AI
		if( nextPlayer.isAi ){
			// start AI calculations for this player
			
			isAITurn = true;
			
			Ai.AiPlayer ai = (Ai.AiPlayer)nextPlayer;
			ai.controller = this;
			ai.playerManager = playerManager;
			ai.unitManager = unitManager;
			ai.isTurnActive = true;
			ai.Play();
			
		} else {
			
			isAITurn = false;
			UpdateTooltip( string.Empty );
			
		} 
		
		// for checking bridges onLoad - bridge destroy is created in AwWake
		// which happens before Start
		startingUp = false;
		
	}
	
	public void PlayAiEvents(Ai.AiPlayer player){
		// do aiEvents for this player
		if( player.activeEvents.Count == 0 ){
			player.Play();
		} else {
			eventManager.PollForEvents();
			
			// The wait gives each queued AI event 0.75 s to play, plus 1.75 s of slack. Example: 4
			// events wait 4 * 0.75 + 1.75 = 4.75 s before the AI plays again.
			float timeToWait = ( player.activeEvents.Count * 0.75f ) + 1.75f;
			foreach( TurnEvent theEvent in player.activeEvents ){
				eventManager.turnEvents.Enqueue(theEvent);
			}
			
			StartCoroutine(WaitForAiEvents(player, timeToWait));
		}
	}
	
	public IEnumerator WaitForAiEvents(Ai.AiPlayer player, float timeToWait){
		
		yield return new WaitForSeconds( timeToWait );
		player.Play();
		
	}
	
	/// <summary>
	/// Order matters here. The map and state are loaded from the save first, and the board objects
	/// are rebuilt from that data. Only then are the players rebuilt, and ChangeTurn(true) skips
	/// sending an end-turn event.
	/// </summary>
	private void RestartTurn(){
		
		print( "Loading last save point" );
		
		// mark for efficiency during reset load level bits
		isRestartingTurn = true;
		
		// fast load map from save deta
		board.LoadMapFromSaveFile( gameID );
		
		// load game state variables
		LoadGameStateFromSave( board.GetSavefileData() );
		
		// simple reset of gameboard elements
		ResetGameLocations();
		
		gameState.Reset();
		playerManager.SetupFromSave( MapManager.Instance.gameType, board.GetSavefileData() );
		
		ChangeTurn( true );
	}
	
	
	// this is different because we're not actually loading the saved map info
	private void LoadGameStateFromSave( string saveData ) {
		
		var save = MiniJSON.Json.Deserialize(saveData) as IDictionary;
		if( save!=null){
			
			var savedState = save["gameState"] as IDictionary;
			if( savedState!=null){
				
				gameState.turn = Convert.ToInt32( savedState["turn"] );
				 
				gameState.currentPlayerTagColor = savedState["currentPlayerTagColor"].ToString();
				 
			} else {
				print( "gs is null" );
			}
			
		} else {
			print( "Gamestate data is null!" );
		}
		
	}
	
	private void SaveGameState(){
		
		string theGameState = BuildJSONSaveFile();
		
		// generate filename and url based on gameID
		if( theGameState != null ){
			
			// Save files are named "_ddsave_" + gameID + ".json" in persistentDataPath.
			// RemoveLocalGameData deletes the same name.
			string filename = "_ddsave_" + gameID + ".json";
			string savePath = System.IO.Path.Combine (Application.persistentDataPath, filename);
			print( savePath );
			
			try {
				using (System.IO.StreamWriter file = new System.IO.StreamWriter(savePath)) {
					file.Write(theGameState);
				}
				
				print( "Game Saved!" );
				
			} catch(Exception e ){
				
				Debug.Log ( e.ToString() );
				
			}
	
		} else {
			
			print( "JSONfile seems to be empty." );
			
		}
		
	}
	
	// used once game is over, so we don't refresh to a game over state
	private void RemoveLocalGameData() {

		string filename = "_ddsave_" + gameID + ".json";

		string savePath = System.IO.Path.Combine (Application.persistentDataPath, filename);
		print( savePath );
		
		try {
			System.IO.File.Delete(savePath);
			print( "File Removed!" );
			
		} catch(Exception e ){
			
			Debug.Log ( e.ToString() );
			
		}
		
	}
	
	/// <summary>
	/// Builds the save JSON by hand: gameID, then gameState, mapFile, mapProperties, the four
	/// layers and the players. The commas between sections must stay in step with this order.
	/// </summary>
	private string BuildJSONSaveFile() {
		
		
		// create contents for save file and pass into the save file string
		StringBuilder sb = new StringBuilder();
		sb.Append( "{" );
		
		sb.Append( "\"gameID\": \"" );
		sb.Append( gameID );
		sb.Append( "\"," ); 
		
		//"gameState": { "version": 3.1,"turn": 6,	"playerNumber": 1 },

		sb.Append( "\"gameState\": " );
		sb.Append( gameState.Save() );
		sb.Append( "," );  

		//"mapFile": "board_template_13x7.json",
		sb.Append( "\"mapFile\": " );
		sb.Append( "\"" + MapManager.Instance.mapName + "\"" );
		sb.Append( "," );
		
		//"mapProperties": {	"title": "Test", "numPlayers": 2, 
		//					"tileset": "Polysommar", "tileManaValue": 2, "relicValue": 10 },
		sb.Append( "\"mapProperties\":" );
		sb.Append( board.SaveMapProperties() );
		sb.Append( "," );
		
		
		// Map stuff
		
		// layers go here - this starts with the corner tile and then iterates across
		// each row
		sb.Append(  "\"layers\": [" );
		sb.Append(  SaveBoardData() );
		
		// list of players
		//
		sb.Append( "]," );
		sb.Append( "\"players\": [" );
		sb.Append( playerManager.SavePlayerData() );
		sb.Append( "] }" );

		return sb.ToString();
		
	}
	
	// will step through the map and build a JSON string for each layer
	private string SaveBoardData() {
		
		// iteration vars
		int i;
 		int r = 0;
		
		//lists to hold data
		List<int> groundTiles = new List<int>();
		List<int> obstacles = new List<int>();
		List<int> ownership = new List<int>();
		List<int> units = new List<int>();
		
		// New algorhythm to loop rows an cols and create the nested contents
		for(r = 0; r < rows; r++){
			if(r % 2 == 0) {
				for(i = 0; i < longCols; i++){
					
					GameObject locationContainer = GameObject.Find( "GL:" + i + "-" + r );
					GameSpace locationComponent = locationContainer.GetComponent<GameSpace>();
						
					if (locationComponent != null) {
						
						LocationDetails aLocation = locationComponent.GetLocationInformation();
						groundTiles.Add( aLocation.tileType );
						
						// determines value of tags
						if( aLocation.tileTag.Contains("NoOwner") ) {
							ownership.Add( 0 );
						} else if ( aLocation.tileTag.Contains("EmptySpace") ) {
							ownership.Add( 0 );
						} else if ( aLocation.tileTag.Contains("Bridge") ) {
							// Empty spaces, unowned spaces and bridges are all saved with
							// ownership 0. Only owned land keeps its player number.
							ownership.Add( 0 );
						} else {
							ownership.Add( locationComponent.GetOwnerNumberFromOwnerTag(aLocation.ownerTag) );
						}
						obstacles.Add( locationComponent.GetObstacleType() );
						
					
						GameObject selectedLocation = unitManager.GetUnit( i, r );
						if( selectedLocation != null ) {
							
							// Unit values are stored as the unit frame plus 21, so that 0 can mean
							// an empty space. Board.GetUnit treats any value above 0 as a unit, so
							// the loader must use the same offset.
							units.Add( unitManager.GetFrameForUnitTag( selectedLocation.tag ) + 21);
						} else {
							units.Add( 0 );
						}
						
					}
				}
			} else {
				for(i = 0; i < shortCols; i++){
					GameObject locationContainer = GameObject.Find( "GL:" + i + "-" + r  );
					GameSpace locationComponent = locationContainer.GetComponent<GameSpace>();
						
					if (locationComponent != null) {
						
						LocationDetails aLocation = locationComponent.GetLocationInformation();
						groundTiles.Add( aLocation.tileType );
						
						// determines value of tags
						if( aLocation.tileTag.Contains("NoOwner") ) {
							ownership.Add( 0 );
						} else if ( aLocation.tileTag.Contains("EmptySpace") ) {
							ownership.Add( 0 );
						} else if ( aLocation.tileTag.Contains("Bridge") ) {
							ownership.Add( 0 );
						} else {
							ownership.Add( locationComponent.GetOwnerNumberFromOwnerTag(aLocation.ownerTag) );
						}
						obstacles.Add( locationComponent.GetObstacleType() );
						
						
						
						GameObject selectedLocation = unitManager.GetUnit( i, r );
						if( selectedLocation != null ) {
							units.Add( unitManager.GetFrameForUnitTag( selectedLocation.tag ) + 21);
						} else {
							units.Add( 0 );
						}
						
					}
				}
				
				// add to the 0 position in square board for the blank tiles
				groundTiles.Add( 0 );
				ownership.Add( 0 );
				obstacles.Add( 0 );
				units.Add( 0 );
				
			}
		}
		
		// crazy payload primped - now let's build the string 
		StringBuilder sb = new StringBuilder();
		sb.Append( "{" );
		sb.Append( "\"name\":" );
		sb.Append( "\"ground_tiles\"," );
		sb.Append( "\"ground_tile_data\": " );
		sb.Append(  MiniJSON.Json.Serialize(groundTiles) );
		sb.Append( "}," );
		
		sb.Append( "{" );
		sb.Append( "\"name\":" );
		sb.Append( "\"ownership\"," );
		sb.Append( "\"ownership_data\": " );
		sb.Append(  MiniJSON.Json.Serialize(ownership) );
		sb.Append( "}," );
		
		sb.Append( "{" );
		sb.Append( "\"name\":" );
		sb.Append( "\"obstacles\"," );
		sb.Append( "\"obstacle_data\": " );
		sb.Append(  MiniJSON.Json.Serialize(obstacles) );
		sb.Append( "}," );
		
		sb.Append( "{" );
		sb.Append( "\"name\":" );
		sb.Append( "\"units\"," );
		sb.Append( "\"unit_data\": " );
		sb.Append(  MiniJSON.Json.Serialize(units) );
		sb.Append( "}" );
		
		return sb.ToString();
		
	}
	
	private void PlayAnimalSound( string animal ){
		
		
		switch(animal) {
			
		  case "Wolf":
		    audio.PlayOneShot(WolfSound);
		    break;
		  case "Eagle":
		    audio.PlayOneShot(EagleSound);
		    break;
		  case "Bear":
		    audio.PlayOneShot(BearSound);
		    break;
		  case "Turtle":
		    audio.PlayOneShot(TurtleSound);
		    break;
		}
		
	}
	
	private void ResetTurnTimer() {
		
		if( turnTimeLimit > 0 ){
			
			turnTimer = turnTimeLimit + 1;
			
		} else {
			
			turnTimer = 0;
		}
	}
	
	public float GetTurnTime() {
		
		return turnTimer;
	}
	
	public float GetTurnTimerLimit() {
		
		return turnTimeLimit;
	}
	
	// 
	private void CalculatePlayerMana(){
		
		// Get current player data
		Player currentPlayer = playerManager.GetCurrentPlayer();
		
		// calculate mana from items in possession
		GameObject[] playersNormalTiles = GameObject.FindGameObjectsWithTag( currentPlayer.ownerTag );
		GameObject[] playersRelicTiles = GameObject.FindGameObjectsWithTag( currentPlayer.ownerTag + "WithRelic" );
		
		int numTiles = playersNormalTiles.Length;
		int numRelics = playersRelicTiles.Length;
		
		// Example with the defaults: 3 plain tiles and 1 relic give 3*2 + 1*10 = 16. That is at
		// least minimumManaValue, so manaBank is cleared to 0.
		gameState.currentPlayerMana = ( numTiles * tileManaValue ) + ( numRelics * relicValue );
		
		if( gameState.currentPlayerMana < minimumManaValue ) {
			// Example below the minimum: 1 tile gives 2 and a bank of 2 makes 4, still under 5.
			// The player gets 4 and the bank grows by 4 to 6. With a bank of 3 instead, that
			// makes 5, so the player gets 5 and the bank drops to 0.
			int toppedUpMana = gameState.currentPlayerMana + currentPlayer.manaBank;
			if( toppedUpMana >= minimumManaValue ) {
				gameState.currentPlayerMana = minimumManaValue;
				currentPlayer.manaBank = 0;
			} else {
				gameState.currentPlayerMana = toppedUpMana;
				currentPlayer.manaBank += gameState.currentPlayerMana;
			}
			
		} else {
			currentPlayer.manaBank = 0;
		}
		
		// Only the final figure, after any top-up from the bank, counts toward lastTurnMana and
		// the stat_mana_gen total. That total later feeds the defeat bonus and the stats screen.
		currentPlayer.lastTurnMana = gameState.currentPlayerMana;
		currentPlayer.stat_mana_gen += gameState.currentPlayerMana;
		
	}
	
	/*
	 * Interdependent Needs a tidy up
	 */
	
	// determines if two given tiles are within shot range
	private Move IsInRange(int x, int y, ArrayList moves){
		
		foreach( Move aMove in moves ) {
			if(aMove.moveX == x && aMove.moveY == y){
				return aMove;
			}
		}
		
		return new Move{cursor = "noMove"};
	}
	
	// Resets Gameboard GameSpaces to no cursor
	public void ResetCursors(){
		// For tracking where to position each location
		int i;
		int r = 0;
		for(r = 0; r < rows; r++){
			if(r % 2 == 0) {
				for(i = 0; i < longCols; i++){
					GameObject locationContainer = GameObject.Find ("GL:" + i + "-" + r );
					if (locationContainer != null) {
						GameSpace locationComponent = locationContainer.GetComponent<GameSpace>();
						locationComponent.SetCursor(-1);
					}
				}
			} else {
				for(i = 0; i < shortCols; i++){
					GameObject locationContainer = GameObject.Find ("GL:" + i + "-" + r );
					if (locationContainer != null) {
						GameSpace locationComponent = locationContainer.GetComponent<GameSpace>();
						locationComponent.SetCursor(-1);
					}
				}
			}
		}
	}
	
	// Helper method
	// range calculation values are made from the typical hex directions NE,E,SE,SW,W,NW
	// replace first point rather than using subpoint calculations
	public ArrayList GetAllSpacesWithinRange(int x, int y, int range, bool returnOnlyAtRange ){
		
		ArrayList selections = new ArrayList();
		ArrayList atRange = new ArrayList();
		
		int i = 1;
		LocationDetails newLocation;
		
		Vector2 startPoint = new Vector2(x, y);
		
		for(; i<= range;i++ ){
			// NE - subtract & add
			startPoint.y = startPoint.y - 2;
			
			int allSpaces = i * 2;
			
			for( int e=1; e <= allSpaces; e++ ) {
				
				if( startPoint.y % 2 == 0 ) {
					startPoint.y = startPoint.y + 1;
				} else {
					startPoint.x = startPoint.x + 1;
					startPoint.y = startPoint.y + 1;
				}
				
				// Spaces that lie off the board have no GL object, so they are skipped.
				GameObject nextLocation = GameObject.Find( "GL:"+ startPoint.x +"-"+ startPoint.y );
				if(nextLocation != null) {
					GameSpace locationComponent = nextLocation.GetComponent<GameSpace>();
					newLocation = locationComponent.GetLocationInformation();
				
						// With returnOnlyAtRange, only the spaces on the last ring are returned.
						// Inner rings are still walked but not kept. Example: range 3 returns just
						// the outer ring.
						if( returnOnlyAtRange && i == range ) {
							atRange.Add( newLocation );
						} else {
							selections.Add( newLocation );
						}
				} 
			}
			
			//
			for( int e=1; e <= allSpaces; e++ ) {
				
				if( startPoint.y % 2 == 0 ){
					startPoint.x = startPoint.x - 1;
					startPoint.y = startPoint.y + 1;
				} else {
					startPoint.y = startPoint.y + 1;
				}
				
				GameObject nextLocation = GameObject.Find( "GL:"+ startPoint.x +"-"+ startPoint.y );
				if(nextLocation != null) {
					GameSpace locationComponent = nextLocation.GetComponent<GameSpace>();
					newLocation = locationComponent.GetLocationInformation();
				
						if( returnOnlyAtRange && i == range ) {
							atRange.Add( newLocation );
						} else {
							selections.Add( newLocation );
						}
				} 
			}
			
			//
			for( int e=1; e <= allSpaces; e++ ) {
				
				if( startPoint.y % 2 == 0 ){
					startPoint.x = startPoint.x - 1;
					startPoint.y = startPoint.y - 1;
				} else {
					startPoint.y = startPoint.y - 1;
				}
				
				GameObject nextLocation = GameObject.Find( "GL:"+ startPoint.x +"-"+ startPoint.y );
				if(nextLocation != null) {
					GameSpace locationComponent = nextLocation.GetComponent<GameSpace>();
					newLocation = locationComponent.GetLocationInformation();
				
						if( returnOnlyAtRange && i == range ) {
							atRange.Add( newLocation );
						} else {
							selections.Add( newLocation );
						}
				} 
			}
			
			//
			for( int e=1; e <= allSpaces; e++ ) {
				
				if( startPoint.y % 2 == 0 ){
					startPoint.y = startPoint.y - 1;
				} else {
					startPoint.x = startPoint.x + 1;
					startPoint.y = startPoint.y - 1;
				}
				
				GameObject nextLocation = GameObject.Find( "GL:"+ startPoint.x +"-"+ startPoint.y );
				if(nextLocation != null) {
					GameSpace locationComponent = nextLocation.GetComponent<GameSpace>();
					newLocation = locationComponent.GetLocationInformation();
				
						if( returnOnlyAtRange && i == range ) {
							atRange.Add( newLocation );
						} else {
							selections.Add( newLocation );
						}
				} 
			}
			
			
			
		}
		
		if( returnOnlyAtRange ) {
			return atRange;
		} else {
		
			return selections;
		}
	
	}
	
	/// <summary>
	/// Offset layout: even rows are long (longCols = 7) and odd rows are short (6). N and S are two
	/// rows up or down in the same column. The diagonal neighbours are one row up or down, and the
	/// column they use depends on row parity.
	/// </summary>
	public ArrayList GetAdjacentLocations(int x, int y){
		// New lists for targets that are traversable and all spaces passed in.		
		ArrayList selections = new ArrayList();		
		
		/*
		 * Creates a table of relative locations CHANGED SO THAT NEW COORDS ARE MAPPED TO CLEAR AREAS
		 * I.E. no reliance on map design to determine targetable areas
		 
		 [CENTER LOCATION, N, NE, E, SE, S, SW, W, NW] -- N Handled by X & Y (no movement except translation)
		*/

		// Decide how to work with X factor based on whether we're on a long row or a long column
		if( y % 2 == 0) {
			if( y-2 >= 0 ){
				GameObject nextLocation = GameObject.Find( "GL:"+ x +"-"+ (y-2) );
				GameSpace locationComponent = nextLocation.GetComponent<GameSpace>();
				LocationDetails nLocation = locationComponent.GetLocationInformation();
				// Each result is tagged with its compass direction. CreateBridge receives this
				// list.
				nLocation.direction = "N";
				selections.Add(nLocation);
			}
			
			// On a long row the NE and SE neighbours keep the same x on the short row. The x+1 <
			// longCols check drops them on the rightmost column, where the short row has no such
			// space.
			if( y-1 >= 0 && x+1 < longCols ){
				GameObject nextLocation = GameObject.Find( "GL:"+ x +"-"+ (y-1) );
				GameSpace locationComponent = nextLocation.GetComponent<GameSpace>();
				LocationDetails neLocation = locationComponent.GetLocationInformation();
				neLocation.direction = "NE";
				selections.Add(neLocation);
			}
			
			if( x+1 < longCols ){
				GameObject nextLocation = GameObject.Find( "GL:"+ (x+1) +"-"+ y );
				GameSpace locationComponent = nextLocation.GetComponent<GameSpace>();
				LocationDetails eLocation = locationComponent.GetLocationInformation();
				eLocation.direction = "E";
				selections.Add(eLocation);
			}
			
			if( y+1 < rows && x+1 < longCols ){
				GameObject nextLocation = GameObject.Find( "GL:"+ x +"-"+ (y+1) );
				GameSpace locationComponent = nextLocation.GetComponent<GameSpace>();
				LocationDetails seLocation = locationComponent.GetLocationInformation();
				seLocation.direction = "SE";
				selections.Add(seLocation);
			}
			
			if( y+2 < rows ){
				GameObject nextLocation = GameObject.Find( "GL:"+ x +"-"+ (y+2) );
				GameSpace locationComponent = nextLocation.GetComponent<GameSpace>();
				LocationDetails sLocation = locationComponent.GetLocationInformation();
				sLocation.direction = "S";
				selections.Add(sLocation);
			}

			if( x-1 >= 0 && y+1 < rows){
				GameObject nextLocation = GameObject.Find( "GL:"+ (x-1) +"-"+ (y+1) );
				GameSpace locationComponent = nextLocation.GetComponent<GameSpace>();
				LocationDetails swLocation = locationComponent.GetLocationInformation();
				swLocation.direction = "SW";
				selections.Add(swLocation);
			}
			
			if( x-1 >= 0 ){
				GameObject nextLocation = GameObject.Find( "GL:"+ (x-1) +"-"+ y );
				GameSpace locationComponent = nextLocation.GetComponent<GameSpace>();
				LocationDetails wLocation = locationComponent.GetLocationInformation();
				wLocation.direction = "W";
				selections.Add(wLocation);
			}
	
			if( x-1 >= 0 && y-1 >= 0 ){
				GameObject nextLocation = GameObject.Find( "GL:"+ (x-1) +"-"+ (y-1) );
				GameSpace locationComponent = nextLocation.GetComponent<GameSpace>();
				LocationDetails nwLocation = locationComponent.GetLocationInformation();
				nwLocation.direction = "NW";
				selections.Add(nwLocation);
			}
			

		} else {
			if( y-2 >= 0 ){
				GameObject nextLocation = GameObject.Find( "GL:"+ x +"-"+ (y-2) );
				GameSpace locationComponent = nextLocation.GetComponent<GameSpace>();
				LocationDetails nLocation = locationComponent.GetLocationInformation();
				nLocation.direction = "N";
				selections.Add(nLocation);
			}
			
			// On a short row the east-side diagonals use x+1 and the west-side diagonals keep x on
			// the neighbouring long row.
			if( x+1 < longCols && y-1 >= 0){
				GameObject nextLocation = GameObject.Find( "GL:"+ (x+1) +"-"+ (y-1) );
				GameSpace locationComponent = nextLocation.GetComponent<GameSpace>();
				LocationDetails neLocation = locationComponent.GetLocationInformation();
				neLocation.direction = "NE";
				selections.Add(neLocation);
			}
			
			if( x+1 < shortCols ){
				GameObject nextLocation = GameObject.Find( "GL:"+ (x+1) +"-"+ y );
				GameSpace locationComponent = nextLocation.GetComponent<GameSpace>();
				LocationDetails eLocation = locationComponent.GetLocationInformation();
				eLocation.direction = "E";
				selections.Add(eLocation);
			}
			
			
			if( x+1 < longCols && y+1 < rows ){
				GameObject nextLocation = GameObject.Find( "GL:"+ (x+1) +"-"+ (y+1) );
				GameSpace locationComponent = nextLocation.GetComponent<GameSpace>();
				LocationDetails seLocation = locationComponent.GetLocationInformation();
				seLocation.direction = "SE";
				selections.Add(seLocation);
			}
			
			if( y+2 < rows ){
				GameObject nextLocation = GameObject.Find( "GL:"+ x +"-"+ (y+2) );
				GameSpace locationComponent = nextLocation.GetComponent<GameSpace>();
				LocationDetails sLocation = locationComponent.GetLocationInformation();
				sLocation.direction = "S";
				selections.Add(sLocation);
			}
			
			if( y+1 < rows ){
				GameObject nextLocation = GameObject.Find( "GL:"+ (x) +"-"+ (y+1) );
				GameSpace locationComponent = nextLocation.GetComponent<GameSpace>();
				LocationDetails swLocation = locationComponent.GetLocationInformation();
				swLocation.direction = "SW";
				selections.Add(swLocation);
			}

			if( x-1 >= 0 ){
				GameObject nextLocation = GameObject.Find( "GL:"+ (x-1) +"-"+ (y) );
				GameSpace locationComponent = nextLocation.GetComponent<GameSpace>();
				LocationDetails wLocation = locationComponent.GetLocationInformation();
				wLocation.direction = "W";
				selections.Add(wLocation);
			}
	
			if( y-1 >= 0 ){
				GameObject nextLocation = GameObject.Find( "GL:"+ (x) +"-"+ (y-1) );
				GameSpace locationComponent = nextLocation.GetComponent<GameSpace>();
				LocationDetails nwLocation = locationComponent.GetLocationInformation();
				nwLocation.direction = "NW";
				selections.Add(nwLocation);
			}
		}
		
		return selections;
	}

	/*
	 * 
	 * Upgrading methods
	 * 
	 */
	
	private void SetAddUnitState(string unitType){
		Move aTarget = new Move();
		gameState.Reset();
		
		gameState.addUnitSelect = true;
		gameState.addUnitType = unitType;
		
		GameObject[] allSpaces = GameObject.FindGameObjectsWithTag(playerManager.GetCurrentPlayerColor()+"Owner");
		foreach( GameObject aOwner in allSpaces ){
			GameSpace locationModel = aOwner.GetComponent<GameSpace>();
			LocationDetails targetDetails = locationModel.GetLocationInformation();
			
			if( !targetDetails.isOccupied && targetDetails.isValid ){
				locationModel.SetCursor("select");
				aTarget.moveX = targetDetails.tileX;
				aTarget.moveY = targetDetails.tileY;
				aTarget.cursor = "select";
				gameState.selectionTargetMoves.Add(aTarget);
				
			}
		}
		
	}
	
	/*
	 * HANDLE EMPTY SPACE SELECT
	 */
	 
	// displays possible spaces to make the bridge
	private void SetAddBridgeState(){
		
		// don't allow bridges to hang off tile - waste of mana
		// holds direction names
		ArrayList adjacentLocations = new ArrayList();
		
		Move aTarget = new Move();
		bool canBridge = false;
		Vector2 thisCoord;
		gameState.Reset();
		
		gameState.addBridgeSelect = true;
		
		GameObject[] allSpaces = GameObject.FindGameObjectsWithTag("EmptySpace");
		foreach( GameObject aSpace in allSpaces ){
			GameSpace locationModel = aSpace.GetComponent<GameSpace>();
			
			if (locationModel != null) {
				
				thisCoord = locationModel.GetCoordinates();
				adjacentLocations = GetAdjacentLocations((int)thisCoord.x, (int)thisCoord.y );
				
				// must be at least one adjacent land piece on the map
				canBridge = false;
				foreach( LocationDetails aLocation in adjacentLocations ){
					
					if( aLocation.tileType != Board.TileTypes.EMPTY && aLocation.isValid ) {
						
						canBridge = true;
						
					}
				}
				
				if( canBridge ) {
					
					locationModel.SetCursor("select");
					LocationDetails targetDetails = locationModel.GetLocationInformation();
					aTarget.moveX = targetDetails.tileX;
					aTarget.moveY = targetDetails.tileY;
					aTarget.cursor = "select";
					gameState.selectionTargetMoves.Add(aTarget);
					
				}
							
			}
		
		}
	}
	
	
	// handles lands, walker upgrades
	private void SetAlterLandState() {

		gameState.alterObstacleSelect = false;
		gameState.landStealSelect = false;
		gameState.alterLandSelect = true;
		
		// gets spaces in front of walker + adjacent
		ArrayList allMoves = new ArrayList();
		
		// Alter land combines the ring at distance 3, the ring at distance 2 and the adjacent
		// spaces. This covers every space from 1 to 3 away, whatever the selected unit's shot
		// range.
		ArrayList shot2Moves = DetermineShots( gameState.selectedX, gameState.selectedY, "Walker", 3, true );
		ArrayList shot3Moves =  DetermineShots( gameState.selectedX, gameState.selectedY, "Walker", 2, true );
		ArrayList shot1Moves =  DetermineWalkerCloseShots( gameState.selectedX, gameState.selectedY );
		
		allMoves.AddRange( shot2Moves );
		allMoves.AddRange( shot3Moves );
		allMoves.AddRange( shot1Moves );
		
		gameState.selectionTargetMoves = allMoves;
		foreach (Move option in allMoves)
		{
			GameObject highlightTile = GameObject.Find( "GL:"+ option.moveX + "-" + option.moveY);
			GameSpace highlightSpace = highlightTile.GetComponent<GameSpace>();
			highlightSpace.SetCursor( "select" );
		} 
	}
	
	/// <summary>
	/// Empty space becomes land of type 1 on even rows and type 2 on odd rows, with no owner. A
	/// space that is not empty only gets the shake effect.
	/// </summary>
	private int AlterLand( int fromX, int fromY, int toX, int toY ) {
		
		GameObject selectedLocation = GameObject.Find("Unit:"+fromX+"-"+fromY); // animal
		
		GameObject selectedTarget = GameObject.Find("GL:"+toX+"-"+toY); // Tile
		GameSpace locationModel = selectedTarget.GetComponent<GameSpace>();
		
		if( selectedTarget.tag.Contains( "EmptySpace" ) ) {
			if( toY % 2 == 0 ){
				locationModel.CreateTile( tilesetName, 1 );
			} else {
				locationModel.CreateTile( tilesetName, 2 );
			}
			locationModel.SetOwner( -1 ); // Create as an unowned piece
			
			// they should probably get mana for land they plop down. Do so on CAPTURE
			// though, oddly.. not creation. how bout a land destroyed mana counter? :)
			playerManager.CountLandCreation();
			
			
		} else {
			// now handle tile cast - SHAKE THE TILE
			locationModel.ShakeTile();
		}
		
		// Make sure unit is moved first or it will destroy the unit
		unitManager.DestroyUnit( toX, toY );
		
		UnitStatus aStatus = selectedLocation.GetComponent<UnitStatus>();

		// Each cast uses one action. The unit stays enabled only while it has actions left. The
		// returned count drives the reselection in SelectTile.
		if( (aStatus.actions-1) > 0 ){
			aStatus.enabled = true;
		} else {
			aStatus.enabled = false;
		}
			
		aStatus.actions = aStatus.actions-1;
		
		return aStatus.actions;
	}
	
	
	// handles obstacle
	private void SetAlterObstacleState() {
	
		gameState.alterObstacleSelect = true;
		gameState.landStealSelect = false;
		gameState.alterLandSelect = false;
		
		int range = gameState.selectedShotRange;
		// gets spaces in front of walker + adjacent
	
		ArrayList allMoves =  DetermineShots( gameState.selectedX, gameState.selectedY, "Walker", range, false );
		
		gameState.selectionTargetMoves = allMoves;
		foreach (Move option in allMoves)
		{
			GameObject highlightTile = GameObject.Find( "GL:"+ option.moveX + "-" + option.moveY);
			GameSpace highlightSpace = highlightTile.GetComponent<GameSpace>();
			highlightSpace.SetCursor( "select" );
		} 
	}
	
	private int AlterObstacle( int fromX, int fromY, int toX, int toY ) {
		
		GameObject selectedLocation = GameObject.Find("Unit:"+fromX+"-"+fromY); // animal
		
		GameObject selectedTarget = GameObject.Find("GL:"+toX+"-"+toY); // Tile
		GameSpace locationModel = selectedTarget.GetComponent<GameSpace>();
		LocationDetails targetDetails = locationModel.GetLocationInformation();
		
		// Altering an obstacle toggles it: an existing obstacle is removed, otherwise a random one
		// is placed and the space is left unowned.
		if( targetDetails.hasObstacle ) {
			
			locationModel.DestroyObstacle();
			
		} else {
			// The integer Random.Range excludes its maximum, so new obstacles are types 6 to 10.
			int obstacleType = (int)Mathf.Floor(UnityEngine.Random.Range(6, 11));
			locationModel.CreateObstacle( tilesetName, obstacleType );
			locationModel.SetOwner( -1 ); // Create as an unowned piece
		}
		
		UnitStatus aStatus = selectedLocation.GetComponent<UnitStatus>();
		
		if( (aStatus.actions-1) > 0 ){
			aStatus.enabled = true;
		} else {
			aStatus.enabled = false;
		}
			
		aStatus.actions = aStatus.actions-1;
		
		return aStatus.actions;
	}
	
	// handles LandSteal
	private void SetLandStealState() {
	
		gameState.alterObstacleSelect = false;
		gameState.landStealSelect = true;
		gameState.alterLandSelect = false;
		
		int range = gameState.selectedShotRange;
		// gets spaces in front of walker + adjacent
	
		ArrayList allMoves =  DetermineShots( gameState.selectedX, gameState.selectedY, "Walker", range, false );
		
		gameState.selectionTargetMoves = allMoves;
		foreach (Move option in allMoves)
		{
			GameObject highlightTile = GameObject.Find( "GL:"+ option.moveX + "-" + option.moveY);
			GameSpace highlightSpace = highlightTile.GetComponent<GameSpace>();
			highlightSpace.SetCursor( "select" );
		} 
	}
	
	private int StealLand( int fromX, int fromY, int toX, int toY ) {
		
		GameObject selectedLocation = GameObject.Find("Unit:"+fromX+"-"+fromY); // animal
		
		GameObject selectedTarget = GameObject.Find("GL:"+toX+"-"+toY); // Tile
		GameSpace locationModel = selectedTarget.GetComponent<GameSpace>();
		
		// Land steal changes ownership only and leaves the tile and obstacle as they are.
		locationModel.SetOwnerFromPlayerNumber( playerManager.GetCurrentPlayerNumber() );
		playerManager.CountLandCapture();
		
		UnitStatus aStatus = selectedLocation.GetComponent<UnitStatus>();
		
		if( (aStatus.actions-1) > 0 ){
			aStatus.enabled = true;
		} else {
			aStatus.enabled = false;
		}
			
		aStatus.actions = aStatus.actions-1;
		
		return aStatus.actions;
	}
	
	/*
	 * 
	 * Player Managment Methods used after every move
	 * 
	 */
	
	public void CheckPlayers(){
		
		// get all players who are still in the game
		List<Player> activePlayers = playerManager.GetActivePlayers();
		Player currentPlayer = playerManager.GetPlayer(playerManager.GetCurrentPlayerNumber());
		
		// For each player that is still in the game, let's count the players land
		// and see if they still have any left.
		foreach( Player aPlayer in activePlayers ){
			
			GameObject[] allTiles = GameObject.FindGameObjectsWithTag(aPlayer.ownerTag);
			
			// what to do when we have a defeated player - messages, first off 
			if( allTiles.Length < 1) {
				// If yes, the player is out!
				playerManager.DefeatPlayer( aPlayer.ownerFrame );
				unitManager.DefeatPlayerUnits( aPlayer.color ); // kill animals too
				RevertRelics( aPlayer.ownerTag );
				
				// we give a mana bump to the player who just got a defeat on
				// as long as it's not a game over scenario
				int bonusMana = Mathf.FloorToInt( aPlayer.stat_mana_gen * defeatedPlayerManaBonusPercent );
				bonusMana += aPlayer.manaBank;
				if( bonusMana < 5 ) bonusMana = 5;

				// The bonus is only paid when the defeated position is above 2. The branch below
				// treats a lower position as the final defeat that ends the game.
				if( aPlayer.stat_defeated_position > 2 ) {
					
					// The bonus goes straight into this turn's spendable mana and into the current
					// player's stat_mana_gen, so it also shows up on the stats screen.
					gameState.currentPlayerMana += bonusMana;
						
					currentPlayer.stat_mana_gen += bonusMana;
					
					Debug.Log( "Gained a mana bonus of " + bonusMana );
					Announce( "You defeated " + aPlayer.color + "! \n\nGain " + bonusMana+ " Mana."  );
					
				} else {
					print( "should this be the last player, do not give a bonus." );
				}
				
				
				audio.PlayOneShot(DefeatSound);
				
			}
		}
		
		// Check for game over
		List<Player> checkPlayers = playerManager.GetActivePlayers();
		// The game ends when exactly one active player is left. Campaign games record a score only
		// when Blue is the current player at that moment.
		if( checkPlayers.Count == 1 ) {
			
			if( MapManager.Instance.gameNetwork == "network" ){
				GameOver( false );
			} else {
				// calculate score here for display on endscreen and DB stats
				if( MapManager.Instance.gameType == "campaign" ){
					if( currentPlayer.color == "Blue" ) {
						
						// human victory! 
						print( "campaign win!!");
						currentPlayer.campaignWinner = true;
						
						int score = GetMapScore( currentPlayer );
						
						// The score is written only when it beats the stored one, so a map keeps its
						// best score and 3 trisks are never overwritten.
						if( PlayerPrefs.GetInt( MapManager.Instance.mapName ) < score ) {
							PlayerPrefs.SetInt(MapManager.Instance.mapName, score );
						}
						
						print ( "Score: " + score );
						 
					} else {
						print( "campaign loss!!");
						currentPlayer.campaignWinner = false;
						
						// save the score here if it's not done before
						if( PlayerPrefs.GetInt( MapManager.Instance.mapName ) == 0 ) {
							PlayerPrefs.SetInt(MapManager.Instance.mapName, 0 );
						}
						print ( "Score: " + 0 );
						
					}
					
					GameOver( true );
				} else {
					GameOver( false );
				}
			}
			
		}
	}
	
	// this will make this animals tile neutral
	private void RevertRelics(string ownerTag){
		
		// change out tile tag for all relics of deceased player
		GameObject[] capturedTiles = GameObject.FindGameObjectsWithTag(ownerTag+"WithRelic");
		foreach( GameObject aTile in capturedTiles ){
			GameSpace locationComponent = aTile.GetComponent<GameSpace>();
			// Relic spaces of the defeated player become unowned. Bridges are left alone.
			if( locationComponent != null && ! locationComponent.tag.Contains("Bridge") ){
				locationComponent.SetOwnerFromPlayerNumber(-1);
			}
		} 
	}
	
	private void UndoLastMove(){
		print ( "undoing last move made" );
	}
	
	private void ShowSettingsMenu(){
		print ( "showing settings menu" );
	}
	
	private void GameOver( bool isEventPlayback ) {
		
		/*
		 * Send Game Event - local games call into the eventManager and pass all their events
		 * in through TurnEventsSent - the server handles them there
		 */
		
		// this puts extravalues into the turn event - spawns, for example
		if( MapManager.Instance.gameNetwork == "network" && !isEventPlayback ){
			eventManager.PackageTurnEvent( 0, 0, string.Empty, eventManager.myPlayerNumber, (int)TurnEvent.eventType.changeTurn );
			eventManager.SendTurnEvents();
		} 
		
		// regardless of game type, it's over
		print( "Game Over!" );
		gameOver = true;
		gameState.Reset();
		totalGameTime = gameTimer;
		isPaused = true;
		TogglePause(isPaused);
		
		actionCounter.alpha = 0;
		
		// Remove this saved game so the next time they refresh - it's a no-go
		RemoveLocalGameData();
		
	}
	
	private void ShowStatsScreen() {
		
		announcing = false;
		announceText.enabled = false;
		announcePanel.alpha = 0;
		
		bgTintTexture.position = new Vector2(0, 0);
		bgTintTexture.size = new Vector2(Screen.width, Screen.height);
		
		GameObject manaDisplayObject = GameObject.Find ("ManaDisplay");
		GUIText manaText = manaDisplayObject.GetComponent<GUIText>();
		manaText.enabled = false;
	
		tooltip.enabled = false;
		TileInfo.textOn = false;
		
		statsPanel.alpha = 1;
		
		MMButton.alpha = 1;
		
		GameGUIRolloverButton MMButtonController = MMButton.GetComponent<GameGUIRolloverButton>();
		if( MMButtonController != null) {
			MMButtonController.TurnOnInput();
		}
		
		KSButton.alpha = 1;
		
		KickstarterButtonSprite KSButtonController = KSButton.GetComponent<KickstarterButtonSprite>();
		if( KSButtonController != null) {
			KSButtonController.TurnOnInput();
		}		
		
		GUI.skin = statsLabelSkin;
		
		// calulate display values before writing them to labels
		Player currentPlayer = playerManager.GetCurrentPlayer(); 
		string gameTimeString;
		int minutes = (int) totalGameTime / 60;
		int seconds = (int)totalGameTime % 60;
		if( seconds.ToString().Length == 1 ) {
			gameTimeString = minutes + ":0" + seconds;
		} else {
			gameTimeString = minutes + ":" + seconds;
		}
		
		// let's just gen all our printed values and then print em in a jiffy
		GUI.Label(new Rect(130,226,300, 30), "Elapsed Time: " + gameTimeString);
		GUI.Label(new Rect(130,263,200, 30), "Turns Played" );
		GUI.Label(new Rect(130,304,200, 30), "Mana Generated");
		GUI.Label(new Rect(130,342,200, 30), "Mana Spent");
		GUI.Label(new Rect(130,380,200, 30), "Unspent Mana");
		GUI.Label(new Rect(130,418,200, 30), "New Units Placed");
		GUI.Label(new Rect(130,456,200, 30), "Units Captured");
		GUI.Label(new Rect(130,494,200, 30), "Animal Transforms");
		GUI.Label(new Rect(130,532,200, 30), "XP Earned");
		GUI.Label(new Rect(130,570,200, 30), "Trisks Earned");
		
		string playerColor = currentPlayer.color;
		bool campaignWinner = currentPlayer.campaignWinner;
		GUI.Label(new Rect(410,226,200, 30), currentPlayer.color );
		GUI.Label(new Rect(410,263,200, 30), currentPlayer.turn.ToString() );
		GUI.Label(new Rect(410,304,200, 30), currentPlayer.stat_mana_gen.ToString());
		
		GUI.Label(new Rect(410,342,200, 30), currentPlayer.stat_mana_spent.ToString());
		
		// Unspent mana is lifetime generated minus lifetime spent, not the mana held this turn.
		int unspentMana = currentPlayer.stat_mana_gen - currentPlayer.stat_mana_spent;
		GUI.Label(new Rect(410,380,200, 30), unspentMana.ToString() );
		GUI.Label(new Rect(410,418,200, 30), currentPlayer.stat_units_placed.ToString() );
		GUI.Label(new Rect(410,456,200, 30), currentPlayer.stat_units_captured.ToString() );
		GUI.Label(new Rect(410,494,200, 30), currentPlayer.stat_units_upgraded.ToString() );
		
		// Experience is captures plus land created plus a tenth of mana spent, using integer
		// division. Example: 4 captures, 2 lands and 85 spent give 4 + 2 + 8 = 14.
		int expEarned = currentPlayer.stat_units_captured + currentPlayer.stat_land_created + 
						( currentPlayer.stat_mana_spent / 10 )  ;
		// Trisks are floor(exp / 20) plus the placement bonus for the defeat position, so 14 exp
		// gives 0 before the bonus and 45 gives 2.
		int triskEarned = Mathf.FloorToInt( expEarned / 20f );
		
		int defeatPoints = playerManager.GetPlacementBonus( currentPlayer.stat_defeated_position );
		triskEarned = triskEarned + defeatPoints;
		
		GUI.Label(new Rect(410,532,200, 30), expEarned.ToString()  );
		GUI.Label(new Rect(410,570,200, 30), triskEarned.ToString() );
		
		
		
		
		////// LOSING PLAYER EXP AND TRISK COUNTS
		
		int startX = 528;
		int startY = 226;
		// Each defeated player gets a column 118 px to the right of the previous one. startY goes
		// back to the top row after every column.
		for( int i = 0; i < playerManager.defeatList.Count; i++ ){
			
			currentPlayer = playerManager.defeatList[i];
			
			expEarned = currentPlayer.stat_units_captured + currentPlayer.stat_land_created + 
						( currentPlayer.stat_mana_spent / 10 )  ;
			triskEarned = Mathf.FloorToInt( expEarned / 20f );
			
			defeatPoints = playerManager.GetPlacementBonus( currentPlayer.stat_defeated_position );
			triskEarned = triskEarned + defeatPoints;
			
			GUI.Label(new Rect(startX,startY,200, 30), currentPlayer.color );
			startY = startY + 37;
			GUI.Label(new Rect(startX,startY,200, 30), currentPlayer.turn.ToString() );
			startY = startY + 38;
			GUI.Label(new Rect(startX,startY,200, 30), currentPlayer.stat_mana_gen.ToString());
			startY = startY + 38;
			
			GUI.Label(new Rect(startX,startY,200, 30), currentPlayer.stat_mana_spent.ToString());
			startY = startY + 38;
			
			unspentMana = currentPlayer.stat_mana_gen - currentPlayer.stat_mana_spent;
			GUI.Label(new Rect(startX,startY,200, 30), unspentMana.ToString() );
			startY = startY + 38;
			GUI.Label(new Rect(startX,startY,200, 30), currentPlayer.stat_units_placed.ToString() );
			startY = startY + 38;
			GUI.Label(new Rect(startX,startY,200, 30), currentPlayer.stat_units_captured.ToString() );
			startY = startY + 38;
			GUI.Label(new Rect(startX,startY,200, 30), currentPlayer.stat_units_upgraded.ToString() );
			startY = startY + 38;
			
			GUI.Label(new Rect(startX,startY,200, 30), expEarned.ToString()  );
			startY = startY + 38;
			GUI.Label(new Rect(startX,startY,200, 30), triskEarned.ToString() );
			
			startX = startX + 118;
			startY = 226;
			
			
		}
		
		if( MapManager.Instance.gameType == "campaign" ){
			if( campaignWinner ) {
				
				// The score animation is started only once, even though the stats screen is drawn
				// every GUI call.
				if( ! animatedScore ) {
					AnimateTriskScore();
					animatedScore = true;
				}
			} else {
				GUI.skin = statsHeaderSkin;
				GUI.Label(new Rect((Screen.width / 2) - 200, 156,400,80), "You Lost!" );
			}
			
		} else {
			GUI.skin = statsHeaderSkin;
			GUI.Label(new Rect((Screen.width / 2) - 200, 156,400,80), playerColor + " Wins!" );
			
		}
			
		
	}
	 
	private void AnimateTriskScore(){
		
		int count = PlayerPrefs.GetInt(MapManager.Instance.mapName);
		
		//get score here
		float left = -86;
		float top = 204;
		
		// Shows three trisk icons 80 px apart. Icons up to the stored score use frame 0 and the
		// rest use the grey frame 1.
		for(int i = 1; i < 4; i++){
			
			OTSprite bling = OT.CreateSpriteAt( "TriskBling", new Vector2(left, top) );
			new OTTween(bling, 0.5f, OTEasing.Linear)
				.Tween("alpha", 1f, OTEasing.Linear).OnFinish(
				delegate (OTTween tween) { 
					new OTTween(bling, 1f, OTEasing.Linear)
						.Tween("alpha", 0, OTEasing.Linear).Wait(2.5f).OnFinish(
						delegate (OTTween dtween) { 
							Destroy( bling );
							
							});
					
					});
			
			new OTTween(bling, 3.5f, OTEasing.Linear)
				.Tween("rotation", -130f, OTEasing.Linear);
			
			OTSprite triskScore = OT.CreateSpriteAt( "TriskScore", new Vector2(left, top) );
			
			// set gray version if not in score
			if( count >= i ) {
				triskScore.frameIndex = 0;
			} else {
				triskScore.frameIndex = 1;
			}
			
			new OTTween(triskScore, 1f, OTEasing.Linear)
				.Tween("alpha", 1f, OTEasing.Linear).Wait(0.3f);
			
			left = left + 80;
		}
		
	}
	
	// max score for every map is 3. Nobody should know about the others!
	// 12 turns or more = 1 trisk
	// 6 to 11 turns = 2 trisks
	// under 6 turns = 3 trisk
	// a loss scores 0
	private int GetMapScore( Player player ){
		
		// Scoring by rounds: under 6 gives 3, 6 to 11 gives 2, and 12 or more gives 1. A player
		// who is not a campaign winner always scores 0.
		int challengeScore = 0;
		
		if( player.campaignWinner ){
			if( player.turn < 6 ){
				challengeScore = 3;
			} else if ( player.turn >= 6 && player.turn < 12 ) {
				challengeScore = 2;
			} else {
				challengeScore = 1;
			}
		}
		
		return challengeScore;
	}
	
	private void Announce( string message ){
		
		announcing = true;
		announceText.text = message;
	}
	
	private void AnnouncePlayerChange(){
		
		Announce( playerManager.GetCurrentPlayerColor() + " Player Go!" );
	}
	
	
	/*
	 * 
	 * Theme management methods
	 * 
	 */
	
	private void SetGameBackground(string season){
		
		// set background color - sick!
		Camera myBG = Camera.main; 
		switch( season ) {
		  case "Highsommar":
		    
			myBG.backgroundColor = new Color( 0.16078432f, 0.67058825f, 0.8862745f ); //29ABE2
		    break;
		  case "Aldenfalle":
		    myBG.backgroundColor = new Color( 0.81960785f, 0.48235294f, 0.22745098f ); //D17B3A
		    break;
		  default:  // for level design
		    
			myBG.backgroundColor = new Color( 0.16078432f, 0.67058825f, 0.8862745f ); //29ABE2
		    break;
		}
		
		// Cloud sprite names are built from the season name, for example "HighsommarCloudsTop".
		cloudTypeTop = season + "CloudsTop";
		cloudTypeBottom = season + "CloudsBottom";
		
		// These first clouds are enqueued into the queues created in GameSetup, so GameSetup must
		// run before this.
		topClouds.Enqueue( OT.CreateSpriteAt( cloudTypeTop, new Vector2( -1104, 154 ) ) );
		bottomClouds.Enqueue( OT.CreateSpriteAt( cloudTypeBottom, new Vector2( -1092, -235 ) ) );
		
		
	}
	
	// this automaticallty determines mana cost for the given unit
	public void SpendMana( string type ) {
		
		// get current player info for stats
		Player currentPlayer = playerManager.GetCurrentPlayer();
		
		// Each action subtracts its cost from this turn's mana and adds it to the spent total. New
		// units count as placed and animal changes count as transforms. An unknown type changes
		// nothing.
		switch( type ){
			
		  case "Bridge":
		    gameState.currentPlayerMana -= bridgeCost;
			currentPlayer.stat_mana_spent += bridgeCost;
		    break;
		  case "land":
		    gameState.currentPlayerMana -= landCost;
			currentPlayer.stat_mana_spent += landCost;
		    break;
		  case "obstacle":
		    gameState.currentPlayerMana -= obstacleCost;
			currentPlayer.stat_mana_spent += obstacleCost;
		    break;
		  case "landsteal":
		    gameState.currentPlayerMana -= landStealCost;
			currentPlayer.stat_mana_spent += landStealCost;
		    break;
		  case "Guardian":
		    gameState.currentPlayerMana -= guardianCost;
			currentPlayer.stat_mana_spent += guardianCost;
			currentPlayer.stat_units_placed ++;
		    break;
		  case "Hunter":
		    gameState.currentPlayerMana -= hunterCost;
			currentPlayer.stat_mana_spent += hunterCost;
			currentPlayer.stat_units_placed ++;
		    break;
		  case "Striker":
		    gameState.currentPlayerMana -= strikerCost;
			currentPlayer.stat_mana_spent += strikerCost;
			currentPlayer.stat_units_placed ++;
		    break;
		  case "Walker":
		    gameState.currentPlayerMana -= walkerCost;
			currentPlayer.stat_mana_spent += walkerCost;
			currentPlayer.stat_units_placed ++;
		    break;
		  case "Wolf":
		    gameState.currentPlayerMana -= wolfCost;
			currentPlayer.stat_mana_spent += wolfCost;
			currentPlayer.stat_units_upgraded ++;
		    break;
		  case "Eagle":
		    gameState.currentPlayerMana -= eagleCost;
			currentPlayer.stat_mana_spent += eagleCost;
			currentPlayer.stat_units_upgraded ++;
		    break;
		  case "Bear":
		    gameState.currentPlayerMana -= bearCost;
			currentPlayer.stat_mana_spent += bearCost;
			currentPlayer.stat_units_upgraded ++;
		    break;
		  case "Turtle":
		    gameState.currentPlayerMana -= turtleCost;
			currentPlayer.stat_mana_spent += turtleCost;
			currentPlayer.stat_units_upgraded ++;
		    break;
		}
		
		
		
	}
	
}
