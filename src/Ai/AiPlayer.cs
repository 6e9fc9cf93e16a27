/*
 * Drives an AI player's turn. Play, while isTurnActive, has each enabled unit score its best A*
 * move chain through its AiUnitType, then queues the winner's TurnEvents in activeEvents for
 * controller.PlayAiEvents. When no unit yields events, the turn flag drops and SpawnUnits does one
 * of two things: it queues a spawn on the best free owned tile, or it ends the turn with
 * ChangeTurn(true).
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace Ai{
	public class AiPlayer : Player {
		public GameState gameState;
		public GameController controller;
		public UnitManager unitManager;
		public PlayerManager playerManager;
		public ArrayList activeEvents;
		public bool isTurnActive;
		private static Dictionary<string,int> unitValues;
		public AiPlayer(){
			isAi = true;
			activeEvents = new ArrayList();
		}
		/// <summary>
		/// Tags are matched by substring in the order Hunter, Guardian, Striker. Any other tag
		/// gives null, which both callers skip.
		/// </summary>
		public AiUnitType GetUnitType(AiUnit unit){
			string tag = unit.GetTag();
			if(tag.Contains ("Hunter")){
				return new AiHunter(controller);
			} else if(tag.Contains("Guardian")){
				return new AiGuardian(controller);
			} else if(tag.Contains("Striker")) {
				return new AiStriker(controller);
			}
			return null;
		}

		/// <summary>
		/// Each unit fills its own action list. The strict comparison lets the earliest of tied
		/// units win, and a unit with no move scores double.MinValue, so it is never chosen.
		/// </summary>
		public void FindBestUnitActions(ArrayList unitLocations) {
			//our best action is the one with the most "f"
			double bestTotalScore = double.MinValue;
			int bestUnitIndex = -1;
			ArrayList bestActions = new ArrayList();

			foreach(GameObject unitObject in unitLocations) {
				AiUnit unit = new AiUnit(unitManager, this, unitObject);
				if(!unit.isValid || !unit.isEnabled()) continue;
				ArrayList actions = new ArrayList ();
				//like a*, track the f
				double bestScore = double.MinValue;
				AiUnitType unitType = GetUnitType(unit);
				if(unitType == null)continue;
				unitType.SetUnit(unit);
				bestScore = unitType.DetermineBestAction(actions);
				//if the score is the highest, we want to save the index so it can be removed, and it is the temp max.
				if(bestScore > bestTotalScore){
					bestTotalScore = bestScore;
					bestActions = actions;
					bestUnitIndex = unitLocations.IndexOf(unitObject);
				}
			}
			if(bestUnitIndex == -1) return;
			// The winner is removed from the caller's list, and its events, already filled in by
			// DetermineBestAction, become the queue.
			unitLocations.RemoveAt(bestUnitIndex);
			activeEvents = bestActions;
		}


		public void Play(){
			if(!HasOpponents(playerManager)){
				return;
			}
			activeEvents = new ArrayList();
			//if the turn is active, we want toward the start, but we can call a*
			if(isTurnActive){
				FindBestUnitActions(unitManager.GetPlayerUnitLocations(this.color));
				// An empty queue means no unit could act, so the turn moves on to spawning.
				if(activeEvents.Count > 0){
		
					controller.PlayAiEvents(this);
					return;	
				}
				isTurnActive = false;
			}
			SpawnUnits();
		}

		public void SpawnUnits(){
			
			AiSimUnit bestUnitToSpawn = FindBestUnitToSpawn();
			if(bestUnitToSpawn == null){
				//ai doesn't want to or can't spawn anything
				controller.ChangeTurn(true);
				return;
			}
			activeEvents.Add(bestUnitToSpawn.GenerateSpawnEvent());
			controller.PlayAiEvents(this);
		}

		public AiSimUnit FindBestUnitToSpawn(){
			// The guardian cost gates every spawn and is checked before any tile is examined.
			if(controller.gameState.currentPlayerMana < controller.guardianCost){
				return null;
			}
			ArrayList units = new ArrayList(){"Hunter", "Guardian", "Striker"};
			AiSimUnit bestUnit = null;
			double bestScore = double.MinValue;
			ArrayList gameSpaces = new ArrayList();
			gameSpaces.AddRange(GameObject.FindGameObjectsWithTag(this.color + "Owner"));
			foreach(GameObject gameSpace in gameSpaces){
				GameSpace space = gameSpace.GetComponent<GameSpace>();
				LocationDetails details = space.GetLocationInformation();
				GameObject go = GameObject.Find("Unit:"+details.tileX+"-"+details.tileY);
				if(go != null) {
					continue;
				}

				foreach(string unitTag in units){
					// A continue inside this switch continues the enclosing foreach, so an
					// unaffordable type is skipped and the next type is tried.
					switch(unitTag){
						case "Hunter": 
							if(controller.gameState.currentPlayerMana < controller.hunterCost) continue;
						break;
						case "Guardian": 
							if(controller.gameState.currentPlayerMana < controller.guardianCost) continue;
						break;
						case "Striker":  
							if(controller.gameState.currentPlayerMana < controller.strikerCost) continue;
						break;
						default: 
							continue;
					}
					AiSimUnit spawnUnit = new AiSimUnit(unitManager, this, gameSpace, unitTag);

					ArrayList actions = new ArrayList();
					AiUnitType unitType = GetUnitType(spawnUnit);
					if(unitType == null)continue;
					unitType.SetUnit(spawnUnit);

					// Spots that an enemy could attack next turn are never used for spawning.
					if(unitType.CanBeAttacked(spawnUnit.GetX(), spawnUnit.GetY())) continue;

					// The candidate is scored by the best chain it would have from that tile, and
					// the filled action list is discarded. A candidate with no move never beats
					// double.MinValue, so it is never picked.
					double score = unitType.DetermineBestAction(actions);
					if(score > bestScore) {
						bestScore = score;
						bestUnit = spawnUnit;
					}

				}
			}
			return bestUnit;
		}

		public bool HasOpponents(PlayerManager playerManager){
			List<Player> players = playerManager.GetActivePlayers();

			//if we don't have more than 1 player, this is most likely a test, so dont loop endlessly and return false
			return players.Count > 1;
		}
	}
}
