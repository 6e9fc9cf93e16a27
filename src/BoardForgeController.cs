using UnityEngine;
using System.Collections;

public class BoardForgeController : MonoBehaviour, IModalDialogUser {
	public delegate void PauseHandler(bool pause);

	// data variables for tuning game values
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
	public int turtleCost = 10;
	
	public int bridgeCost = 5;
	public int landCost = 3;
	public int obstacleCost = 2;
	public int landStealCost = 3;
	
	public float defeatedPlayerManaBonusPercent = 0.10f;
	
	// data variables for tuning the map
	public static int longCols = 7;
	public static int shortCols = 6;
	public static int rows = 13;
	public static int tileWidth = 144;
	public static int tileHeight = 98;
	public static int tileSpaceHeight = 64;
	public static int numTileTypes = 4;
	public static int numPlayers;
	public static int gameboardOffset = 50;
	public static float turnTimeLimit = 120.00f;
	public static bool attackEndsTurn = true;
	public static bool captureRelicEndsTurn = true;
	public string tilesetName;
	
	// miscellaneous data variables
	private float turnTimer;
	private float gameTimer;
	private float totalGameTime = 0;
	public bool gameOver = false;
	public string firstPlayer;
	public bool isPaused;
	public bool reselectAttackingAnimal = false;
	public string gameVersionNumber = "0.1";
	private bool announcing = false;
    private float announceTimer = 0.0f;
	
	// public objects or elements inside the game scene
	public static event PauseHandler onGamePause;
	public BoardForgeState boardState;
	public Board board;
	public GameObject myGameLoc;
	public UnitManager unitManager;
	public PlayerManager playerManager;
	
	// GUI properties
	public GUISkin mainMenuSkin;
	public GUISkin gameSceneSkin;
	public GUISkin GUIPlayerStatusLabel;
	public GUISkin GUIPlayerHealthStatusLabel;
	public GUISkin GUITopBarLabelWhite;
	public GUISkin GUITopBarLabelShadow;
	public GUISkin GUIGameState;
	public GUISkin statsHeaderSkin;
	public GUISkin statsLabelSkin;
	public GUIStyle defeatedLabelStyle;
	public GUIText tooltip;
	public OTSprite GUIBg;
	public OTSprite GUITopBg;
	public OTSprite announcePanel;
	public OTSprite gameBackground;
	private string mapName;
	
	// miscellaneous game objects
	public AudioClip CaptureRelic;
	public AudioClip SpawnUnit;
	public AudioClip BuildBridge;
	public AudioClip NewTurn;
	public AudioClip AlterLandSound;
	public AudioClip AlterObstacleSound;
	
	
	// unity3d scene objects
	public GameObject musicManager;
	
	/// <summary>
	/// Fades the camera in from black over 0.2 seconds whenever a level loads.
	/// </summary>
	void OnLevelWasLoaded()
	{
		iTween.CameraFadeAdd();
		iTween.CameraFadeFrom( iTween.Hash("amount",1, "time", 0.2f));
	}
	
	// unity3d scene hooks
	
	#region Unity3d Scene hooks
	
	// called when the script first binds to the system
	private void Start() {
		StartNewMap();
	}
	
	/// <summary>
	/// Order matters here. The board must load before UpdateSettings reads its properties, and
	/// tilesetName must be set before CreateEmptyGameLocations builds tiles with it.
	/// </summary>
	private void StartNewMap() {
		tooltip.enabled = true;
		TileInfo.textOn = true;
		board.InitNewBoard();
		UpdateSettings();
		gameBackground.frameIndex = GetGameBackgroundForTileset(tilesetName);
		CreateEmptyGameLocations();
		boardState.Reset();
		
		announcing = false;
		
		UpdateTooltip("Welcome to BoardForge!");
		musicManager.audio.Play();
	}
	
	// called on every tick or update loop of the game processing
	private void Update() {
	}

	#endregion
	
	// reads the map properties into the game settings
	private void UpdateSettings () {
		MapProperties mapSettings = board.GetMapProperties();
		mapName = mapSettings.title;
		numPlayers = mapSettings.numPlayers;
		tilesetName = mapSettings.tileset;
		
		// Map values replace the inspector defaults only when positive, so 0 or a negative value
		// keeps the default.
		if(mapSettings.tileManaValue > 0){
			tileManaValue = mapSettings.tileManaValue;
		}
		if(mapSettings.relicValue > 0){
			relicValue = mapSettings.relicValue;
		}
		/* **** This thing disables the 3rd and 4th player color indicators for the HUD **** */
		if(numPlayers == 2){
			GameObject removePlayerHUDGraphic = GameObject.Find("PH_RedDot");
			removePlayerHUDGraphic.SetActive(false);
			removePlayerHUDGraphic = GameObject.Find("PH_BlackDot");
			removePlayerHUDGraphic.SetActive(false);
		}
		/* **** This thing disables the 4th player and color indicator for the HUD **** */
		if(numPlayers == 3){
			GameObject removePlayerHUDGraphic = GameObject.Find("PH_BlackDot");
			removePlayerHUDGraphic.SetActive(false);
		}
	}
	
	// called by unity3d on every redraw or repaint call to handle gui drawing
	private void OnGUI () {

		// The shadow label is drawn first and one pixel down and right, so the white label on top
		// reads as embossed.
		GUI.skin = GUITopBarLabelShadow;
		GUI.Label (new Rect (19, 9, 300, 26), mapName); 
		GUI.skin = GUITopBarLabelWhite;
		GUI.Label (new Rect (18, 8, 300, 26), mapName); 

		// only need to draw the player health bars because the player bars are always shown
		GUI.skin = GUIPlayerStatusLabel;
		GUI.Label (new Rect (49, 604, 200, 26), "Player Health"); 
		
		// The quit dialog is shown only for a pause during play, not after game over or during an
		// announcement.
		if(isPaused == true && gameOver == false && announcing == false){
			string messageText = "Would you like to Quit this game and return to the Main Menu?";
			MonoSingleton<ModalDialog>.Instance.Show(messageText, "Go to Main Menu", "Cancel", this, "id_twobuttons2");
			MonoSingleton<ModalDialog>.Instance.ModalDialogGui();
		}
	}
	
