using UnityEngine;
using System.Collections;

namespace Ai {
	/// <summary>
	/// Hunter scoring: it either shoots from where it stands or flies as an eagle for eagleCost.
	/// </summary>
	public class AiHunter : AiUnitType {
		//good attack bonus over guardian
		public static double attackBonus = 10.2f;
		public static double distanceBonusThreshold = 1;
		public static double distanceBonus = -.25f;
		public static double nonAttackBonus;
		public static double movementBonus;
		public static double hunterAdjustment;

		public AiHunter(GameController controller){
			this.controller = controller;
		}

		public override double DetermineBestAction(ArrayList actions){
			return base.DetermineBestAction(actions);
		}

		public override ArrayList GetAdjacentTiles(AStar.AStarTile tile){
			//tiles to return
			ArrayList adjacencies = GetBasicAdjacentMoveLocations(tile);
			ArrayList tilesToReturn = new ArrayList();
			bool sameTile = unit.GetX()==tile.GetX() && unit.GetY() == tile.GetY();
			//since hunter can't move and attack, dont return any adjancies
			if(!sameTile && !tile.requiresTransforming){
				return tilesToReturn;
			}
			foreach(AStar.AStarTile adjTile in adjacencies){
				if(adjTile.locationDetails.isOccupied){
					continue;
				}
				if(adjTile.requiresBridge){

					adjTile.AddManaUsed (controller.bridgeCost);
				}
				adjTile.isTileTerminal = true;
				tilesToReturn.Add(adjTile);
			}
			//if the start unit is the same as the checking unit, then we need to get any spaces in the attack range to see if we should attack. otherwise, move onto the next section.
			//hunters don't need to check if they are occupied etc because if you dont do anything after entering their range you get hit by it
			ArrayList occupiedAttackable = controller.GetAllSpacesWithinRange(tile.GetX(), tile.GetY(), unit.unitManager.hunterShoot, true);
			foreach(LocationDetails details in occupiedAttackable){
				GameObject go = GameObject.Find("Unit:"+details.tileX+"-"+details.tileY);
				// An empty details entry is skipped before go is used, so go is only read for
				// occupied tiles.
				if(!details.isOccupied || go.tag.Contains(unit.owner.color))continue;
				AStar.AStarTile attackTile = new AStar.AStarTile(this);
				attackTile.locationDetails = details;
				attackTile.distanceFromStart = tile.distanceFromStart+1;
				attackTile.isMovingTo = false;
				attackTile.isAttacking = true;
				attackTile.isTileTerminal = true;
				tilesToReturn.Add(attackTile);
			}

			//if the player doesn't have enough mana to move, then return, otherwise add all the eligble tiles.
			if(controller.gameState.currentPlayerMana < controller.eagleCost || tile.requiresTransforming){
				return tilesToReturn;
			}

			//similar to a bfs here, they can move and attack
			ArrayList movableSpaces = controller.GetAllSpacesWithinRange(tile.GetX(), tile.GetY(), unit.unitManager.eagleMove, false);
			foreach(LocationDetails details in movableSpaces){
				if(unit.GetX() == details.tileX && unit.GetY() == details.tileY)continue;
				GameObject go = GameObject.Find("Unit:"+details.tileX+"-"+details.tileY);
				if(details.isOccupied && go.tag.Contains(unit.owner.color))continue;
				// Units tagged Turtle cannot be flown onto.
				if(details.isOccupied && go.tag.Contains("Turtle"))continue;
				if(details.tileTag == "EmptySpace") continue;
				if(!details.isTraversable) continue;
				AStar.AStarTile newAdjacentTile = new AStar.AStarTile(this);
				newAdjacentTile.locationDetails = details;
				newAdjacentTile.distanceFromStart = tile.distanceFromStart+1;
				newAdjacentTile.requiresTransforming = true;
				newAdjacentTile.isMovingTo = true;
				newAdjacentTile.AddManaUsed(controller.eagleCost);
				if(details.isOccupied){
					newAdjacentTile.isTileTerminal = true;
					newAdjacentTile.isAttacking = true;
				}
				tilesToReturn.Add(newAdjacentTile);

			}





			return tilesToReturn;
		}
		public override void AssignTileValue(AStar.AStarTile fromTile, AStar.AStarTile toTile ){
			AssignBasicTileValue(fromTile, toTile);
			// Stacked as each case applies: a path that neither is nor needs a bridge gains
			// nonBridgeBonus, a bridge or bridge-needing tile loses it, and so does ending idle on
			// a threatened tile.
			toTile.H += hunterAdjustment;
			if(!toTile.isBridge && !toTile.requiresBridge) {
				toTile.H += nonBridgeBonus;
			}

			if(toTile.isBridge){
				toTile.H -= nonBridgeBonus;
			}
			if(toTile.requiresBridge){
				toTile.H -= nonBridgeBonus;
			}

			if(toTile.isTileTerminal && !toTile.isAttacking && CanBeAttacked(toTile.GetX(), toTile.GetY()))toTile.H -= nonBridgeBonus;

			if(toTile.isAttacking){
				toTile.H = toTile.H + attackBonus;
			}

			if(toTile.distanceFromStart > distanceBonusThreshold){
				toTile.H = toTile.H + distanceBonus;
			} 
			if(toTile.isMovingTo && !toTile.isAttacking){
				toTile.H += nonAttackBonus;
			}
			if(toTile.isMovingTo){
				toTile.H += movementBonus;
			}

		}
	}

}
