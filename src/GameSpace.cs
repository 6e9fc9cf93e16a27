using UnityEngine;
using System.Collections;
using System.Collections.Generic;


/// <summary>

/// 
/// Each GameObject represents one space on the board. Keep track of animations, and sprites, and provide information about itself to the GameController
/// </summary>
public class GameSpace : MonoBehaviour {
	//These variables are the GameBoard X and Y coordinates.
	private int gameX;
	private int gameY;

	//The parent controller lets us fetch important info about other game objects, and helps us keep track of that here.
	public GameController gc;

	public BoardForgeController bc;

	/// <summary>
	/// Land sprites sit at this depth and the cursor one step above; owner shading is drawn one
	/// step below.
	/// </summary>
	private int baseDepth = -20;
	private int baseCursorDepth = -19;

	//Stuff we need to track to use this to provide basic gameplay info to GameController
	private int tileType;
	private int obstacleType;
	private bool hasRelic;
	private bool hasObstacle;
	private bool cursorAnimating;
	private bool tileIsFalling;
	private bool isValid;

	private OTSprite ownerSprite;
	private OTSprite cursorSprite;
	private OTSprite tileSprite;
	private OTSprite obstacleSprite;
	private OTSprite relicSprite;
	private OTSprite decorationSprite;
	
	public ParticleSystem relicMotesNoOwner;
	public ParticleSystem relicMotesBlue;
	public ParticleSystem relicMotesYellow;
	public ParticleSystem relicMotesRed;
	public ParticleSystem relicMotesBlack;

	private ParticleSystem currentMotes;

	//These colors are used to draw the tile edges, and in the very rare case of an unknown owner, for extra feedback.
	public Color blueColor;//Space owned by player 1
	public Color yellowColor;//Space owned by player 2
	public Color redColor;//Space owned by player3
	public Color blackColor;//Space owned by player 4

	void Awake(){
		hasRelic = false;
		hasObstacle = false;
		cursorAnimating = false;
		tileIsFalling = false;
		isValid = false;

		//Create the sprite for the selection cursor
		cursorSprite = OT.CreateSpriteAt("Cursor", new Vector2(transform.position.x,transform.position.y));
		cursorSprite.depth = baseCursorDepth;
		// Starts hidden; a negative type clears the cursor.
		SetCursor (-1);

		//Create the sprite for the territorial owner shading
		ownerSprite = OT.CreateSpriteAt("Owner", new Vector2(transform.position.x,transform.position.y));
		ownerSprite.depth = baseDepth - 1;
		// Starts unowned; -1 maps to no owner frame and hides the shading.
		SetOwner (-1);
	}

	// Update is called once per frame
	void Update () {
		//keep the relic sprite lined up with the owner frame
		if(hasRelic){
			// Relic frames follow owner frames shifted by one, with frame 0 kept for an unowned
			// relic.
			if(tag != "NoOwner"){
				relicSprite.frameIndex = ownerSprite.frameIndex  +1;
			}else{
				relicSprite.frameIndex = 0;
			}
		}

		//If the cursor is animating, then we need to bounce it around to make it feel alive between state changes.
		if(cursorAnimating){
			// Each frame fades the cursor by 0.02 and lifts it 0.25, so one bounce lasts 50 frames
			// before it snaps back fully opaque.
			if(cursorSprite.alpha > 0){
				cursorSprite.alpha -= 0.02f;
				cursorSprite.position = new Vector2(cursorSprite.position.x,cursorSprite.position.y + 0.25f);
			}else{
				cursorSprite.alpha = 1;
				cursorSprite.position = new Vector2(transform.position.x,transform.position.y); //reset the cursor height
			}
		}

		if(tileIsFalling){
			if(tileSprite.alpha >0){
				// Fades 0.15 per frame, so the tile is gone within 7 frames of starting to fall.
				tileSprite.alpha -= 0.15f;
			}else{
				tileIsFalling = false;
				// Land is removed before the controller checks bridges and players so those checks
				// see this space as empty.
				DestroyLand();
				//Sorry this line is coupled WAAAAAY TOO HEAVILY>
				gc.CheckForHangingBridges();
				gc.CheckPlayers();
			}
		}
	}

