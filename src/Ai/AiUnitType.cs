/*
 * Base for the per-type scoring that AStar calls back into. Subclasses supply GetAdjacentTiles and
 * AssignTileValue, building on the basic neighbour and H helpers here, with the static weights
 * tuning H. DetermineBestAction runs a fresh AStar for the set unit. It then walks the returned
 * chain through its child links into TurnEvents and sums the tiles' F values as the score.
 */
using UnityEngine;
using System.Collections;

namespace Ai{

	public abstract class AiUnitType {
		public static double visitedPenalty = 4;
		public static double nonBridgeBonus = 1;
		public static double unownedTileBonus = 2;
		public static double enemyOwnedTileBonus = 3;
		public static double relicBonus = 1;
		public static double enemyRelicBonus = 2;
		/// <summary>
		/// These three have no initializer and start at 0, so their terms change nothing until they
		/// are given a value.
		/// </summary>
		public static double ownedTilePenaltyModifier; 
		public static double ownedTileManaUsedThreshold;
		public static double ownedTileManaUsedPenalty;

		public AiUnit unit;
		public GameController controller;
		public AiUnitType(){}
		public AiUnitType(GameController controller){
			this.controller = controller;
		}
		/// <summary>
		/// The methods below all read unit, so this must be called before any search or scoring.
		/// </summary>
		public void SetUnit(AiUnit unit){
			this.unit = unit;
		}
		public TurnEvent GenerateBridgeEvent(AStar.AStarTile tile){
			return new TurnEvent(){fromX = tile.GetX(), fromY = tile.GetY(), action = (int)TurnEvent.eventType.bridge, unitType = "Bridge", playerNumber = unit.GetOwnerNumber()};
		}
		public TurnEvent GenerateTransformEvent(){
			return new TurnEvent(){fromX = unit.GetX(), fromY = unit.GetY(), action = (int)TurnEvent.eventType.toAnimal, playerNumber = unit.GetOwnerNumber(), unitType = unit.GetTag()};
		}
		/// <summary>
		/// Keeps occupied locations whose unit object tag contains neither this unit's color nor
		/// any ignored type name. Each occupied location is expected to have a "Unit:x-y" object.
		/// </summary>
		protected ArrayList FilterToEnemyLocationsIgnoringType(ArrayList locations, ArrayList ignoreTypes){
			ArrayList returnValue = new ArrayList();
			foreach(LocationDetails details in locations){
				if(!details.isOccupied) continue;
				GameObject unitSpace = GameObject.Find("Unit:"+details.tileX+"-"+details.tileY);
				if(unitSpace.tag.Contains(unit.owner.color))continue;
				bool foundIgnoreType = false;
				foreach(string ignoreType in ignoreTypes){
					if(unitSpace.tag.Contains(ignoreType)){
						foundIgnoreType = true;
						break;
					}
				}
				if(foundIgnoreType)continue;

				returnValue.Add(details);
			}
			return returnValue;
		}
		/*
		This method will check to see if the space could be attacked on the next turn by anyone if no action were taken. since its static, it doesn't take relics into consideration
		*/
		public bool CanBeAttacked(int x, int y){
			// Two checks: adjacent enemies other than Hunters, then enemies from the range-2
			// search other than Guardians. Any hit returns true.
			ArrayList adjacentLocations = FilterToEnemyLocationsIgnoringType(controller.GetAdjacentLocations(x,y), new ArrayList(){"Hunter"});
			if(adjacentLocations.Count > 0)return true;
			adjacentLocations = FilterToEnemyLocationsIgnoringType(controller.GetAllSpacesWithinRange(x,y,2,true), new ArrayList(){"Guardian"});
			return adjacentLocations.Count > 0;
		}
		public ArrayList GetBasicAdjacentMoveLocations(AStar.AStarTile tile){
			ArrayList adjacencies = controller.GetAdjacentLocations(tile.GetX(), tile.GetY());
			ArrayList tilesToReturn = new ArrayList();
			if(tile.isTileTerminal) return tilesToReturn;
			foreach(LocationDetails details in adjacencies){
				if(details.hasObstacle) {
					continue;
				}
				// Own-owned tiles that hold a unit or a relic are not entered.
				if(details.tileTag.Contains(unit.GetOwnerTag()) && (details.isOccupied || details.hasRelic)) continue;
				AStar.AStarTile newAdjacentTile = new AStar.AStarTile(this);
				newAdjacentTile.locationDetails = details;
				newAdjacentTile.distanceFromStart = tile.distanceFromStart+1;
				// Carrying the chain's mana and transform state forward lets subclasses add costs
				// on top and compare the total with the player's mana.
				newAdjacentTile.chainManaUsed = tile.chainManaUsed;
				newAdjacentTile.requiresTransforming = tile.requiresTransforming;
				if(details.isOccupied) {
					GameObject occupyObj = GameObject.Find("Unit:"+newAdjacentTile.GetX()+"-"+newAdjacentTile.GetY());
					if(occupyObj.tag.Contains(unit.owner.color)){
						continue;
					}
				}
				GameObject gLocation = GameObject.Find("GL:"+details.tileX+"-"+details.tileY);
				if(gLocation.tag.Contains("Bridge"))newAdjacentTile.isBridge = true;
				// Flagged so subclasses charge bridgeCost and DetermineBestAction emits a bridge
				// event for this step.
				if(details.tileTag == "EmptySpace") {
					newAdjacentTile.requiresBridge = true;
				} 
				if(details.hasRelic) newAdjacentTile.isTileTerminal = true;
				tilesToReturn.Add(newAdjacentTile);
			}
			return tilesToReturn;
		}

