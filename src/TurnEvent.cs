/*
 * Component holding one turn action's data: ID, from/to coordinates, player, action code and unit
 * type, with an enum listing event kinds.
 */
using UnityEngine;

public class TurnEvent : MonoBehaviour
{
	
	public enum eventType
	{
		move,
		attack,
		fly,
		shoot,
		relic,
		bridge,
		addUnit,
		toAnimal,
		fromAnimal,
		castLand,
		castObstacle,
		castLandSteal,
		changeTurn
	}
	
	public string eventID;
	public int fromX;
	public int fromY;
	public int toX;
	public int toY;
	public int playerNumber;
	public int action;
	public string unitType;
	
	public void Start()
	{
		print("new Turn Event");
	}
	
}