	/// <summary>
	/// Marks the space invalid at once so it cannot be clicked while shaking; Tilefall runs when
	/// the 1.5 second shake ends.
	/// </summary>
	public void ShakeTile(){
		GameObject g = GameObject.Find(tileSprite.name);
		isValid = false;
		iTween.ShakeRotation(g, iTween.Hash("z", 4f,"time",1.5f,"onComplete","Tilefall", "onCompleteTarget", gameObject));
	}

	/// <summary>
	/// Called by iTween by name through onComplete; renaming it breaks the fall.
	/// </summary>
	void Tilefall(){
		GameObject g = GameObject.Find(tileSprite.name);
		Vector3 tilepos = tileSprite.transform.position;
		// Drops the tile 40 units over one second while Update fades it out.
		tilepos.y -= 40f;
		tileIsFalling = true;
		iTween.MoveTo(g, tilepos, 1f);
	}
	/// <summary>
	/// Cleans up all sprites belonging to this space.
	/// </summary>
	void OnDestroy(){
		// Sprites are separate objects and would outlive this space unless destroyed here.
		Destroy (relicSprite);
		DestroyLand();
		RemoveOwnerSprite ();
		RemoveCursorSprite ();
	}

	/// <summary>
	/// Sets the x y coordinates of this GameSpace
	/// </summary>
	/// <param name="x">The X coordinate on the board.</param>
	/// <param name="y">The Y coordinate on the board.</param> 
	public void SetCoordinates(int x, int y){
		gameX = x;
		gameY = y;
	}

	/// <summary>
	/// Gets the coordinates.
	/// </summary>
	/// <returns>The coordinates.</returns>
	public Vector2 GetCoordinates(){
		return new Vector2(gameX, gameY);
	}

	private void OnMouseDown(){
		// Invalid spaces ignore clicks, which includes tiles that are shaking.
		if(isValid){

			// Without a game controller the space is on the board editor and reports to it
			// instead.
			if(gc != null){
				//This is a little ugly, but we cannot select or do things unless we are the active player and not in animations.
				if(!gc.gameOver && !gc.isAITurn){
					gc.SelectTile(GetCoordinates());
				}
			}else{
				bc.SelectTile(GetCoordinates());
			}

		}
	}
	/// <summary>
	/// Create a particular tile and tile set for this location.
	/// </summary>
	/// <param name="type">Type.</param>
	public void CreateTile(string season, int type){
		//There are 4 dynamically placed tiles, the Empty tile, with alpha 0, is one.
		string frame = GetTileType(type);
		//we need to alter the start position so we can animate it dropping into place
		float newY = transform.position.y + 32;
		tileType = type;
		string s = season + frame;
		// Types 0 to 2 are land or empty; 3 and above are bridges.
		if(type < 3){
				//if this is a tile that affects territory count
			//if this is an even line, it is a Type 1 tile
			if(gameY % 2 == 0){
				tileSprite = OT.CreateSpriteAt(s, new Vector2(transform.position.x, newY));
				tileType = 1;//Light territory
			}else{
				tileSprite = OT.CreateSpriteAt(s, new Vector2(transform.position.x, newY));
				tileType = 2;//Dark territory
			}
			//This is a real land tile, not empty space, so set that up too.
			if(type == 0){
				// Type 0 keeps an invisible sprite and its type stays 0, which makes the space
				// untraversable.
				tileSprite.alpha = 0;
				tag = "EmptySpace";
				tileType = type;
			}else{
				CreateTileDecoration();
				tag = "NoOwner";
			}
		}else{
			tileSprite = OT.CreateSpriteAt(s, new Vector2(transform.position.x, newY));
			tag = "Bridge"; 
		}
		isValid = true;
		tileIsFalling = false;
		// Lower rows get more negative depth, so they draw in front of the rows above; row 3 gives
		// depth -4.
		tileSprite.depth = gameY * -1 - 1;
	}