		public void AssignBasicTileValue(AStar.AStarTile fromTile, AStar.AStarTile toTile){
			if(toTile.hasBeenVisited){
				// A revisited square only loses visitedPenalty from its parent's H and skips every
				// bonus.
				toTile.H = fromTile.H -visitedPenalty;
				return;
			}
			toTile.H = fromTile.H ;
			if(!toTile.requiresBridge && !fromTile.requiresBridge) {
				toTile.H += nonBridgeBonus;
			} else {
				toTile.H -= nonBridgeBonus;
			}
			LocationDetails details = toTile.locationDetails;
			string tileOwner = details.tileTag;
			// localManaUsed was already set by GetAdjacentTiles before AStar calls this, so
			// spending mana on an own tile costs ownedTileManaUsedPenalty.
			if(tileOwner.Contains(unit.GetOwnerTag()) && toTile.localManaUsed>0){
				toTile.H -= ownedTileManaUsedPenalty;
			}
			// Bridge tiles keep only the bridge adjustment and skip the ownership and relic
			// bonuses.
			if(toTile.isBridge) {
				return;
			}
			// Example from a parent H of 5 with no bridges: a NoOwner tile gets 5+1+2=8, or 9 with
			// a relic, which also ends the chain. An enemy tile with a relic gets 5+1+3+2=11.
			if(tileOwner == "NoOwner") {
				toTile.H += unownedTileBonus;
			}
			if(tileOwner != "NoOwner" && tileOwner != "EmptySpace" && tileOwner != unit.GetOwnerTag()) {
				toTile.H += enemyOwnedTileBonus;
			}
			if(tileOwner == "NoOwner" && toTile.locationDetails.hasRelic){
				toTile.H += relicBonus;
				toTile.isTileTerminal = true;
			}
			if(tileOwner != "NoOwner" && tileOwner!=unit.GetOwnerTag()  && toTile.locationDetails.hasRelic){
				toTile.H += enemyRelicBonus;
				toTile.isTileTerminal = true;
			}
		}
		public abstract void AssignTileValue(AStar.AStarTile fromTile, AStar.AStarTile toTile);
		public abstract ArrayList GetAdjacentTiles(AStar.AStarTile tile);

		//i know it doesnt seem like it but this is probably the most important method. Given one move, we need to get the rest.
		public virtual double DetermineBestAction(ArrayList actions){
			//get the best tile
			AStar aStar = new AStar(controller);
			// The returned tile is the first step after the start, with child links already set
			// forward along the chain.
			AStar.AStarTile bestTile = aStar.GetMoveListForUnitType(this);
			if(bestTile == null) return double.MinValue;

			double score = bestTile.GetF();
			// AStar carries the transform flag back to this first step, so a single transform
			// event leads the list.
			if(bestTile.requiresTransforming){
				actions.Add(GenerateTransformEvent());
			}		
			int fromX = unit.GetX();
			int fromY = unit.GetY();
			//start at the "end" so we can backup
			while(bestTile != null){
				if(bestTile.requiresBridge){
					actions.Add(GenerateBridgeEvent(bestTile));
				}
				// Each step starts where the last one ended, beginning from the unit's own square.
				TurnEvent turnEvent = new TurnEvent();
				turnEvent.fromX = fromX;
				turnEvent.fromY = fromY;
				turnEvent.toX = bestTile.GetX();
				turnEvent.toY = bestTile.GetY();
				turnEvent.playerNumber = unit.GetOwnerNumber();
				GameObject bestSpace = GameObject.Find("GL:"+bestTile.GetX()+"-"+bestTile.GetY());
				GameSpace toSpace = bestSpace.GetComponent<GameSpace>();
				LocationDetails toDetails = toSpace.GetLocationInformation();
				GameObject toUnit = GameObject.Find("Unit:"+bestTile.GetX()+"-"+bestTile.GetY());
				if(toDetails.hasRelic){
					turnEvent.action = (int)TurnEvent.eventType.relic;
				} else if(toUnit == null){
					turnEvent.action = (int)TurnEvent.eventType.move;
				} else {
					if(bestTile.isMovingTo) {
						turnEvent.action = (int)TurnEvent.eventType.attack;
					} else {
						// A target the unit does not move onto is shot from where it stands, as a
						// hunter does.
						turnEvent.action = (int)TurnEvent.eventType.shoot;
					}
					turnEvent.unitType = unit.GetTag();
				}
				actions.Add(turnEvent);
				fromX = bestTile.GetX();
				fromY = bestTile.GetY();
				bestTile = bestTile.child;
				// Stopping here keeps GetF from being called on a null tile past the end of the
				// chain.
				if(bestTile == null)break;
				// The score sums F along the chain; steps with F values of 3 and 4.5 give 7.5.
				score+=bestTile.GetF();
			}
			return score;
		}
	}
}
