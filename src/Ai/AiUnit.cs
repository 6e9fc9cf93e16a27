/*
 * Wraps a board space and the unit object found on it by the name "Unit:x-y", built from the
 * space's coordinates. isValid records whether that object exists, and GetTag and isEnabled depend
 * on it. Coordinates and owner data come straight from the stored location and the owning
 * AiPlayer. move turns a target square into a TurnEvent.
 */
using UnityEngine;

namespace Ai{
	public class AiUnit{
		public GameSpace space;
		public LocationDetails details;
		public GameObject unit;
		public bool isValid;
		public UnitManager unitManager;
		public AiPlayer owner;
		public bool isTransformed;
		private UnitStatus unitStatus;
		public AiUnit(){}
		public AiUnit(UnitManager unitManager, AiPlayer owner, GameObject gameLocation){
			setup(unitManager, owner, gameLocation);
		}
		/// <summary>
		/// Shared by both constructors. AiSimUnit calls it for an empty spawn tile, so it ends with
		/// isValid false and unitStatus unset.
		/// </summary>
		public void setup(UnitManager unitManager, AiPlayer owner, GameObject gameLocation) {
			this.owner = owner;
			this.unitManager = unitManager;
			space = gameLocation.GetComponent<GameSpace>();
			details = space.GetLocationInformation();

			unit = GameObject.Find("Unit:"+details.tileX+"-"+details.tileY);
			if(unit == null){
				isValid = false;
				return;
			}
			unitStatus = unit.GetComponent<UnitStatus>();
			isValid = true;
		}

		public virtual string GetTag(){
			if(!isValid)return null;
			return unit.tag;
		}
		/// <summary>
		/// unitStatus is only set for a valid unit, so callers must check isValid first, as
		/// FindBestUnitActions does through short-circuiting.
		/// </summary>
		public bool isEnabled(){
			return unitStatus.enabled;
		}
		public int GetX(){
			return details.tileX;
		}
		public int GetY(){
			return details.tileY;
		}
		public int GetOwnerNumber(){
			return owner.playerNumber;
		}

		public string GetOwnerTag(){
			return owner.ownerTag;
		}

		public TurnEvent move(Move move){
			TurnEvent turnEvent = new TurnEvent();
			turnEvent.fromX = GetX();
			turnEvent.fromY = GetY();
			turnEvent.toX = move.moveX;
			turnEvent.toY = move.moveY;
			turnEvent.playerNumber = GetOwnerNumber();
			GameObject bestSpace = GameObject.Find("GL:"+move.moveX+"-"+move.moveY);
			GameObject toUnit = GameObject.Find("Unit:"+move.moveX+"-"+move.moveY);
			GameSpace toSpace = bestSpace.GetComponent<GameSpace>();
			LocationDetails toDetails = toSpace.GetLocationInformation();
			// A relic on the target comes first. Otherwise the unit moves onto an empty tile or attacks
			// the unit there.
			if(toDetails.hasRelic){
				turnEvent.action = (int)TurnEvent.eventType.relic;
			} else if(toUnit == null){
				turnEvent.action = (int)TurnEvent.eventType.move;
			} else {
				turnEvent.action = (int)TurnEvent.eventType.attack;
				// Only attack events carry the attacker's tag.
				turnEvent.unitType = GetTag();
			}
			return turnEvent;


		}
	}

}