	/// <summary>
	/// Draws a little bit of random decoration on land tiles. If breaking a relic needed to not disturb the decoration,
	/// we'd create a separate tile for the relic rublle instead of a dirty looking rock on top of this.
	/// </summary>
	private void CreateTileDecoration(){
		// Values 0 to 6 come out; only 0 to 4 add a flower, so about 5 of 7 land tiles are
		// decorated, using the value as the frame.
		int i = (int)Mathf.Floor(Random.Range(0,7));
		if(i < 5){
			decorationSprite =OT.CreateSpriteAt("Flowers", new Vector2(transform.position.x,transform.position.y));
			decorationSprite.frameIndex = i;
			decorationSprite.alpha = 1;
		}

	}

	public void CreateBridge(string season, ArrayList adjacentSpaces){
		int i = DetermineBridgeType(adjacentSpaces);
		CreateTile(season, i);
	}

	/// <summary>
	/// Give this space an obstacle or a relic.
	/// </summary>
	public void CreateObstacle(string season, int type){
		//Determine the frame to use from the type
		int i = GetObstacleFrame(type);
		//Proper whide OCP we would have separate sprites for the rock and the relic, but we'll use the same and adjust the layout
		//to ensure the rock is still appropriately visible anyway.
		//we need to alter the start position so we can animate it dropping into place
		float newY = transform.position.y - 20.0f;
		// A frame of 0 or less means no obstacle, and nothing changes.
		if(i > 0){
			obstacleType = type;
			//if the frame is under 6 it is a rock, otherwise it is a relic. Change the sprite as needed
			if(i < 6){//Create an overlay sprite with the proper frame.
				obstacleSprite = OT.CreateSpriteAt(season +"Obstacle", new Vector2(transform.position.x, newY));
				obstacleSprite.frameIndex = i;
				// Obstacles sit 20 depth steps in front of the tile for the same row.
				obstacleSprite.depth = baseDepth + (gameY * -1 - 1);
				//this space has an Obstacle
				hasObstacle = true;
				hasRelic = false;
				tag = "LandTileWithObstacle";
			}else{//Create an overlay sprite with the proper frame.
				relicSprite = OT.CreateSpriteAt("Relic", new Vector2(transform.position.x, newY));
				relicSprite.depth = baseDepth + (gameY * -1 - 1);
				//this space has a Relic
				hasRelic = true;
				hasObstacle = false;
				tag = "LandTileWithRelic";			
				// A new relic always starts with unowned motes until SetOwner recolours them.
				currentMotes = Instantiate (relicMotesNoOwner, new Vector3(transform.position.x, transform.position.y +40.0f, transform.position.z), Quaternion.identity) as ParticleSystem;
				
			}
		}
	}

	/// <summary>
	/// Sets the owner.
	/// </summary>
	/// <param name="ownerNum">Owner number.</param>
	public void SetOwner(int ownerNum){
		// Takes owner numbers 17 to 20; anything else clears ownership.
		int i = GetOwnerFrame(ownerNum);
		if(i > -1){
			ownerSprite.frameIndex = i;
			ownerSprite.alpha = 1;
			if(hasRelic){
				tag = GetOwnerTag (ownerNum) + "WithRelic";
				// Only relic spaces change mote colour; the tag is set first because the colour is
				// read from it.
				SetRelicMoteColor(tag);
			}else{
				tag = GetOwnerTag (ownerNum);
			}
		}else{
			ownerSprite.frameIndex = 0;
			ownerSprite.alpha = 0;
			// Empty spaces and bridges keep their tag when ownership is cleared.
			if(tag != "EmptySpace" && tag != "Bridge"){
				tag = "NoOwner";
			}
		}
	}