	// simple gui function to update the player health bier area on the right
	private void UpdatePlayerHealthGUI () {
		int placeX = 97;
		int placeY = 642;
		
		GUI.skin = GUIPlayerHealthStatusLabel;
		for (int i=0;i<numPlayers; i++) {
			Player player = playerManager.GetPlayer(i);
			if(player.active){
				GameObject[] tilesPlayerOwns = GameObject.FindGameObjectsWithTag(player.ownerTag);
				GameObject[] relicsPlayerOwns = GameObject.FindGameObjectsWithTag(player.ownerTag + "WithRelic");
				int numTiles = tilesPlayerOwns.Length;
				int numRelics = relicsPlayerOwns.Length;
				int currentPlayerMana;
				
				currentPlayerMana = numTiles * tileManaValue + numRelics * relicValue;
				
				if(currentPlayerMana < minimumManaValue){
					if(player.manaBank > 0){
						if((player.manaBank + currentPlayerMana) < minimumManaValue){
							currentPlayerMana = player.manaBank + currentPlayerMana;
						} else if((player.manaBank + currentPlayerMana) >= minimumManaValue) {
							currentPlayerMana = minimumManaValue;
						}
					}
				}
				
				// The bonus is 10% of lifetime generated mana, rounded down, with a floor of 5.
				// Example: 37 gives 3, raised to 5. 80 gives 8.
				int bonusMana = Mathf.FloorToInt(player.stat_mana_gen * defeatedPlayerManaBonusPercent);
				if(bonusMana < 5){
					bonusMana = 5;
				}
				
				GUI.Label (new Rect (placeX, placeY, 350, 26), currentPlayerMana.ToString() + "/" + player.stat_mana_gen.ToString() + " (+" + bonusMana.ToString() +")");
				
			} else {
				// white label GUI
				GUI.Label (new Rect (placeX, (placeY + 6), 150, 26), "Defeated", defeatedLabelStyle);
			}
			// Rows advance 22 pixels whether the player is active or defeated, so each player
			// keeps a fixed line.
			placeY += 22;
		}
	}
	
	/// <summary>
	/// Any button-1 choice unpauses and returns to the main menu. The id is not checked.
	/// </summary>
	public void ModalSelectedButton1(string id){
		isPaused = false;
		Application.LoadLevel("MainMenu_scene");
	}
	
	public void ModalSelectedButton2(string id){
		isPaused = false;
		TogglePause(isPaused);
	}
	public void ModalSelectedButton3(string id){
		isPaused = false;
		TogglePause(isPaused);
	}
	
	// functions to create and destroy a generic GameLocation object in the game area
	private void CreateEmptyGameLocations () {
		int i;
		int r = 0, c = 0;
		
		int y = 242;
		// Starts from the screen's left edge plus half a tile (72) and an 8-pixel margin. Example:
		// a 1280-wide screen gives -640 + 80 = -560.
		int x = -Screen.width/2;
		
		// this is really ugly code right now, but there is not much I can do
		x += tileWidth/2 + 8;
		// Even rows hold longCols (7) tiles and odd rows hold shortCols (6). Odd rows are shifted
		// right by half a tile (72) so they sit between the even-row tiles.
		for (r = 0; r < rows; r++) {
			if(r % 2 == 0){
				c = x;
				for (i=0; i < longCols; i++) {
					Vector3 location = new Vector3(c , y, -120);
					Vector3 rotation = new Vector3(64.86f, 0, 45);
					GameObject locationContainer = Instantiate(myGameLoc, location, Quaternion.Euler (rotation)) as GameObject;
					GameSpace gs = locationContainer.GetComponent("GameSpace") as GameSpace;
					gs.SetCoordinates (i, r);
					gs.name = "GL:" + i + "-" + r;
					gs.CreateTile(tilesetName, 0);		// create an empty tile by default
					c += tileWidth;
				}
			} else {
				c = x + tileWidth/2;
				for (i=0; i < shortCols; i++) {
					Vector3 location = new Vector3(c , y, -120);
					Vector3 rotation = new Vector3(64.86f, 0, 45);
					GameObject locationContainer = Instantiate(myGameLoc, location, Quaternion.Euler (rotation)) as GameObject;
					GameSpace gs = locationContainer.GetComponent("GameSpace") as GameSpace;
					gs.SetCoordinates (i, r);
					gs.name = "GL:" + i + "-" + r;
					gs.CreateTile(tilesetName, 0);		// create an empty tile by default
					c += tileWidth;
				}
			}
			
			// Rows step down by tileSpaceHeight/2 (32). Two rows apart, which are vertical
			// neighbours in the same column, are therefore 64 apart.
			y -= tileSpaceHeight/2;
		}
	}
	
	/// <summary>
	/// Destroys the GameSpace component and then its object. Units are removed at every board
	/// coordinate even where no location exists.
	/// </summary>
	private void DestroyGameLocations(){
		int i;
		int r = 0;
		for (r = 0; r < rows; r++) {
			if(r % 2 == 0){
				for (i=0; i < longCols; i++) {
					GameObject gloc = GameObject.Find("GL:" + i + "-" + r);
					if(gloc != null){
						GameSpace gs = gloc.GetComponent<GameSpace>();
						Destroy(gs);
						Destroy(gloc);
					}
					unitManager.DestroyUnit(i,r);
				}
			} else {
				for (i=0; i < shortCols; i++) {
					GameObject gloc = GameObject.Find("GL:" + i + "-" + r);
					if(gloc != null){
						GameSpace gs = gloc.GetComponent<GameSpace>();
						Destroy(gs);
						Destroy(gloc);
					}
					unitManager.DestroyUnit(i,r);
				}	
			}
		}
	}
	
