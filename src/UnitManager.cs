/*
 * Creates, moves, upgrades and removes unit sprites on a grid whose even rows have
 * GameController.longCols columns and odd rows shortCols. Units and tiles are found only by name,
 * "Unit:x-y" and "GL:x-y", so every relocation must rename the unit. The GameObject tag holds
 * color plus type (for example "RedWalker") and is tested with Contains. Each unit's UnitStatus
 * carries its remaining actions, enabled, selected and upgrade state. MoveUnit spends one action
 * and sets enabled from what remains; AttackUnit and FlyUnit build on it. ChangeUnit swaps a unit
 * into an animal tag and stores formerType, which ChangeUnitBack restores.
 */
using UnityEngine;
using System.Collections;

public class UnitManager : MonoBehaviour
{
	public PlayerManager playerManager;
	
	/// <summary>
	/// Depth is baseDepth + (-gameY - 1), so row 0 gives -21 and row 3 gives -24.
	/// </summary>
	private int baseDepth = -20;
	
	//unit moves
	public int guardianMove = 1;
	public int hunterMove = 1;
	public int strikerMove = 2;
	public int walkerMove = 3;
	public int wolfMove = 4;
	public int eagleMove = 6;
	public int bearMove = 3;
	/// <summary>
	/// Has no initializer, so unless set in the Inspector it is 0 and GetUnitMoves gives Turtles no
	/// actions.
	/// </summary>
	public int turtleMove;
	
	//unit ranges
	public int hunterShoot = 2;
	/// <summary>
	/// Read by GetUnitShotRange; every other type gets range 0.
	/// </summary>
	public int walkerShoot = 3;
	
	/// <summary>
	/// Builds a unit from a numeric type code on tile GL:gameX-gameY, 13 units below the tile's
	/// position. The tag comes from GetUnitTag and the frame from that tag. Actions and enabled are
	/// not set here, so they keep UnitStatus's defaults until something such as EnablePlayerUnits
	/// sets them. The "Unit" sprite must carry a UnitStatus.
	/// </summary>
	public void SpawnUnit(int unitType, int gameX, int gameY)
	{
		OTSprite unitSprite;
		
		// If no tile has this name, Find returns null and the next line throws.
		GameObject parentTile = GameObject.Find("GL:" + gameX + "-" + gameY);
		float newY = parentTile.transform.position.y - 13f;
		
		Vector2 spawnPos = new Vector2(parentTile.transform.position.x, newY);
		
		unitSprite = OT.CreateSpriteAt("Unit", spawnPos);
		unitSprite.depth = baseDepth + (-gameY - 1);
		unitSprite.tag = GetUnitTag(unitType);
		unitSprite.frameIndex = GetFrameForUnitTag(unitSprite.tag);
		// Units in columns 4 and above start flipped to face the other way.
		if(gameX > 3)
		{
			unitSprite.flipHorizontal = true;
		}
		// This name is the only key the other methods use to find the unit again.
		unitSprite.name = "Unit:" + gameX + "-" + gameY;
		
		UnitStatus us = unitSprite.GetComponent<UnitStatus>();
		us.Init(gameX,gameY);
	}
	
	/// <summary>
	/// Same placement as SpawnUnit, then sets the unit up as a Turtle upgrade that does not wear
	/// off at turn end, with turtleMove actions.
	/// </summary>
	public void SpawnTurtle(int unitType, int gameX, int gameY)
	{
		OTSprite unitSprite;
		
		GameObject parentTile = GameObject.Find("GL:" + gameX + "-" + gameY);
		float newY = parentTile.transform.position.y - 13f;
		
		Vector2 spawnPos = new Vector2(parentTile.transform.position.x, newY);
		
		unitSprite = OT.CreateSpriteAt("Unit", spawnPos);
		unitSprite.depth = baseDepth + (-gameY - 1);
		unitSprite.tag = GetUnitTag(unitType);
		unitSprite.frameIndex = GetFrameForUnitTag(unitSprite.tag);
		if(gameX > 3)
		{
			unitSprite.flipHorizontal = true;
		}
		unitSprite.name = "Unit:" + gameX + "-" + gameY;
		
		UnitStatus us = unitSprite.GetComponent<UnitStatus>();
		us.Init(gameX,gameY);
		// Turtle codes sit four above the Walker code of the same color, e.g. 28 - 4 = 24, which
		// gives "BlueWalker" as the type to revert to.
		us.formerType = GetUnitTag(unitType - 4);
		us.upgraded = true;
		us.upgradeIsPersistent = true;
		us.actions = turtleMove;
	}
	