	/// <summary>
	/// Sets the owner from player number.
	/// </summary>
	/// <param name="playerNumber">Player number.</param>
	public void SetOwnerFromPlayerNumber(int playerNumber){
		if(playerNumber > -1){
			ownerSprite.frameIndex = playerNumber;
			ownerSprite.alpha = 1;
			if(hasRelic){
				tag = GetOwnerTagFromPlayerNumber (playerNumber) + "WithRelic";
				SetRelicMoteColor(tag);
			}else{
				tag = GetOwnerTagFromPlayerNumber (playerNumber);
			}
		}else{
			ownerSprite.frameIndex = 0;
			ownerSprite.alpha = 0;
			if(tag != "EmptySpace" && tag != "Bridge"){
				tag = "NoOwner";
			}
		}
	}
	/// <summary>
	/// Sets the color of motes around a relic
	/// </summary>
	/// <param name="owner">The owner tag.</param>
	private void SetRelicMoteColor(string owner){
		// The old motes are destroyed before the new ones are made, so each relic has only one
		// mote system.
		Destroy (currentMotes.gameObject);
		// Matches by colour name in the tag, so it works for both owner and WithRelic tags; an
		// unmatched tag leaves no motes.
		if(owner.Contains ("Blue")){
			currentMotes = Instantiate (relicMotesBlue, new Vector3(transform.position.x, transform.position.y +40.0f, transform.position.z), Quaternion.identity) as ParticleSystem;
		}
		if(owner.Contains ("Yellow")){
			currentMotes = Instantiate (relicMotesYellow, new Vector3(transform.position.x, transform.position.y +40.0f, transform.position.z), Quaternion.identity) as ParticleSystem;
		}
		if(owner.Contains ("Red")){
			currentMotes = Instantiate (relicMotesRed, new Vector3(transform.position.x, transform.position.y +40.0f, transform.position.z), Quaternion.identity) as ParticleSystem;
		}
		if(owner.Contains ("Black")){
			currentMotes = Instantiate (relicMotesBlack, new Vector3(transform.position.x, transform.position.y +40.0f, transform.position.z), Quaternion.identity) as ParticleSystem;
		}
	}
	/// <summary>
	/// Sets the cursor.
	/// </summary>
	/// <param name="type">Int indicating the cursor frame to use.</param>
	public void SetCursor(int type){
		// A negative type hides the cursor; other values are used as the frame with no upper
		// check.
		if(type > -1){
			cursorSprite.frameIndex = type;
			cursorSprite.alpha = 1;
		}else{
			//hide 
			cursorSprite.frameIndex = 0;
			cursorSprite.alpha = 0;
		}
	}
	
	/// <summary>
	/// Sets the cursor.
	/// </summary>
	/// <param name="type">String indicator of the type of cursor it is to convert it to the right int</param>
	public void SetCursor(string type){
		// Unknown strings fall back to the target frame 0, so this overload never hides the
		// cursor.
		int i = GetCursorFrame(type);
		if(i > -1){
			cursorSprite.frameIndex = i;
			cursorSprite.alpha = 1;
		}else{
			//hide 
			cursorSprite.frameIndex = 0;
			cursorSprite.alpha = 0;
		}
	}
	
	/// <summary>
	/// Provides all needful information about this tile.
	/// </summary>
	/// <returns>The position.</returns>
	public LocationDetails GetLocationInformation(){
		LocationDetails ld = new LocationDetails();
		//Check to see if there is a unitID in this space, and get it if there is
		GameObject u = GameObject.Find ("Unit:" + gameX + "-" + gameY);
		ld.tileX = gameX;
		ld.tileY = gameY;
		ld.tileType = tileType;
		// The owner frame stands in for the player number, so an unowned space reads as player 0
		// and the Blue tag.
		ld.tileOwnerNumber = ownerSprite.frameIndex;
		ld.ownerTag = this.GetOwnerTagFromPlayerNumber(ownerSprite.frameIndex);
		if(u != null){
			ld.isOccupied = true;
		}else{
			ld.isOccupied = false;
		}
		//If this is a valid game space, has territory, and does not have an obstacle, then we can move to it. 
		//If it has a Relic, then you cannot, but you can shoot it. Rocks let you neither move or shoot through them.
		if(tileType > 0 && !hasObstacle && !hasRelic){
			ld.isTraversable = true;
		}else{
			ld.isTraversable= false;
		}
		ld.isValid = isValid;
		ld.hasObstacle = hasObstacle;
		ld.hasRelic = hasRelic;
		ld.tileTag = tag;
		return ld;
	}