	#region Mid-Level methods
	
	/*
	NOTES TO OURSELVES:
		- different types of units obviously have unique characteristics to add nuance to the game
		- each unit should likely be dealt with in a generic way, with a number of custom calculations based off
			the unit: for example, a guardian and hunter are generic on movement, but unique in attack ranges
	*/

	IEnumerator MultiMoveWait(Vector2 here){
		if(gameOver == false){
			yield return new WaitForSeconds(0.05f);
			SelectTile(here);
		}
	}
	
	// processes a move command sent from the player the move should have already been validated at the source
	public void SelectTile (Vector2 coord) {
		int x = (int)coord.x;
		int y = (int)coord.y;
		
		TileInfo.message = x.ToString() + ", " + y.ToString();
		
		// Bridges can only go on tiles collected by SetAddBridgeState, and only while that state
		// is active. boardState is then reset so the next click starts fresh.
		if(boardState.addBridgeSelect == true){
			Move m = IsInRange(x, y, boardState.selectionTargetMoves);
			if(m.cursor != "noMove"){ // we are in range, but what move is it, yo
				
				GameObject toLoc = GameObject.Find("GL:" + x + "-" + y);			// retrieve the targeted tile
				GameSpace gs = toLoc.GetComponent<GameSpace>();
				
				gs.CreateTile(tilesetName, 3);
				audio.PlayOneShot(BuildBridge);
				
				SpendMana("Bridge");
				boardState.Reset();
				ResetCursors();
				return;
			}
		}
		
		if(boardState.addUnitSelect == true){
			Move m = IsInRange(x, y, boardState.selectionTargetMoves);
			if(m.cursor != "noMove"){ // we are in range, but what move is it, yo
				
				// Spawns only on tiles offered by SetAddUnitState, which are unoccupied tiles
				// owned by the current colour.
				unitManager.SpawnUnit(boardState.addUnitType, playerManager.GetCurrentPlayerColor(), x, y);
				audio.PlayOneShot(SpawnUnit);
				
				SpendMana(boardState.addUnitType);
				boardState.Reset();
				ResetCursors();
				return;
			}
		}
		
		AlterLand(x, y);
	}
	
	// processes a move command sent from the player the move should have already been validated at the source
	private ArrayList DetermineMoves (ArrayList possibleMoves, string unitTag, int moveRange) {
		// An occupied traversable tile becomes an attack only if the mover is not a Hunter, Wolf
		// or Walker, and the occupant is neither the current player's colour nor a Turtle. Empty
		// traversable tiles become "fly" for Eagles and "move" for everything else.
		ArrayList moves = new ArrayList();
		
		// damn you c#
		Move move = new Move();
		
		// damn you c#
		{
		LocationDetails here;
		
		for (int i=0; i < possibleMoves.Count; i++) {
			
			here = (LocationDetails)possibleMoves[i];
			
			if(here.isTraversable == true) {
				if(here.isOccupied == true) {
					
					GameObject attackee = GameObject.Find("Unit:" + here.tileX + "-" + here.tileY);
					
					// if the enemy is in the movement radius number of tiles add an attack move to the possible move list
					// this does not take into account the right and left 60 degree arcs, so it doesn't exactly conform
					// to the rulebook - for now
					if(unitTag.Contains("Hunter") || unitTag.Contains("Wolf") || unitTag.Contains("Walker") || attackee.tag.Contains(playerManager.GetCurrentPlayerColor()) || attackee.tag.Contains("Turtle")){
						
						// we're not the hunter or if we are and they aren't on the same team
						// for now this goes for any move and ajust after we can see how it flows

					} else {
						move.cursor = "attack";
						move.moveX = here.tileX;
						move.moveY = here.tileY;
						moves.Add(move);
					}
										
				} else {
					
					if(unitTag.Contains("Eagle")){
						move.cursor = "fly";
					} else {
						move.cursor = "move";
					}
					
					move.moveX = here.tileX;
					move.moveY = here.tileY;
					moves.Add(move);
				}
			} else if (here.hasRelic == true && here.tileTag.Contains(playerManager.GetCurrentPlayerColor()) == false){
				if(unitTag.Contains("Eagle")){
					
				} else {
					move.cursor = "relic";
					move.moveX = here.tileX;
					move.moveY = here.tileY;
					moves.Add(move);
				}
			}
		}
		}
		
		return moves;
	}
	