	/// <summary>
	/// Joins color and type directly into the tag, e.g. "Red" + "Walker" = "RedWalker";
	/// GetFrameForUnitTag needs an exact match, otherwise it gives frame 0. The unit starts
	/// disabled.
	/// </summary>
	public void SpawnUnit(string unitType, string color, int gameX, int gameY)
	{
		OTSprite unitSprite;
		
		GameObject parentTile = GameObject.Find("GL:" + gameX + "-" + gameY);
		float newY = parentTile.transform.position.y - 13f;
		
		Vector2 spawnPos = new Vector2(parentTile.transform.position.x, newY);
		
		unitSprite = OT.CreateSpriteAt("Unit", spawnPos);
		unitSprite.depth = baseDepth + (-gameY - 1);
		unitSprite.tag = color + unitType;
		unitSprite.frameIndex = GetFrameForUnitTag(unitSprite.tag);
		if(gameX > 3)
		{
			unitSprite.flipHorizontal = true;
		}
		unitSprite.transform.name = "Unit:" + gameX + "-" + gameY;
		
		UnitStatus us = unitSprite.GetComponent<UnitStatus>();
		us.Init(gameX,gameY);
		us.enabled = false;
		
		
		// Counts this color's Walkers, including the one just tagged, plus its Turtles. Only when
		// the total is below 2 does the new Walker get walkerMove actions and become enabled. For
		// example, a first RedWalker with no RedTurtle counts 1 and is enabled; a second counts 2
		// and stays disabled with 0 actions.
		if(unitSprite.tag.Contains("Walker"))
		{
			GameObject[] taggedUnits = GameObject.FindGameObjectsWithTag(unitSprite.tag);
			int walkerAndTurtleCount = taggedUnits.Length;
			string turtleTag = color + "Turtle";
			taggedUnits = GameObject.FindGameObjectsWithTag(turtleTag);
			walkerAndTurtleCount += taggedUnits.Length;
			
			if(walkerAndTurtleCount < 2)
			{
				us.actions = GetUnitMoves("Walker");
				us.enabled = true;
			}
		}
	}
	
	
	