		/// <summary>
		/// Destroys the land.
		/// </summary>
	public void DestroyLand(){
		//If this is land, then you need to destroy any sprite on this tile.
		DestroyObstacle();
		RemoveTileSprite ();
		// The space stays valid as empty so it can still be selected.
		tag = "EmptySpace";
		isValid = true;
		tileIsFalling = false;
	}

	private void RemoveOwnerSprite(){
		Destroy(ownerSprite);
	}

	private void RemoveTileSprite(){
		Destroy(tileSprite);
		Destroy (decorationSprite);
		// Type 0 marks the space as empty, so it is no longer traversable.
		tileType = 0;
	}

	private void RemoveCursorSprite(){
		Destroy (cursorSprite);
	}

	/// <summary>
	/// Destroys the obstacle.
	/// </summary>
	public void DestroyObstacle(){
		RemoveObstacle();
		RemoveRelic ();
		obstacleType = 0;

		//Reset the relic state ownership.
		SetOwner(-1);
	}

	void RemoveObstacle(){
		Destroy (obstacleSprite);
		hasObstacle = false;
	}

	void RemoveRelic(){
		// Motes exist only for relics, so they are destroyed only when one is present.
		if(hasRelic){
			Destroy (currentMotes.gameObject);
			Destroy (relicSprite);
			hasRelic = false;
		}
	}
	public void PlayUnitDeathLeaves(){
		// Produces 8 to 29 leaves, since the integer range excludes 30.
		int maxLeaves = Mathf.FloorToInt(Random.Range(8,30));
		for(int i = 0; i < maxLeaves; i++){
			int d;
			// Alternate leaves drift right and left.
			if(i%2 == 0){
				d = 1;
			}else{
				d = -1;
			}
			//create as sprite at toplevel depth
			OTSprite leafSprite = OT.CreateSpriteAt("Leaves", tileSprite.position);
			leafSprite.rotation = Mathf.Floor(Random.Range(0,60));
			//then float it up and animate tweening it out.
			leafSprite.depth = -100;
			leafSprite.frameIndex = Mathf.FloorToInt(Random.Range(0,5));
			
			//float it up
			Vector2 pos = leafSprite.position;
			pos.y = pos.y + Mathf.Floor(Random.Range(10, 90));
			float xoffset = d * Mathf.Floor(Random.Range(10, 90));
			pos.x = pos.x + xoffset;
			// Rises for 0.3 seconds, then falls for 1.8 seconds and destroys itself, so no leaves
			// are left behind.
			new OTTween(leafSprite, 0.3f, OTEasing.Linear).Tween("position", pos , OTEasing.SineOut).OnFinish(delegate(OTTween tween) {
				Vector2 pos2 = leafSprite.position;
				// Falls 60 to 90 units against a rise of 10 to 90, so leaves usually end below
				// where they started.
				pos2.y = pos2.y-Mathf.Floor(Random.Range(60,90)); //float down faster than it went up (gravity!)
				new OTTween(leafSprite, 1.8f, OTEasing.Linear).Tween("position", pos2 , OTEasing.Linear).OnFinish(delegate(OTTween mytween3) {
					Destroy(leafSprite);
				});
			});
			
		}
	}
	public int GetObstacleType(){
		return obstacleType;
	}

	public int GetTileType(){
		return tileType;
	}
	

