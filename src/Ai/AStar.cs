using UnityEngine;
using System.Collections;

namespace Ai{
	/// <summary>
	/// Best-first search over a unit's reachable tiles, highest F first. A position may be closed
	/// up to three times, so the same square can be reached again by a different chain.
	/// </summary>
	public class AStar {
		protected GameController controller;
		protected Hashtable openList;
		protected Hashtable closedList;
		public AStar(GameController controller){
			this.controller = controller;
			openList = new Hashtable ();
			closedList = new Hashtable ();
		}
		public AStarTile GetMoveListForUnitType(AiUnitType unitType){
			//get all the move locations
			AiUnit unit = unitType.unit;
			// Board spaces are looked up by the "GL:x-y" object name; a missing space makes the
			// GetComponent call throw.
			string unitTile = "GL:"+unit.GetX()+"-"+unit.GetY();

			GameObject space = GameObject.Find(unitTile);
			GameSpace gameSpace = space.GetComponent<GameSpace>();
			//get current location
			AStarTile currentLocation = new AStarTile(unitType);
			currentLocation.locationDetails = gameSpace.GetLocationInformation();
			currentLocation.parent = null;
			openList.Add(currentLocation.GetUniquePosition(), currentLocation);
			AStarTile bestTile = currentLocation;
			AStarTile bestChainTile = null;

			// The best chain end is tracked separately from the expansion order, so the returned
			// chain ends on the highest-scoring tile seen anywhere.
			double bestChainTileF = double.MinValue;
			//find all valid moves
			while(openList.Count > 0){
				double bestF = double.MinValue;
				//get next best move
				foreach(AStarTile tile in openList.Values){
					// Skips the tile expanded last. When it is the only open tile, bestTile stays
					// the same and gets removed again.
					if(tile == bestTile)continue;
					if(tile.GetF() > bestF){
						bestF = tile.GetF();
						bestTile = tile;
					}
				}
				openList.Remove(bestTile.GetUniquePosition());
				if(!closedList.Contains(bestTile.GetUniquePosition())){
					// The closed list maps each position to every tile closed there, and the count
					// limits how often it is revisited.
					closedList.Add (bestTile.GetUniquePosition(), new ArrayList(){bestTile});
				} else {
					ArrayList tiles = (ArrayList)closedList[bestTile.GetUniquePosition()];
					tiles.Add(bestTile);
				}
				if(bestTile.GetF() > bestChainTileF){
					bestChainTileF = bestTile.GetF();
					bestChainTile = bestTile;
				}
				if(bestTile.isTileTerminal)continue;

				ArrayList adjacencies = unitType.GetAdjacentTiles(bestTile);
				foreach(AStarTile adjTile in adjacencies){
					//may have already visited here but if so let us look again, barring it has been visited like 3 times already.
					if(closedList.Contains(adjTile.GetUniquePosition())) {
						ArrayList positionList = (ArrayList)closedList[adjTile.GetUniquePosition()];
						// Three earlier visits means the position is closed for good.
						if(positionList.Count > 2){
							continue;
						}
						adjTile.hasBeenVisited = true;
					}

					if(openList.Contains(adjTile.GetUniquePosition())){
						AStarTile openTile = (AStarTile)openList[adjTile.GetUniquePosition()];
						double openF = openTile.GetF();
						// The replacing tile keeps its own H but takes the current tile as parent.
						// Mana and distance are rebuilt from that parent.
						if(openF <= adjTile.GetF()){
							adjTile.parent = bestTile;
							adjTile.chainManaUsed = bestTile.chainManaUsed + adjTile.localManaUsed;
							adjTile.distanceFromStart = bestTile.distanceFromStart+1;
							openList.Remove(adjTile.GetUniquePosition());
							openList.Add(adjTile.GetUniquePosition(), adjTile);
						}
					} else {
						// AssignTileValue runs before the parent is set, so scoring only sees the
						// from tile passed in, not adjTile.parent.
						unitType.AssignTileValue(bestTile, adjTile);
						adjTile.parent = bestTile;
						adjTile.CalculateG();
						openList.Add(adjTile.GetUniquePosition(), adjTile);
					}
				}
			}
			//that means there are no moves
			if(bestChainTile == null || bestChainTile.parent == null)return null;
			//we need to work backwards to the start, but while we are pulling back the reset parent/child relationships, we also need to remember what tile is supposed to be transforming.
			// Walks back to the first step after the start. Every tile on the way gets a child
			// link and the transform flag, once any later step needs it.
			bool transform = bestChainTile.requiresTransforming ||  bestChainTile.parent.requiresTransforming;
			// Stops on the tile whose parent is the start, which is the first action. The start
			// tile itself is never returned.
			while(bestChainTile.parent != null && bestChainTile.parent.parent != null) {
				if(bestChainTile.requiresTransforming){
					transform = true;
				}
				bestChainTile.parent.child = bestChainTile;
				bestChainTile = bestChainTile.parent;
				bestChainTile.requiresTransforming = transform;
			}
			return bestChainTile;
		}

		public class AStarTile {
			public bool isTurnOne = true;
			public int playerOwner;
			public bool canTransform = true;
			public AiUnitType unitType;
			public AStarTile parent;
			public AStarTile child;
			public bool isMovingTo = true;
			public LocationDetails locationDetails;
			public bool requiresBridge;
			public bool isBridge;
			public bool requiresTransforming;
			public double G;
			public double H;
			public bool canBeTurnOne;
			public int distanceFromStart;
			public bool isAttacking;
			public bool isTileTerminal;
			public bool hasBeenVisited;
			public int chainManaUsed;
			public int localManaUsed;


			public AStarTile(AiUnitType unitType){
				this.unitType = unitType;
				playerOwner = unitType.unit.owner.playerNumber;
			}
			public double GetF(){
				// F rises with heuristic value and falls with path length and mana.
				// chainManaUsed/3 is integer division, so 5 mana costs 1, not 1.67.
				return H - G - chainManaUsed/3;
			}

			public void CalculateG() {
				if(parent == null){
					this.G = 0;
					return;
				}
	
				this.G = distanceFromStart;

			}

			public int GetX(){
				return locationDetails.tileX;
			}
			public int GetY(){
				return locationDetails.tileY;
			}

			public int GetUniquePosition(){
				// Packs x and y into one key. It stays unique only while x is below 512.
				return GetX()+512*GetY();
			}
			public void AddManaUsed(int manaUsed){
				// Both totals rise together. Local mana marks spending at this step, and chain
				// mana is what gets checked against the player's mana.
				localManaUsed += manaUsed;
				chainManaUsed += manaUsed;
			}
		}

	}
}