	// might need additional logic for guardians knowing whether to show empty space affordance
	private ArrayList DetermineWalkerCloseShots (int x, int y) {
		ArrayList moves = new ArrayList();
		
		Move move = new Move();
		ArrayList adjTileList = GetAdjacentLocations(x, y);
		
		foreach (LocationDetails adjTile in adjTileList) {
			if(boardState.alterLandSelect == true){	
				// do for empty spaces
				if(adjTile.tileType == Board.TileTypes.EMPTY){
					move.cursor = "cast";
					move.moveX = adjTile.tileX;
					move.moveY = adjTile.tileY;
					moves.Add(move);
				}
				
				if(adjTile.tileType != Board.TileTypes.HOME0 && adjTile.tileType != Board.TileTypes.HOME1 && adjTile.hasRelic == false){
					// do for desert tiles and forest tiles
					if(adjTile.tileType == Board.TileTypes.DESERT || adjTile.tileType == Board.TileTypes.FOREST){
						if(adjTile.isOccupied == false){
							move.cursor = "cast";
							move.moveX = adjTile.tileX;
							move.moveY = adjTile.tileY;
							moves.Add(move);
						}
					}
				}
			}
		}
		
		return moves;
	}
	// processes a move command sent from the player the move should have already been validated at the source
	// this function doesn't take into account the actual shot ranges of the walker and returns all tiles within
	// the hunter range giving illogical affordances during shots
	private ArrayList DetermineShots (int x, int y, string unitTag, int shotRange, bool returnOnlyAtRange) {
		ArrayList moves = new ArrayList();
				
		// damn you c#
		Move move = new Move();
		
		// damn you c#
		LocationDetails here;
		ArrayList possibleMoves = GetAllSpacesWithinRange(x, y, shotRange, returnOnlyAtRange);
		
		for (int i=0; i < possibleMoves.Count; i++) {
			here = (LocationDetails)possibleMoves[i];
			
			if(unitTag.Contains("Hunter")) {
				if(here.isOccupied == true) {
					
					GameObject attackee = GameObject.Find("Unit:" + here.tileX + "-" + here.tileY);
					
					// if the enemy is in the movement radius number of tiles add an attack move to the possible move list
					// this does not take into account the right and left 60 degree arcs, so it doesn't exactly conform
					// to the rulebook - for now
					if(attackee.tag.Contains(playerManager.GetCurrentPlayerColor())){
						// we're the hunter and they are on the same team
						// for now this goes for any move and ajust after we can see how it flows
					} else if(attackee.tag.Contains("Turtle")){
						// turtles cannot be attacked
					} else {
						move.cursor = "shoot";
						move.moveX = here.tileX;
						move.moveY = here.tileY;
						moves.Add(move);
					}
				}
			}
			
			// for WALKERS
			if(unitTag.Contains("Walker")){
					/* ************************************************** STATE FOR ALTERING LAND */
					if(boardState.alterLandSelect == true){
						// do for empty spaces
						if(here.tileTag.Contains("Empty")){
							move.cursor = "cast";
							move.moveX = here.tileX;
							move.moveY = here.tileY;
							moves.Add(move);
						}
						// do for other land tiles that are not home tiles and don't have relics
						if(here.tileType != Board.TileTypes.HOME0 && here.tileType != Board.TileTypes.HOME1 && here.hasRelic == false){
							// do for desert tiles and forest tiles
							if(here.tileType == Board.TileTypes.DESERT || here.tileType == Board.TileTypes.FOREST){
								move.cursor = "cast";
								move.moveX = here.tileX;
								move.moveY = here.tileY;
								moves.Add(move);
							}
							if(here.isOccupied == false){
								move.cursor = "cast";
								move.moveX = here.tileX;
								move.moveY = here.tileY;
								moves.Add(move);
							}
							
						}
					}
					/* ************************************************** STATE FOR ALTERING OBSTACLE */
					if(boardState.alterObstacleSelect == true){
						// do for anything not empty, not homes, no relics and no occupied spaces
						if(here.tileType > 0 && here.isOccupied == false && here.tileType != Board.TileTypes.HOME0 && here.tileType != Board.TileTypes.HOME1 && here.hasRelic == false){
							move.cursor = "cast";
							move.moveX = here.tileX;
							move.moveY = here.tileY;
							moves.Add(move);
						}
					}
					/* ************************************************** STATE FOR ALTERING LAND STEALING */
					if(boardState.landStealSelect == true){
						// do for anything not empty, not homes, no obsticle already and no relics and no occupied spaces
						if(here.tileType > 0 && here.isOccupied == false && here.tileType != Board.TileTypes.HOME0 && here.tileType != Board.TileTypes.HOME1 && here.hasRelic == false && here.hasObstacle == false && here.isTraversable == true){
							// not the same owner as the current player
							if(here.tileOwnerNumber != playerManager.GetCurrentPlayerNumber()){
								move.cursor = "cast";
								move.moveX = here.tileX;
								move.moveY = here.tileY;
								moves.Add(move);
							} else if ( here.tileTag == "NoOwner"){
								move.cursor = "cast";
								move.moveX = here.tileX;
								move.moveY = here.tileY;
								moves.Add(move);
							}
						}
					}
			}// end Walker case
			
		}
		
		return moves;										// return the array of lovely Move objects that can be acted upon
	}
	
	#endregion
	
	
	// after the player chooses an action this function handles the follow up choices the player can make
	public void HandleGUIButtonClick(string buttonAction){
		ResetCursors();
		
		if(buttonAction == "Bridge"){
			// spawn bridge
			SetAddBridgeState();
		} else if(buttonAction == "AlterLand"){
			// walker alters land
			SetAlterLandState();
		} else if(buttonAction == "AlterObstacle"){
			// walker alters obstacle
			SetAlterObstacleState();
		} else if(buttonAction == "LandSteal"){
			// walker steals land
			SetLandStealState();
		} else if(buttonAction == "Undo"){
			// undo last move
			UndoLastMove();
		} else if(buttonAction == "Settings"){
			// show settings menu
			ShowSettingsMenu();
		} else if(buttonAction == "ToggleMusic"){
			// toggle the music on or off
			ToggleMusic();
		} else if(buttonAction == "ExitGame"){
			// pause the game and ask whether to quit
			isPaused = true;
			TogglePause(isPaused);
			
		} else {
			// Any action name not handled above is treated as a unit type. It must match a
			// SpendMana case to be charged.
			SetAddUnitState(buttonAction);
		}
	}
	
	// generic function to trigger the pause event handler
	public static void TogglePause (bool pause) {
		if(onGamePause != null){
			onGamePause(pause);
		}
	}
	
	// generic function to update the default message in the bottom tooltip area
	public void UpdateTooltip(string message){
		tooltip.text = message;
	}
	
	private void ToggleMusic(){
		if(musicManager.audio.isPlaying){
			musicManager.audio.Stop();
		} else {
			musicManager.audio.Play();
		}
	}
	