	/// <summary>
	/// Given a cursor type, return the tag the unit on it should have when it is placed on this GameSpace
	/// </summary>
	/// <returns>The cursor tag type.</returns>
	/// <param name="type">Cursor's location on its texture.</param>
	private string GetCursorTagType(int type){
		string r;
		switch (type){
		case 0:
			r = "TargetCursor";
			break;
		case 1:
			r = "MoveCursor";
			break;
		case 2: 
			r = "AttackCursor";
			break;
		case 3:
			r = "RelicCursor";
			break;
		default:
			r = "TargetCursor";
			break;
		}
		return r;
	}

	/// <summary>
	/// Given a player number, return the right ownership frame.
	/// </summary>
	/// <returns>The owner frame.</returns>
	/// <param name="ownerNum">Owner number.</param>
	private int GetOwnerFrame(int ownerNum){
		int r;
		switch (ownerNum){
		case 17:
			r = 0;
			break;
		case 18:
			r = 1;
			break;
		case 19:
			r = 2;
			break;
		case 20:
			r = 3;
			break;
		default:
			r = -1;
			break;
		}
		return r;
	}

	/// <summary>
	/// Given a player number, return the right ownership number.
	/// </summary>
	/// <returns>The owner frame.</returns>
	/// <param name="playerNum">Owner number.</param>
	private int GetOwnerFromPlayerNumber(int playerNum){
		int r;
		switch (playerNum){
		case 0:
			r = 17;
			break;
		case 1:
			r = 18;
			break;
		case 2:
			r = 19;
			break;
		case 3:
			r = 20;
			break;
		default:
			r = 17;
			break;
		}
		return r;
	}
	/// <summary>
	/// Given a GameSpace's cursor state, return the proper cursor frame to display.
	/// </summary>
	/// <returns>The cursor frame.</returns>
	/// <param name="ownerNum">Owner number.</param>
	private int GetCursorFrame(string type){
		int r;
		switch (type){
		case "target":
			r = 0;
			break;
		case "move":
			r = 1;
			break;
		case "attack":
		case "shoot":
			r= 2;
			break;
		case "relic":
			r = 3;
			break;
		default:
			r = 0;
			break;
		}
		return r;
	}

	/// <summary>
	/// Given a player number, return the right tag
	/// </summary>
	/// <returns>The owner tag.</returns>
	/// <param name="ownerNum">Owner number.</param>
	private string GetOwnerTag(int ownerNum){
		string r;
		switch (ownerNum){
		case 17:
			r = "BlueOwner";
			break;
		case 18:
			r = "YellowOwner";
			break;
		case 19:
			r = "RedOwner";
			break;
		case 20:
			r = "BlackOwner";
			break;
		default:
			r = "NoOwner";
			break;
		}
		return r;
	}

	/// <summary>
	/// Converts the owner tag to proper Unit:Owner
	/// </summary>
	/// <returns>The owner number from owner tag.</returns>
	/// <param name="ownerTag">Owner tag.</param>
	public int GetOwnerNumberFromOwnerTag(string ownerTag){
		int i;
		switch (ownerTag){
		case "BlueOwner":
			i = 17;
			break;
		case "YellowOwner":
			i = 18;
			break;
		case "RedOwner":
			i = 19;
			break;
		case "BlackOwner":
			i = 20;
			break;
		case "NoOwner":
			i = 0;
			break;
		default:
			i = 0;
			break;
		}
		return i;
	}

	private string GetOwnerTagFromPlayerNumber(int playerNum){
		string r;
		switch (playerNum){
		case 0:
			r = "BlueOwner";
			break;
		case 1:
			r = "YellowOwner";
			break;
		case 2:
			r = "RedOwner";
			break;
		case 3:
			r = "BlackOwner";
			break;
		default:
			r = "NoOwner";
			break;
		}
		return r;
	}
	/// <summary>
	/// Given a Land Tile tileType, return the sprite frame it represents
	/// </summary>
	/// <returns>The tile type.</returns>
	/// <param name="tileType">Tile type.</param>
	private string GetTileType(int tileType){
		string s;
		switch(tileType){
		case 0:
			s = "LightTile";
			break;
		case 1:
			s = "LightTile";
			break;
		case 2:
			s = "DarkTile";
			break;
		case 3:
			s = "BridgeLeft";
			break;
		case 4:
			s = "BridgeRight";
			break;
		default:
			s = "Empty";
			break;
		}
		return s;
	}

