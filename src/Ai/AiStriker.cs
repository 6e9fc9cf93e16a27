using UnityEngine;
using System.Collections;

namespace Ai{
	/// <summary>
	/// Striker scoring: up to three steps. A second attack, or a third step, needs a bear
	/// transform.
	/// </summary>
	public class AiStriker : AiUnitType {

		public static double strikerBonus = 1;
		public static double attackBonus = 5.75f;
		public AiStriker(GameController controller){
			this.controller = controller;
		}

		//determine if the path has transformed
		protected bool HasTransformed(AStar.AStarTile toTile){
			AStar.AStarTile tmp = toTile;
			// Both walks stop before the start tile, which is never checked.
			while(tmp.parent != null){
				if(tmp.requiresTransforming)return true;
				tmp = tmp.parent;
			}
			return false;
		}
		protected bool HasAttacked(AStar.AStarTile toTile){
			AStar.AStarTile tmp = toTile;
			while(tmp.parent != null){
				if(tmp.isAttacking){
					return true;
				}
				tmp = tmp.parent;
			}
			return false;
		}

		public override ArrayList GetAdjacentTiles(AStar.AStarTile tile){
			//tiles to return
			ArrayList adjacencies = GetBasicAdjacentMoveLocations(tile);
			ArrayList tilesToReturn = new ArrayList();
			if(tile.isTileTerminal)
				return tilesToReturn;
			int playerMana = controller.gameState.currentPlayerMana;
			//with each adjacency, we want to "add" our new left over mana (new tile's manaused + current total), and check to see if we have mana to use this tile. If so, we should add the tile.
			foreach(AStar.AStarTile adjTile in adjacencies){
				if(adjTile.requiresBridge){
					adjTile.AddManaUsed (controller.bridgeCost);
					if(adjTile.chainManaUsed > playerMana) continue;
				}
				LocationDetails details = adjTile.locationDetails;
				if(details.isOccupied){
					if(details.ownerTag == unit.GetOwnerTag())
						continue;
					if(HasAttacked(adjTile)){
						if(!HasTransformed(adjTile)){
							// Only the first transform on a path pays bearCost.
							adjTile.AddManaUsed(controller.bearCost);
							if(adjTile.chainManaUsed > playerMana)continue;
						}
						//either transformed or used bearcost
						adjTile.requiresTransforming = true;
					}
					adjTile.isAttacking = true;
					if(!HasTransformed(adjTile)) {
						// With less mana than bearCost and no earlier transform, attacking ends
						// the chain.
						if(playerMana < controller.bearCost) {
							adjTile.isTileTerminal = true;
						}
					}
				}
				//striker can have the second spot only if it transforms
				if(tile.distanceFromStart == 2){
					if(!HasTransformed(adjTile)){
						adjTile.AddManaUsed(controller.bearCost);
						if(adjTile.chainManaUsed > playerMana)continue;
					}
					adjTile.requiresTransforming = true;
					adjTile.isTileTerminal = true;
				}
				tilesToReturn.Add(adjTile);
			}
			return tilesToReturn;
		}
		public override void AssignTileValue(AStar.AStarTile fromTile, AStar.AStarTile toTile ){
			AssignBasicTileValue(fromTile, toTile);
			if(toTile.hasBeenVisited)return;
			toTile.H += strikerBonus;
			if(toTile.isAttacking) {
				toTile.H = toTile.H + attackBonus;
			}
			if(toTile.requiresBridge) {
				toTile.H -= nonBridgeBonus;
			}

			// Ending idle on a threatened tile costs a full attack bonus.
			if(toTile.isTileTerminal && !HasAttacked(toTile) && CanBeAttacked(toTile.GetX(), toTile.GetY()))toTile.H -= attackBonus;
		}
	}	
}