	/// <summary>
	/// Sets the current player's spendable mana for the turn from owned tiles and relics. If that
	/// falls below minimumManaValue, the manaBank tops it up. Example with defaults: 1 tile and 0
	/// relics gives 2. With a bank of 1 that makes 3, still under 5, so mana is 3 and the bank
	/// grows to 4. Next turn, 2 + 4 = 6 is at least 5, so mana is capped at 5 and the bank resets
	/// to 0.
	/// </summary>
	private void CalculatePlayerMana () {
		Player thisPlayer = playerManager.GetCurrentPlayer();
		GameObject[] tilesPlayerOwns = GameObject.FindGameObjectsWithTag(thisPlayer.ownerTag);
		GameObject[] relicsPlayerOwns = GameObject.FindGameObjectsWithTag(thisPlayer.ownerTag + "WithRelic");
		int numTiles = tilesPlayerOwns.Length;
		int numRelics = relicsPlayerOwns.Length;
		
		boardState.currentPlayerMana = numTiles * tileManaValue + numRelics * relicValue;
		
		if(boardState.currentPlayerMana < minimumManaValue){
			int toppedUpMana = boardState.currentPlayerMana + thisPlayer.manaBank;
			
			if(toppedUpMana >= minimumManaValue){
				boardState.currentPlayerMana = minimumManaValue;
				thisPlayer.manaBank = 0;
			} else {
				boardState.currentPlayerMana = toppedUpMana;
				// Adds the topped-up total, not just the tile income, so the bank includes what it
				// held before plus this turn's mana.
				thisPlayer.manaBank += boardState.currentPlayerMana;
			}
		} else {
			// Income that reaches the minimum on its own clears the bank.
			thisPlayer.manaBank = 0;
		}
		thisPlayer.lastTurnMana = boardState.currentPlayerMana;
		
		// stat_mana_gen accumulates every turn's mana. The HUD derives its bonus figure from it.
		thisPlayer.stat_mana_gen += boardState.currentPlayerMana;
	}
	
	/// <summary>
	/// Returns the first move whose coordinates match. If none match, it returns a move whose
	/// cursor is "noMove", which callers test for instead of null.
	/// </summary>
	private Move IsInRange (int x, int y, ArrayList moves) {
		foreach (Move m in moves) {
			if(m.moveX == x && m.moveY == y){
				return m;
			}
		}
		return new Move {cursor = "noMove"};
	}
	
	private void ResetCursors () {
		int i = 0;
		int r = 0;
		for (r = 0; r < rows; r++) {
			if(r % 2 == 0){
				for (i=0; i < longCols; i++) {
					GameObject gloc = GameObject.Find("GL:" + i + "-" + r);
					if(gloc != null){
						GameSpace gs = gloc.GetComponent<GameSpace>();
						gs.SetCursor (-1);
					}
				}
			} else {
				for (i=0; i < shortCols; i++) {
					GameObject gloc = GameObject.Find("GL:" + i + "-" + r);
					if(gloc != null){
						GameSpace gs = gloc.GetComponent<GameSpace>();
						gs.SetCursor (-1);
					}
				}	
			}
		}
	}
	
	#region Low-level methods
	
	// returns all spaces within a certain range
	// this calculation will return elements in a serpentine ranking because of the way it is implemented
	// there isn't any real harm here and it only really affects the hunter shot range because of the circular calculation
	// we should be able to get around it by limiting the range check to only those at the specified range and then reset
	// the adjacent to center they were isnt really used for anything other than the walkers and we could implement a small logic 
	// check in there if we need to. it would basically do the same thing just iterate through the list and see if one of the moves is within
	// a certain range.
	private ArrayList GetAllSpacesWithinRange (int x, int y, int range, bool returnOnlyAtRange) {
		
		ArrayList allMoves = new ArrayList();
		ArrayList rangedMoves = new ArrayList();
		
		int i = 1;
		Vector2 currentCoordinates = new Vector2();
		
		currentCoordinates.x = x;
		currentCoordinates.y = y;
		
		for(;i <= range; i++){
			
			int loopCount = i * 2;							// this is how many steps to the next side or corner and back
			
			// Each ring begins one vertical step above where the previous ring ended. Removing
			// this makes every ring retrace the same tiles.
			currentCoordinates.y -= 2;						// reset the Y to the top corner - this should never be removed
			
			for (int e = 1; e <= loopCount; e++) {
				if(currentCoordinates.y % 2 == 0){
					currentCoordinates.y++;					// add the upper nudge
				} else {
					currentCoordinates.x++;
					currentCoordinates.y++;					// add the upper nudge
				}
				
				GameObject loc = GameObject.Find("GL:" + currentCoordinates.x + "-" + currentCoordinates.y);
				if(loc != null){
					GameSpace gloc = loc.GetComponent<GameSpace>();
					LocationDetails cloc = gloc.GetLocationInformation();
					// With returnOnlyAtRange, only the outermost ring is returned and the inner
					// rings are dropped. Example: range 3 yields only tiles exactly three steps
					// away.
					if(returnOnlyAtRange == true && i == range){
						rangedMoves.Add(cloc);
					} else {
						allMoves.Add(cloc);	// this is the list
					}
				}
			}
			
			for(int e = 1; e <= loopCount; e++){
				if(currentCoordinates.y % 2 == 0){
					currentCoordinates.x--;					// subtract a nudge
					currentCoordinates.y++;					// add the upper nudge
				} else {
					currentCoordinates.y++;					// add the upper nudge
				}
				
				GameObject loc = GameObject.Find("GL:" + currentCoordinates.x + "-" + currentCoordinates.y);
				if(loc != null){
					GameSpace gloc = loc.GetComponent<GameSpace>();
					LocationDetails cloc = gloc.GetLocationInformation();
					if(returnOnlyAtRange == true && i == range){
						rangedMoves.Add(cloc);
					} else {
						allMoves.Add(cloc);	// this is the list
					}
				}
			}
			
			for (int e=1; e <= loopCount; e++) {
				if(currentCoordinates.y % 2 == 0){
					currentCoordinates.x--;					// subtract a nudge
					currentCoordinates.y--;					// subtract a nudge
				} else {
					currentCoordinates.y--;					// subtract a nudge
				}
				
				GameObject loc = GameObject.Find("GL:" + currentCoordinates.x + "-" + currentCoordinates.y);
				if(loc != null){
					GameSpace gloc = loc.GetComponent<GameSpace>();
					LocationDetails cloc = gloc.GetLocationInformation();
					if(returnOnlyAtRange == true && i == range){
						rangedMoves.Add(cloc);
					} else {
						allMoves.Add(cloc);	// this is the list
					}
				}
			}
			
			for(int e = 1; e <= loopCount; e++){
				if(currentCoordinates.y % 2 == 0){
					currentCoordinates.y--;					// subtract a nudge
				} else {
					currentCoordinates.x++;
					currentCoordinates.y--;					// subtract a nudge
				}
				
				GameObject loc = GameObject.Find("GL:" + currentCoordinates.x + "-" + currentCoordinates.y);
				if(loc != null){
					GameSpace gloc = loc.GetComponent<GameSpace>();
					LocationDetails cloc = gloc.GetLocationInformation();
					if(returnOnlyAtRange == true && i == range){
						rangedMoves.Add(cloc);
					} else {
						allMoves.Add(cloc);	// this is the list
					}
				}
			}
		}
		
		if(returnOnlyAtRange == true){
			return rangedMoves;
		} else {
			return allMoves;
		}
	}
	
