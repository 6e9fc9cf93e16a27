using UnityEngine;

namespace Ai{
	/// <summary>
	/// A not-yet-spawned unit used to score spawn spaces. Its tag is given, not read from a unit
	/// object.
	/// </summary>
	public class AiSimUnit : AiUnit {
		public string tag;
		//should be a hatching unit, e.g. a unit with no current status
		public AiSimUnit(UnitManager unitManager, AiPlayer owner, GameObject gameLocation, string unitTag){
			setup(unitManager, owner, gameLocation);
			tag = unitTag;
		}

		public override string GetTag(){
			return tag;
		}

		public TurnEvent GenerateSpawnEvent(){
			return new TurnEvent(){ action = (int)TurnEvent.eventType.addUnit, unitType = GetTag(), fromX = GetX(), fromY = GetY(), playerNumber = GetOwnerNumber()};
		}
	}
}
