using UnityEngine;
using System.Collections;

namespace Ai {
	/// <summary>
	/// Guardian scoring: up to four steps, and steps after the first cost a transform.
	/// </summary>
	public class AiGuardian : AiUnitType  {
		public static double distanceBonusThreshold = 2;
		public static double distanceBonus = 1;
		public static double attackBonus = 6;
		public static double guardianPenalty;
		public AiGuardian(GameController controller){
			this.controller = controller;
		}
		public override double DetermineBestAction(ArrayList actions){
			return base.DetermineBestAction(actions);
		}

		public override ArrayList GetAdjacentTiles(AStar.AStarTile tile){
			//tiles to return
			ArrayList adjacencies = GetBasicAdjacentMoveLocations(tile);
			ArrayList tilesToReturn = new ArrayList();
			int playerMana = controller.gameState.currentPlayerMana;
			// Expansion stops at four steps. With less mana than wolfCost it also stops after one
			// step, since going further needs the transform.
			if(tile.distanceFromStart == 4 || (playerMana<controller.wolfCost && tile.distanceFromStart == 1)) {
				tile.isTileTerminal = true;
				return tilesToReturn;
			}
			//with each adjacency, we want to "add" our new left over mana (new tile's manaused + current total), and check to see if we have mana to use this tile. If so, we should add the tile.
			foreach(AStar.AStarTile adjTile in adjacencies){
				//guardian is only one that can be turn1 because of transforming.
				adjTile.isTurnOne = adjTile.distanceFromStart == 1;
				//it should be noted they can still get up to 4 moves in 1 turn but must be turn 1 and NOT have moved
				if(adjTile.locationDetails.isOccupied){
					adjTile.isAttacking = true;
					// Entering an occupied tile is an attack, and it ends the chain.
					adjTile.isTileTerminal = true; 
				}

				if(adjTile.requiresBridge){
					adjTile.AddManaUsed (controller.bridgeCost);
					if(adjTile.chainManaUsed > playerMana) continue;
				}
				LocationDetails details = adjTile.locationDetails;
				if(adjTile.isTurnOne) {
					tilesToReturn.Add(adjTile);
				} else {
					// The transform cost is charged once, on the step after the first.
					if(tile.distanceFromStart==1) {
						adjTile.AddManaUsed(controller.wolfCost);
						if(adjTile.chainManaUsed > playerMana) continue;
					}
					//if they haven't transformed, meaning they are transforming now..
					if(!tile.canTransform || details.isOccupied) continue;
					if(adjTile.distanceFromStart < 5) {
						adjTile.requiresTransforming = true;
						adjTile.canBeTurnOne = true;
						// Step four is the last one allowed after a transform.
						adjTile.isTileTerminal = adjTile.distanceFromStart == 4;
					} else {
						continue;
					}
					if(details.isOccupied) continue;		
					tilesToReturn.Add(adjTile);
				}
			}
			return tilesToReturn;
		}
		public override void AssignTileValue(AStar.AStarTile fromTile, AStar.AStarTile toTile ){
			AssignBasicTileValue(fromTile, toTile);
			// Revisited tiles keep only the visited penalty from the basic scoring.
			if(toTile.hasBeenVisited)return;
			toTile.H -= guardianPenalty;
			// Moves onto the player's own tiles get no further bonuses.
			if(toTile.locationDetails.tileTag.Contains(unit.GetOwnerTag())) return;
			if(toTile.requiresBridge) {
				toTile.H -= nonBridgeBonus;
			}
			if(toTile.distanceFromStart > distanceBonusThreshold){
				toTile.H = toTile.H + distanceBonus;
			} 

			if(toTile.isAttacking) {
				toTile.H = toTile.H + attackBonus;
			}

			//if tile is terminal and at its location it can be attacked but at the to location it cant be attacked, penalize it very heavily
			if(toTile.isTileTerminal && !CanBeAttacked(fromTile.GetX(), fromTile.GetY()) && CanBeAttacked(toTile.GetX(), toTile.GetY()))toTile.H-=attackBonus;
		}
	}
}