	/// <summary>
	/// Returns up to six neighbours, skipping any off the edge. The tile straight above or below is
	/// two rows away (y±2). The diagonals are one row away, and the x of a diagonal shifts by one
	/// depending on whether the row is long or short.
	/// </summary>
	private ArrayList GetAdjacentLocations (int x, int y) {
		ArrayList adjLocs = new ArrayList();
		if(y%2 == 0){
			
			if(y-2 >= 0){
				GameObject loc = GameObject.Find("GL:" + x + "-" + (y-2));
				if(loc != null){
					GameSpace gloc = loc.GetComponent<GameSpace>();
					LocationDetails cloc = gloc.GetLocationInformation();
					adjLocs.Add(cloc);
				}
			}
			
			if( y-1 >= 0 && x+1 < longCols){
				GameObject loc = GameObject.Find("GL:" + x + "-" + (y-1));
				if(loc != null){
					GameSpace gloc = loc.GetComponent<GameSpace>();
					LocationDetails cloc = gloc.GetLocationInformation();
					adjLocs.Add(cloc);
				}
			}
			
			if( x+1 < longCols){
				GameObject loc = GameObject.Find("GL:" + (x+1) + "-" + y);
				if(loc != null){
					GameSpace gloc = loc.GetComponent<GameSpace>();
					LocationDetails cloc = gloc.GetLocationInformation();
					adjLocs.Add(cloc);
				}
			}
			
			// Tile lookups everywhere rely on the "GL:x-y" names set here. Renaming them breaks
			// GameObject.Find in selection, range, adjacency, cursor reset and teardown.
			if(y+1 < rows && x+1 < longCols){
				GameObject loc = GameObject.Find("GL:" + x + "-" + (y+1));
				if(loc != null){
					GameSpace gloc = loc.GetComponent<GameSpace>();
					LocationDetails cloc = gloc.GetLocationInformation();
					adjLocs.Add(cloc);
				}
			}
			
			if(y+2 < rows){
				GameObject loc = GameObject.Find("GL:" + x + "-" + (y+2));
				if(loc != null){
					GameSpace gloc = loc.GetComponent<GameSpace>();
					LocationDetails cloc = gloc.GetLocationInformation();
					adjLocs.Add(cloc);
				}
			}
			
			if(x-1 >= 0 && y+1 < rows){
				GameObject loc = GameObject.Find("GL:" + (x-1) + "-" + (y+1));
				if(loc != null){
					GameSpace gloc = loc.GetComponent<GameSpace>();
					LocationDetails cloc = gloc.GetLocationInformation();
					adjLocs.Add(cloc);
				}
			}
			
			if(x-1 >= 0){
				GameObject loc = GameObject.Find("GL:" + (x-1) + "-" + y);
				if(loc != null){
					GameSpace gloc = loc.GetComponent<GameSpace>();
					LocationDetails cloc = gloc.GetLocationInformation();
					adjLocs.Add(cloc);
				}
			}
			
			if(x-1 >= 0 && y-1 >= 0){
				GameObject loc = GameObject.Find("GL:" + (x-1) + "-" + (y-1));
				if(loc != null){
					GameSpace gloc = loc.GetComponent<GameSpace>();
					LocationDetails cloc = gloc.GetLocationInformation();
					adjLocs.Add(cloc);
				}
			}
			
		} else {
			if(y-2 >= 0){
				GameObject loc = GameObject.Find("GL:" + x + "-" + (y-2));
				if(loc != null){
					GameSpace gloc = loc.GetComponent<GameSpace>();
					LocationDetails cloc = gloc.GetLocationInformation();
					adjLocs.Add(cloc);
				}
			}
			
			if(x+1 < longCols && y-1 >= 0){
				GameObject loc = GameObject.Find("GL:" + (x+1) + "-" + (y-1));
				if(loc != null){
					GameSpace gloc = loc.GetComponent<GameSpace>();
					LocationDetails cloc = gloc.GetLocationInformation();
					adjLocs.Add(cloc);
				}
			}
			
			if(x+1 < shortCols){
				GameObject loc = GameObject.Find("GL:" + (x+1) + "-" + y);
				if(loc != null){
					GameSpace gloc = loc.GetComponent<GameSpace>();
					LocationDetails cloc = gloc.GetLocationInformation();
					adjLocs.Add(cloc);
				}
			}
			
			if(x+1 < longCols && y+1 < rows){
				GameObject loc = GameObject.Find("GL:" + (x+1) + "-" + (y+1));
				if(loc != null){
					GameSpace gloc = loc.GetComponent<GameSpace>();
					LocationDetails cloc = gloc.GetLocationInformation();
					adjLocs.Add(cloc);
				}
			}
			
			if(y+2 < rows){
				GameObject loc = GameObject.Find("GL:" + x + "-" + (y+2));
				if(loc != null){
					GameSpace gloc = loc.GetComponent<GameSpace>();
					LocationDetails cloc = gloc.GetLocationInformation();
					adjLocs.Add(cloc);
				}
			}
			
			if(y+1 < rows){
				GameObject loc = GameObject.Find("GL:" + x + "-" + (y+1));
				if(loc != null){
					GameSpace gloc = loc.GetComponent<GameSpace>();
					LocationDetails cloc = gloc.GetLocationInformation();
					adjLocs.Add(cloc);
				}
			}
			
			if(x-1 >= 0){
				GameObject loc = GameObject.Find("GL:" + (x-1) + "-" + y);
				if(loc != null){
					GameSpace gloc = loc.GetComponent<GameSpace>();
					LocationDetails cloc = gloc.GetLocationInformation();
					adjLocs.Add(cloc);
				}
			}
			
			if(y-1 >= 0){
				GameObject loc = GameObject.Find("GL:" + x + "-" + (y-1));
				if(loc != null){
					GameSpace gloc = loc.GetComponent<GameSpace>();
					LocationDetails cloc = gloc.GetLocationInformation();
					adjLocs.Add(cloc);
				}
			}
		}
		
		return adjLocs;
	}
	
