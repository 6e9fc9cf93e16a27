/*
 * Holds the shared per-match state that other components read: the turn, the current player's
 * mana, which placement or alteration mode is armed, and the selected unit's details, with Reset
 * dropping the mode flags and selection data between actions.
 */
using UnityEngine;
using System.Collections;

public class BoardForgeState : MonoBehaviour
{
	public int turn = 0;
	public int currentPlayerMana = 0;
	public bool addBridgeSelect = false;
	public bool addUnitSelect = false;
	public string addUnitType;
	public bool alterLandSelect = false;
	public bool alterObstacleSelect = false;
	public bool landStealSelect = false;
	public string currentPlayerTagColor = string.Empty;
	public string firstPlayerColor = string.Empty;
	public bool unitSelected = false;
	public int selectedX = 0;
	public int selectedY = 0;
	public int selectedMoveRange = 0;
	public int selectedShotRange = 0;
	public int selectedOwner = 0;
	public string selectedType;
	public bool selectedIsUpgraded = false;
	public int selectedUnitActions = 0;
	public ArrayList selectionTargetMoves;

	/// <summary>
	/// Creates the move-target list; Reset calls Clear on it, so Awake must have run before any
	/// Reset.
	/// </summary>
	void Awake ()
	{
		currentPlayerMana = 0;
		selectionTargetMoves = new ArrayList ();
	}

	void Update ()
	{
		
	}
	
	/// <summary>
	/// Leaves turn, mana, player colours, selectedX, selectedY and selectedOwner untouched;
	/// selectedType becomes empty rather than null, so Contains checks on it, as in the context
	/// buttons, still have a string to test.
	/// </summary>
	public void Reset ()
	{
		addBridgeSelect = false;
		addUnitSelect = false;
		addUnitType = string.Empty;
		alterLandSelect = false;
		alterObstacleSelect = false;
		landStealSelect = false;
		unitSelected = false;
		selectedMoveRange = 0;
		selectedShotRange = 0;
		selectedType = string.Empty;
		selectedUnitActions = 0;
		selectedIsUpgraded = false;
		selectionTargetMoves.Clear ();
	}
}