	/// <summary>
	/// True exactly for the four Turtle codes that GetUnitTag maps.
	/// </summary>
	public bool IsTurtle(int type)
	{
		if(type == 28 || type == 36 || type == 44 || type == 52)
		{
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Relocates the unit and spends one action whatever the distance. It returns the actions left,
	/// or -1 when no unit stands at the source. A missing destination tile throws.
	/// </summary>
	public int MoveUnit(int fromX, int fromY, int playerNumber, int toX, int toY)
	{
		GameObject theUnit = GameObject.Find("Unit:" + fromX + "-" + fromY);
		if(theUnit == null)
		{
			Debug.Log(playerNumber + "player unit null at " + fromX + "-" + fromY);
			return -1;
		}
		UnitStatus theStatus = theUnit.GetComponent<UnitStatus>();
		OTSprite theSprite = theUnit.GetComponent<OTSprite>();
		GameObject newDestination = GameObject.Find("GL:" + toX + "-" + toY);
		GameSpace theLandTile = newDestination.GetComponent<GameSpace>();
		
		// Runs while the tile still has its previous owner, before SetOwnerFromPlayerNumber below.
		playerManager.CountLandCapture(theLandTile, playerNumber);
		
		Vector3 destPos = newDestination.transform.position;
		
		destPos.z = baseDepth + (-toY - 1);
		destPos.y -= 13;
		
		theUnit.transform.position = destPos;
		
		// Moving right clears the flip and moving left sets it; a move within the same column
		// keeps the current facing.
		if(toX > fromX)
		{
			theSprite.flipHorizontal = false;
		}
		else if(toX < fromX)
		{
			theSprite.flipHorizontal = true;
		}
		
		// Without this rename, later Find calls with the new coordinates would not locate the
		// unit.
		theUnit.name = "Unit:" + toX + "-" + toY;
		
		// Bridge tiles never change owner.
		if(!theLandTile.tag.Contains("Bridge"))
		{
			theLandTile.SetOwnerFromPlayerNumber(playerNumber);
		}
		
		// Enabled follows the remaining count, e.g. a Striker with 2 actions has 1 left after its
		// first move and stays enabled.
		theStatus.actions -= 1;
		
		if(theStatus.actions > 0)
		{
			theStatus.enabled = true;
		}
		else
		{
			theStatus.enabled = false;
		}
		
		
		return theStatus.actions;
	}
	
	/// <summary>
	/// Removes the defending unit, plays the leaves effect, then moves the attacker into the square
	/// through MoveUnit. That spends an action, claims the tile and counts a capture.
	/// </summary>
	public int AttackUnit(int fromX, int fromY, int playerNumber, int toX, int toY)
	{
		// Looked up before MoveUnit renames it; the reference stays valid after the rename.
		GameObject theUnit = GameObject.Find("Unit:" + fromX + "-" + fromY);
		GameObject theDeadUnit = GameObject.Find("Unit:" + toX + "-" + toY);
		GameObject newDestination = GameObject.Find("GL:" + toX + "-" + toY);
		GameSpace theLandTile = newDestination.GetComponent<GameSpace>();
		
		Destroy(theDeadUnit);
		
		theLandTile.PlayUnitDeathLeaves();
		
		if(MoveUnit(fromX, fromY, playerNumber, toX, toY) > -1)
		{
			UnitStatus theStatus = theUnit.GetComponent<UnitStatus>();
			theStatus.captures += 1;
			
			// With attackEndsTurn set, every attacker except a Bear loses its remaining actions,
			// so Bears may attack again.
			if(GameController.attackEndsTurn && !theUnit.tag.Contains("Bear"))
			{
				theStatus.enabled = false;
				theStatus.actions = 0;
			}
			return theStatus.actions;
		}
		else
		{
			return -1;
		}
	}
	
	/// <summary>
	/// Like AttackUnit without removing anything: the unit moves, counts a capture, and only Eagles
	/// are exempt from attackEndsTurn.
	/// </summary>
	public int FlyUnit(int fromX, int fromY, int playerNumber, int toX, int toY)
	{
		GameObject theUnit = GameObject.Find("Unit:" + fromX + "-" + fromY);
		
		if(MoveUnit(fromX, fromY, playerNumber, toX, toY) > -1)
		{
			UnitStatus theStatus = theUnit.GetComponent<UnitStatus>();
			theStatus.captures += 1;
			
			if(GameController.attackEndsTurn && !theUnit.tag.Contains("Eagle"))
			{
				theStatus.enabled = false;
				theStatus.actions = 0;
			}
			return theStatus.actions;
		}
		else
		{
			return -1;
		}
	}
	
	/// <summary>
	/// Clears the selected flag on whatever unit is at (x, y) and sets it on newUnit; either may be
	/// absent. UpdateFrame reads this flag to choose the highlighted frame.
	/// </summary>
	public void SelectUnit(GameObject newUnit, int x, int y)
	{
		GameObject currentUnit = GameObject.Find("Unit:" + x + "-" + y);
		
		if(currentUnit != null)
		{
			UnitStatus currentStatus = currentUnit.GetComponent<UnitStatus>();
			currentStatus.selected = false;
		}
		
		if(newUnit != null)
		{
			UnitStatus newStatus = newUnit.GetComponent<UnitStatus>();
			newStatus.selected = true;
		}
	}
	
	public void DeselectUnit(int x, int y)
	{
		GameObject currentUnit = GameObject.Find("Unit:" + x + "-" + y);
		
		if(currentUnit != null)
		{
			UnitStatus theStatus = currentUnit.GetComponent<UnitStatus>();
			theStatus.selected = false;
		}
	}
	
	public void DeselectUnit(GameObject theUnit)
	{
		if(theUnit != null)
		{
			UnitStatus theStatus = theUnit.GetComponent<UnitStatus>();
			theStatus.selected = false;
		}
	}
	
	public void DestroyUnit(int x, int y)
	{
		GameObject theUnit = GameObject.Find("Unit:" + x + "-" + y);
		if(theUnit != null)
		{
			Destroy(theUnit);
		}
	}
	
	/// <summary>
	/// Leaves the action count untouched.
	/// </summary>
	public void DisableUnit(int x, int y)
	{
		GameObject theUnit = GameObject.Find ("Unit:" + x + "-" + y);
		if(theUnit != null)
		{
			UnitStatus theStatus = theUnit.GetComponent<UnitStatus>();
			theStatus.enabled = false;
		}
	}
	
	/// <summary>
	/// Ranged kill: the shooter stays where it is, no tile ownership changes, and one action is
	/// spent. There are no null checks, so a missing shooter or tile throws.
	/// </summary>
	public void ShootUnit(int fromX, int fromY, int playerNumber, int toX, int toY)
	{
		GameObject theUnit = GameObject.Find("Unit:" + fromX + "-" + fromY);
		GameObject theDeadUnit = GameObject.Find("Unit:" + toX + "-" + toY);
		GameObject newDestination = GameObject.Find("GL:" + toX + "-" + toY);
		GameSpace theLandTile = newDestination.GetComponent<GameSpace>();
		
		theLandTile.PlayUnitDeathLeaves();
		
		Destroy(theDeadUnit);
		
		UnitStatus theStatus = theUnit.GetComponent<UnitStatus>();
		theStatus.captures += 1;
		
		// Decides enabled from the count after spending one action, before the decrement, matching
		// MoveUnit's rule.
		if(theStatus.actions - 1 > 0)
		{
			theStatus.enabled = true;
		}
		else
		{
			theStatus.enabled = false;
		}
		
		theStatus.actions -= 1;
	}
	
	/// <summary>
	/// Upgrades a base unit into its animal: it records typeTag as formerType and refills actions
	/// with the animal's move count. The return value is the animal name, which is empty for a tag
	/// that is not one of the four base types. The sprite frame follows the new tag through
	/// UpdateFrame.
	/// </summary>
	public string ChangeUnit(int x, int y, int ownerNumber, string typeTag, string color)
	{
		GameObject theUnit = GameObject.Find ("Unit:" + x + "-" + y);
		UnitStatus theStatus = theUnit.GetComponent<UnitStatus>();
		
		string animal = GetAnimalForUnit(typeTag);
		
		theStatus.formerType = typeTag;
		theStatus.actions = GetUnitMoves(animal);
		theStatus.upgraded = true;
		theStatus.upgradedThisTurn = true;
		
		string newTag = color + animal;
		theUnit.tag = newTag;
		
		theStatus.enabled = true;
		// Eagles get 2 actions here instead of eagleMove.
		if(animal.Contains("Eagle"))
		{
			theStatus.actions = 2;
		}
		
		// A Turtle is disabled at once and marked persistent, so CheckUpgrades and opponents' turn
		// changes leave it alone.
		if(animal.Contains("Turtle"))
		{
			theStatus.upgradeIsPersistent = true;
			theStatus.enabled = false;
		}
		
		return animal;
	}
	
	/// <summary>
	/// Reverts a temporary upgrade only once the unit is disabled.
	/// </summary>
	public void CheckUpgrades(GameObject theUnit)
	{
		if(theUnit != null)
		{
			UnitStatus theStatus = theUnit.GetComponent<UnitStatus>();
			if(theStatus.upgraded && !theStatus.enabled && !theStatus.upgradeIsPersistent)
			{
				ChangeUnitBack(theUnit);
			}
		}
	}
	
	public void ChangeUnitBack(int x, int y)
	{
		GameObject theUnit = GameObject.Find("Unit:" + x + "-" + y);
		ChangeUnitBack(theUnit);
	}
	
	/// <summary>
	/// Restores the tag from formerType, clears the upgrade flags and refills actions for the base
	/// type. Enabled is left unchanged, so a disabled unit stays disabled with a full count.
	/// </summary>
	private void ChangeUnitBack(GameObject theUnit)
	{
		if(theUnit != null)
		{
			UnitStatus theStatus = theUnit.GetComponent<UnitStatus>();
			theUnit.tag = theStatus.formerType;
			WipeUpgrades(theStatus);
			theStatus.actions = GetUnitMoves(theUnit.tag);
		}
		else
		{
			Debug.Log("Unit to change back is not valid");
		}
	}
	
	private void WipeUpgrades(UnitStatus status)
	{
		status.formerType = string.Empty;
		status.upgraded = false;
		status.upgradeIsPersistent = false;
		status.upgradedThisTurn = false;
	}
	
	/// <summary>
	/// The unit does not move and spends no action. The tile is claimed without CountLandCapture.
	/// With captureRelicEndsTurn, the turn ends and any upgrade, Turtle included, is reverted.
	/// </summary>
	public void CaptureRelic(int fromX, int fromY, int playerNumber, int toX, int toY)
	{
		GameObject theUnit = GameObject.Find("Unit:" + fromX + "-" + fromY);
		UnitStatus theStatus = theUnit.GetComponent<UnitStatus>();
		GameObject newDestination = GameObject.Find("GL:" + toX + "-" + toY);
		GameSpace theLandTile = newDestination.GetComponent<GameSpace>();
		
		if(!theLandTile.tag.Contains("Bridge"))
		{
			theLandTile.SetOwnerFromPlayerNumber(playerNumber);
		}
		
		if(GameController.captureRelicEndsTurn)
		{
			theStatus.enabled = false;
			theStatus.actions = 0;
			if(theStatus.upgraded)
			{
				ChangeUnitBack(theUnit);
			}
		}
	}
	
	/// <summary>
	/// Matches tags exactly and resets each unit for a new turn. A Turtle first gets turtleMove
	/// actions, then ChangeUnitBack replaces them with its former type's count.
	/// </summary>
	private void EnableUnitsFromTag(string tag)
	{
		GameObject[] theUnits;
		
		theUnits = GameObject.FindGameObjectsWithTag(tag);
		foreach(GameObject enableMe in theUnits)
		{
			UnitStatus theStatus = enableMe.GetComponent<UnitStatus>();
			theStatus.enabled = true;
			theStatus.selected = false;
			theStatus.actions = GetUnitMoves(enableMe.tag);
			theStatus.upgradedThisTurn = false;
			
			if(enableMe.tag.Contains("Turtle"))
			{
				ChangeUnitBack(enableMe);
			}
		}
	}
	
	/// <summary>
	/// Returns the tile objects, not the units, under units whose tag contains ownerTag, in
	/// row-major order. Because the match is by substring, an empty ownerTag matches every unit.
	/// </summary>
	public ArrayList GetPlayerUnitLocations(string ownerTag)
	{
		ArrayList localUnits = new ArrayList();
		
		for(int y = 0; y < GameController.rows; y++)
		{
			int testX = 0;
			
			if(y % 2 == 0)
			{
				testX = GameController.longCols;
			}
			else
			{
				testX = GameController.shortCols;
			}
			
			for(int x = 0; x < testX; x++)
			{
				GameObject theUnit = GameObject.Find("Unit:" + x + "-" + y);
				if(theUnit == null)
				{
					continue;
				}
				
				if(!theUnit.tag.Contains(ownerTag))
				{
					continue;
				}
				
				GameObject theLocation = GameObject.Find("GL:" + x + "-" + y);
				localUnits.Add(theLocation);
			}
		}
		
		return localUnits;
	}
	
	/// <summary>
	/// Start-of-turn reset. The first pass enables the owner's five base tags by exact match; the
	/// grid scan then also catches the owner's Wolves, Eagles and Bears. All other units are
	/// disabled and lose non-persistent upgrades. A Turtle therefore lasts through the opponents'
	/// turns and reverts at its owner's next turn.
	/// </summary>
	public void EnablePlayerUnits(string ownerTag)
	{
		int testX = 0;
		int testY = 0;
		
		EnableUnitsFromTag(ownerTag + "Guardian");
		EnableUnitsFromTag(ownerTag + "Hunter");
		EnableUnitsFromTag(ownerTag + "Striker");
		EnableUnitsFromTag(ownerTag + "Walker");
		EnableUnitsFromTag(ownerTag + "Turtle");
		
		//enable upgraded units back to their original types and enable base units
		for(testY = 0; testY < GameController.rows; testY++)
		{
			if(testY % 2 == 0)
			{
				for(testX = 0; testX < GameController.longCols; testX++)
				{
					GameObject theUnit = GameObject.Find("Unit:" + testX + "-" + testY);
					if(theUnit != null)
					{
						UnitStatus theStatus = theUnit.GetComponent<UnitStatus>();

						if(theUnit.tag.Contains(ownerTag))
						{
							theStatus.enabled = true;
							theStatus.selected = false;
							theStatus.actions = GetUnitMoves(theUnit.tag);
							theStatus.upgradedThisTurn = false;
							
							if(theUnit.tag.Contains("Turtle"))
							{
								ChangeUnitBack(theUnit);
							}
						}
						else
						{
							// Reverting here refills the base action count, but the unit stays
							// disabled.
							theStatus.enabled = false;
							if(theStatus.upgraded && !theStatus.upgradeIsPersistent)
							{
								ChangeUnitBack(theUnit);
							}
						}
					}
				}
			}
			else 
			{
				for(testX = 0; testX < GameController.shortCols; testX++)
				{
					GameObject theUnit = GameObject.Find("Unit:" + testX + "-" + testY);
					if(theUnit != null)
					{
						UnitStatus theStatus = theUnit.GetComponent<UnitStatus>();
						
						if(theUnit.tag.Contains(ownerTag))
						{
							theStatus.enabled = true;
							theStatus.selected = false;
							theStatus.actions = GetUnitMoves(theUnit.tag);
							theStatus.upgradedThisTurn = false;
							
							if(theUnit.tag.Contains("Turtle"))
							{
								ChangeUnitBack(theUnit);
							}
						}
						else
						{
							theStatus.enabled = false;
							if(theStatus.upgraded && !theStatus.upgradeIsPersistent)
							{
								ChangeUnitBack(theUnit);
							}
						}
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Only units named at grid coordinates are found; each one whose tag contains ownerTag is
	/// destroyed.
	/// </summary>
	public void DefeatPlayerUnits(string ownerTag)
	{
		int testX = 0;
		int testY = 0;
		
		for(testY = 0; testY < GameController.rows; testY++)
		{
			if(testY % 2 == 0)
			{
				for(testX = 0; testX < GameController.longCols; testX++)
				{
					GameObject theUnit = GameObject.Find("Unit:" + testX + "-" + testY);
					if(theUnit != null)
					{
						if(theUnit.tag.Contains(ownerTag))
						{
							DestroyUnit(testX, testY);
						}
					}
				}
			}
			else 
			{
				for(testX = 0; testX < GameController.shortCols; testX++)
				{
					GameObject theUnit = GameObject.Find("Unit:" + testX + "-" + testY);
					if(theUnit != null)
					{
						if(theUnit.tag.Contains(ownerTag))
						{
							DestroyUnit(testX, testY);
						}
					}
				}
			}
		}
	}
	
	public GameObject GetUnit(int x, int y)
	{
		GameObject theUnit = GameObject.Find ("Unit:" + x + "-" + y);
		if(theUnit != null)
		{
			return theUnit;
		}
		else
		{
			return null;
		}
	}
	
	/// <summary>
	/// Gives the unit's current remaining actions, or 0 for null; the string overload gives a
	/// type's full count.
	/// </summary>
	public int GetUnitMoves(GameObject unit)
	{
		if(unit != null)
		{
			UnitStatus theStatus = unit.GetComponent<UnitStatus>();
			return theStatus.actions;
		}
		return 0;
	}
	
	/// <summary>
	/// The first matching substring wins, and any unknown tag gives 0.
	/// </summary>
	public int GetUnitMoves(string tag)
	{
		if(tag.Contains("Guardian"))
		{
			return guardianMove;
		}
		else if(tag.Contains("Hunter"))
		{
			return hunterMove;
		}
		else if(tag.Contains("Striker"))
		{
			return strikerMove;
		}
		else if(tag.Contains("Walker"))
		{
			return walkerMove;
		}
		else if(tag.Contains("Wolf"))
		{
			return wolfMove;
		}
		else if(tag.Contains("Eagle"))
		{
			return eagleMove;
		}
		else if(tag.Contains("Bear"))
		{
			return bearMove;
		}
		else if(tag.Contains("Turtle"))
		{
			return turtleMove;
		}
		else
		{
			return 0;
		}
	}
	
	/// <summary>
	/// Maps each base type to its upgrade; animal tags and unknown tags give an empty string.
	/// </summary>
	public string GetAnimalForUnit(string tag)
	{
		if(tag.Contains("Guardian"))
		{
			return "Wolf";
		}
		else if(tag.Contains("Hunter"))
		{
			return "Eagle";
		}
		else if(tag.Contains("Striker"))
		{
			return "Bear";
		}
		else if(tag.Contains("Walker"))
		{
			return "Turtle";
		}
		else
		{
			return string.Empty;
		}
	}
	
	public int GetUnitShotRange(string tag)
	{
		if(tag.Contains("Hunter"))
		{
			return hunterShoot;
		}
		else if(tag.Contains("Walker"))
		{
			return walkerShoot;
		}
		else
		{
			return 0;
		}
	}
	
	/// <summary>
	/// Codes run in blocks of eight per color from 21: offsets 0 to 3 are Guardian, Hunter, Striker
	/// and Walker, and offset 7 is Turtle. For example, 37 is 21 + 16, the third block, giving
	/// RedGuardian. Any unlisted code becomes BlueGuardian.
	/// </summary>
	private string GetUnitTag(int type)
	{
		switch(type)
		{
		case 21:
			return "BlueGuardian";
		case 22:
			return "BlueHunter";
		case 23:
			return "BlueStriker";
		case 24:
			return "BlueWalker";
		case 28:
			return "BlueTurtle";
		case 29:
			return "YellowGuardian";
		case 30:
			return "YellowHunter";
		case 31:
			return "YellowStriker";
		case 32:
			return "YellowWalker";
		case 36:
			return "YellowTurtle";
		case 37:
			return "RedGuardian";
		case 38:
			return "RedHunter";
		case 39:
			return "RedStriker";
		case 40:
			return "RedWalker";
		case 44:
			return "RedTurtle";
		case 45:
			return "BlackGuardian";
		case 46:
			return "BlackHunter";
		case 47:
			return "BlackStriker";
		case 48:
			return "BlackWalker";
		case 52:
			return "BlackTurtle";
		default:
			return "BlueGuardian";
		}
	}
	
	/// <summary>
	/// The frame is 8 × color index (Blue, Yellow, Red, Black) plus type index (Guardian, Hunter,
	/// Striker, Walker, Wolf, Eagle, Bear, Turtle), e.g. RedEagle = 16 + 5 = 21. UpdateFrame adds
	/// 32 or 64 to these values.
	/// </summary>
	public int GetFrameForUnitTag(string tag)
	{
		switch(tag)
		{
		//blue
		case "BlueGuardian":
			return 0;
		case "BlueHunter":
			return 1;
		case "BlueStriker":
			return 2;
		case "BlueWalker":
			return 3;
		case "BlueWolf":
			return 4;
		case "BlueEagle":
			return 5;
		case "BlueBear":
			return 6;
		case "BlueTurtle":
			return 7;
		
		
		//yellow
		case "YellowGuardian":
			return 8;
		case "YellowHunter":
			return 9;
		case "YellowStriker":
			return 10;
		case "YellowWalker":
			return 11;
		case "YellowWolf":
			return 12;
		case "YellowEagle":
			return 13;
		case "YellowBear":
			return 14;
		case "YellowTurtle":
			return 15;
		
		
		//red
		case "RedGuardian":
			return 16;
		case "RedHunter":
			return 17;
		case "RedStriker":
			return 18;
		case "RedWalker":
			return 19;
		case "RedWolf":
			return 20;
		case "RedEagle":
			return 21;
		case "RedBear":
			return 22;
		case "RedTurtle":
			return 23;
		
		
		//black
		case "BlackGuardian":
			return 24;
		case "BlackHunter":
			return 25;
		case "BlackStriker":
			return 26;
		case "BlackWalker":
			return 27;
		case "BlackWolf":
			return 28;
		case "BlackEagle":
			return 29;
		case "BlackBear":
			return 30;
		case "BlackTurtle":
			return 31;
		
		//sanity fail
		default:
			return 0;
		}
	}
}