	#endregion
	
	#region Action methods
	/* Action methods are set up to intialize the necessary actions for the player to take via the GUI the 
		GUI and GUIMoveSet methods do the opposite and take the action and convert it to actual events
	 	that can happen in the game world */
	
	// spawns a unit on the board
	private void SetAddUnitState (string unitType) {
		Move target = new Move();
		
		boardState.Reset();
		boardState.addUnitSelect = true;
		boardState.addUnitType = unitType;
		
		GameObject[] tilesPlayerOwns = GameObject.FindGameObjectsWithTag(playerManager.GetCurrentPlayerColor() + "Owner");
		foreach (GameObject tilePlayerOwns in tilesPlayerOwns) {
			GameSpace gs = tilePlayerOwns.GetComponent<GameSpace>();
			LocationDetails tplayertile = gs.GetLocationInformation();
			if(tplayertile.isOccupied == false){
				gs.SetCursor("select");
				target.moveX = tplayertile.tileX;
				target.moveY = tplayertile.tileY;
				target.cursor = "select";
				boardState.selectionTargetMoves.Add(target);
			}
		}		
	}
	
	// uses part of the shot action in the GUI, this method checks for valid locations where
	// a bridge can be added, and sets the cursors to show this fact
	private void SetAddBridgeState () {
		Move target = new Move();
		
		boardState.Reset();
		boardState.addBridgeSelect = true;
		
		GameObject[] tilesPlayerOwns = GameObject.FindGameObjectsWithTag("EmptySpace");
		foreach (GameObject tilePlayerOwns in tilesPlayerOwns) {
			GameSpace gs = tilePlayerOwns.GetComponent<GameSpace>();
			gs.SetCursor("select");
			LocationDetails tplayertile = gs.GetLocationInformation();
			target.moveX = tplayertile.tileX;
			target.moveY = tplayertile.tileY;
			target.cursor = "select";
			boardState.selectionTargetMoves.Add(target);
		}
		
	}
	
	// this method is called when the Walker chooses the shoot action in the GUI, it sets the cursors
	// to show the valid locations where land can be built.
	private void SetAlterLandState () {
		boardState.alterObstacleSelect = false;
		boardState.landStealSelect = false;
		boardState.alterLandSelect = true;
		ArrayList shotsWalker = new ArrayList();
		ArrayList shotsLongWalker = DetermineShots(boardState.selectedX, boardState.selectedY, "Walker", 3, true);
		ArrayList shotsShortWalker = DetermineShots(boardState.selectedX, boardState.selectedY, "Walker", 2, true);
		ArrayList shotsCloseWalker = DetermineWalkerCloseShots(boardState.selectedX, boardState.selectedY);
		shotsWalker.AddRange(shotsLongWalker);
		shotsWalker.AddRange(shotsShortWalker);
		shotsWalker.AddRange(shotsCloseWalker);
		
		boardState.selectionTargetMoves = shotsWalker;
		
		foreach (Move m in shotsWalker) {
			GameObject loc = GameObject.Find("GL:" + m.moveX + "-" + m.moveY);
			GameSpace gs = loc.GetComponent<GameSpace>();
			gs.SetCursor("select");
		}
	}
	
	// called when we are ready to create the space in question where a walker wants to create tile
	// from empty to plain, from plain to forest or desert, it also toggles back or forward by one
	// the original tile type
	private void AlterLand (int toX, int toY) {
		
		GameObject toLoc = GameObject.Find("GL:" + toX + "-" + toY);			// retrieve the targeted tile
		GameSpace gs = toLoc.GetComponent<GameSpace>();
		// Empty space becomes land type 1 with no owner (-1). Any other tile has its land
		// destroyed. A unit at the target is removed either way.
		if(toLoc.tag.Contains("EmptySpace")){
			gs.CreateTile(tilesetName, 1);		// create an create land on the landboard
			gs.SetOwner(-1);
		} else {
			gs.DestroyLand();
		}
			
		unitManager.DestroyUnit(toX, toY);
	}
	
	// this method is called when the Walker chooses an action from the GUI that means they want to
	// alter an obsticle at a far distance
	private void SetAlterObstacleState () {
		boardState.alterObstacleSelect = true;
		boardState.landStealSelect = false;
		boardState.alterLandSelect = false;
		int range = boardState.selectedShotRange;
		ArrayList shots = DetermineShots(boardState.selectedX, boardState.selectedY, "Walker", range, false);
		boardState.selectionTargetMoves = shots;
		
		foreach (Move m in shots) {
			GameObject loc = GameObject.Find("GL:" + m.moveX + "-" + m.moveY);
			GameSpace gs = loc.GetComponent<GameSpace>();
			gs.SetCursor("select");
		}
	}
	