	/// <summary>
	/// Given an ObstacleType (ref GameBoard) return the correct offset to use in the spritemap
	/// </summary>
	/// <returns>The obstacle frame to use in spritemap.</returns>
	/// <param name="obType">Ob type.</param>
	private int GetObstacleFrame(int obType){
		if (obType > 0){
			return obType - 5;
		} else{
			return 0;
		}
	}
	
	/// <summary>
	/// Given a location, analyze the 8 adjacent spaces and determine what kind of bridge it wants. Feel the burn!
	/// </summary>
	/// <returns>The bridge type.</returns>
	/// <param name="spaces">Spaces.</param>
	private int DetermineBridgeType(ArrayList spaces){
		Dictionary<string, int> perimeter = new Dictionary<string, int>();
		perimeter.Add("N",0);
		perimeter.Add("NE",0);
		perimeter.Add("E",0);
		perimeter.Add("SE",0);
		perimeter.Add("S",0);
		perimeter.Add("SW",0);
		perimeter.Add("W",0);
		perimeter.Add("NW",0);
		
		//create a dictionary with full key set
		Dictionary<string, int> availableSpaces = new Dictionary<string, int>();
		foreach(LocationDetails l in spaces){
			// Each neighbour direction must be unique, or Add throws.
			availableSpaces.Add(l.direction,l.tileType);
		}
		foreach(KeyValuePair<string, int> kvp in perimeter){
			// Missing directions count as type 0, so edge spaces act as if bordered by empty
			// space.
			if(!availableSpaces.ContainsKey (kvp.Key)){
				availableSpaces.Add(kvp.Key,kvp.Value);
			}
		}
		
		//Ok now availableSpaces has values for every key in every direction. Now we can if/then to get a result proper for orientation it is.
		//Using the following rules to choose right side orientation , choose direction side bridge is left side of.
		int i = 4;//Given our base tiles, bridges face in one direction. Only change from default if you need to
		//if the northwest is occupied, but the NE & SW are not, this is a right oriemted
		if(availableSpaces["NW"] > 0 && availableSpaces["NE"] == 0 && availableSpaces["SW"] == 0){
			i= 3;
		}
		
		//if all 3 are empty, but SE is not, its right oriented
		if(availableSpaces["NW"] == 0 && availableSpaces["NE"] == 0 && availableSpaces["SW"] == 0 && availableSpaces["SE"] > 0){
			i= 3;
		}
		
		//if NE is empty so is NW and SE occupied, and SW when left oriented_3, then it is a right oriented bridge (single, with SE as the top orientation_3)
		if(availableSpaces["NE"] == 0 && availableSpaces["SE"] > 0 && availableSpaces["SW"] == 3 && availableSpaces["NW"] ==0){
			i = 3;
		}
		
		//if 111 and neither is left_3, then this is a left orientation_4 bridge. (The reverse of above)
		
		//if both NE && SE are empty, but either SW is left or right, and NW is occupied, it's d left_4
		if(availableSpaces["NE"] == 0 && availableSpaces["SE"] == 0){
			if(availableSpaces["SW"] == 3 || availableSpaces["SW"] == 4){
				if(availableSpaces["NW"] > 0)
					i= 3;
			}
		}
		//Logic of this line, any bridge (E,NE or none,  SE or none, SW or none,) but occupied NW = right
		//Any UP edge occupied(E,NE or none, SW, NW or none) but empty SE = right orientation


		if((availableSpaces["NE"] > 0 || availableSpaces["NE"] == 0) && (availableSpaces["SE"] > 0 && (availableSpaces["SW"] > 0 || availableSpaces["SW"] == 0)) || availableSpaces["NW"] > 0){
			i = 3;
		}
		
		return i;
	}
}