	// called when we are ready to create the obsticles
	private int AlterObstacle (int fromX, int fromY, int toX, int toY) {
		GameObject fromLoc = GameObject.Find("Unit:" + fromX + "-" + fromY);
		GameObject toLoc = GameObject.Find("GL:" + toX + "-" + toY);			// retrieve the targeted tile
		GameSpace gs = toLoc.GetComponent<GameSpace>();
		LocationDetails details = gs.GetLocationInformation();
		
		if(details.hasObstacle == true){
			gs.DestroyObstacle();
		} else {
			// The integer overload of Random.Range excludes its max, so obstacle types are 6 to
			// 10. Floor leaves that integer unchanged.
			int obstacleType = (int)Mathf.Floor(Random.Range(6,11));
			print(obstacleType);
			gs.CreateObstacle(tilesetName, obstacleType);		// create an create land on the landboard
			gs.SetOwner(-1);
		}
		
		// subtract one alteration and enable movements or disable movements
		UnitStatus us = fromLoc.GetComponent<UnitStatus>();
		// The unit stays enabled only while it has actions left after this one. When the last
		// action is used, enabled is cleared before the count reaches 0.
		if(us.actions - 1 > 0){
			us.enabled = true;
		} else {
			us.enabled = false;
		}
		
		us.actions--;
		
		return us.actions;
	}
	
	// this method is called when the Walker chooses an action from the GUI that means they want to
	// steal land from the enemy at a far distance
	private void SetLandStealState () {
		boardState.alterObstacleSelect = false;
		boardState.landStealSelect = true;
		boardState.alterLandSelect = false;
		int range = boardState.selectedShotRange;
		ArrayList shots = DetermineShots(boardState.selectedX, boardState.selectedY, "Walker", range, false);
		boardState.selectionTargetMoves = shots;
		
		foreach (Move m in shots) {
			GameObject loc = GameObject.Find("GL:" + m.moveX + "-" + m.moveY);
			GameSpace gs = loc.GetComponent<GameSpace>();
			gs.SetCursor("select");
		}
	}
	
	// called when we are ready to create the land
	private int StealLand (int fromX, int fromY, int toX, int toY) {
		GameObject fromLoc = GameObject.Find("Unit:" + fromX + "-" + fromY);
		GameObject toLoc = GameObject.Find("GL:" + toX + "-" + toY);			// retrieve the targeted tile
		GameSpace gs = toLoc.GetComponent<GameSpace>();
		gs.SetOwnerFromPlayerNumber(playerManager.GetCurrentPlayerNumber());
		
		// subtract one alteration and enable movements or disable movements
		UnitStatus us = fromLoc.GetComponent<UnitStatus>();
		if(us.actions - 1 > 0){
			us.enabled = true;
		} else {
			us.enabled = false;
		}
		
		us.actions--;
		
		return us.actions;
	}
	
	// undo button handler, currently it only logs the request
	private void UndoLastMove () {
		print("undoing last move made");
	}
	
	// settings button handler, currently it only logs the request
	private void ShowSettingsMenu () {
		print("showing settings menu");
	}
	
	// ends the game, stores the total game time and pauses the board
	private void GameOver() {
		print ("Game Over!");
		gameOver = true;
		boardState.Reset();
		totalGameTime = gameTimer;
		isPaused = true;
		TogglePause(isPaused);
	}
	
	// returns the game background frame for the given tileset
	private int GetGameBackgroundForTileset (string season) {
		switch(season){
			case "Highsommar":
			    return 0;
			case "Aldenfalle":
			    return 1;
			default:
			    return 0;
		}
		
	}
	
	#endregion
	
	// this handles the calculations for spending mana
	private void SpendMana (string type) {
		Player player = playerManager.GetCurrentPlayer();
		switch(type){
			// for alterations
			case "Bridge":
			    boardState.currentPlayerMana = boardState.currentPlayerMana - bridgeCost;
				player.stat_mana_spent += bridgeCost;
			    break;
			case "land":
			    boardState.currentPlayerMana = boardState.currentPlayerMana - landCost;
				player.stat_mana_spent += landCost;
			    break;
			case "obstacle":
			    boardState.currentPlayerMana = boardState.currentPlayerMana - obstacleCost;
				player.stat_mana_spent += obstacleCost;
			    break;
			case "landsteal":
			    boardState.currentPlayerMana = boardState.currentPlayerMana - landStealCost;
				player.stat_mana_spent += landStealCost;
			    break;
			
			// for unit creation
			case "Guardian":
			    boardState.currentPlayerMana = boardState.currentPlayerMana - guardianCost;
				player.stat_mana_spent += guardianCost;
				player.stat_units_placed += 1;
			    break;
			case "Hunter":
			    boardState.currentPlayerMana = boardState.currentPlayerMana - hunterCost;
				player.stat_mana_spent += hunterCost;
				player.stat_units_placed += 1;
			    break;
			case "Striker":
			    boardState.currentPlayerMana = boardState.currentPlayerMana - strikerCost;
				player.stat_mana_spent += strikerCost;
				player.stat_units_placed += 1;
			    break;
			case "Walker":
			    boardState.currentPlayerMana = boardState.currentPlayerMana - walkerCost;
				player.stat_mana_spent += walkerCost;
				player.stat_units_placed += 1;
			    break;
			
			//for unit upgrade
			case "Wolf":
			    boardState.currentPlayerMana = boardState.currentPlayerMana - wolfCost;
				player.stat_mana_spent += wolfCost;
				player.stat_units_upgraded += 1;
			    break;
			case "Eagle":
			    boardState.currentPlayerMana = boardState.currentPlayerMana - eagleCost;
				player.stat_mana_spent += eagleCost;
				player.stat_units_upgraded += 1;
			    break;
			case "Bear":
			    boardState.currentPlayerMana = boardState.currentPlayerMana - bearCost;
				player.stat_mana_spent += bearCost;
				player.stat_units_upgraded += 1;
			    break;
			case "Turtle":
			    boardState.currentPlayerMana = boardState.currentPlayerMana - turtleCost;
				player.stat_mana_spent += turtleCost;
				player.stat_units_upgraded += 1;
			    break;
			default:
			    break;
		}
	}

}
