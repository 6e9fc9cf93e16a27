using UnityEngine;
using System.Collections;
using MiniJSON;
using System.Collections.Generic;

/// <summary>
/// Holds the current turn and selection state read by the game controller.
/// </summary>
public class GameState : MonoBehaviour {
	//a shell of ways to store/retrieve gamestates for save games, remakes, and saved hordes.

	public int turn;
	public int currentPlayerMana;
	public string currentPlayerTagColor = string.Empty;
	public string firstPlayerColor = string.Empty;

	//Control variables used in GameController calculations
	public int selectedX;
	public int selectedY;
	public int selectedMoveRange;
	public int selectedShotRange;
	public int selectedOwner;
	public string selectedType;
	public bool selectedIsUpgraded;
	public int selectedUnitActions;

	//Control variables used to determine what player can do
	public bool addBridgeSelect;
	public bool addUnitSelect;
	public string addUnitType;
	public bool alterLandSelect;
	public bool alterObstacleSelect;
	public bool landStealSelect;
	//Property variables used to track if state of Unit selection.
	public bool unitSelected;

	//A collection of squares to move to or attack
	public ArrayList selectionTargetMoves;

	void Awake(){
		// The list is created here, so Reset before Awake would throw.
		selectionTargetMoves = new ArrayList ();
		currentPlayerMana = 0;
	}
	
	// Update is called once per frame
	void Update () {
	}

	/// <summary>
	/// Clears selection and action modes between actions; turn, mana, colours and the selected
	/// coordinates and owner are kept.
	/// </summary>
	public void Reset(){
		this.addBridgeSelect = false;
		this.addUnitSelect = false;
		this.addUnitType = string.Empty;
		this.alterLandSelect = false;
		this.alterObstacleSelect = false;
		this.landStealSelect = false;
		this.unitSelected = false;
		this.selectedMoveRange = 0;
		this.selectedShotRange = 0;
		this.selectedType = string.Empty;
		this.selectedUnitActions = 0;
		this.selectedIsUpgraded = false;
		this.selectionTargetMoves.Clear();
	}

	/// <summary>
	/// Only turn and the two colours are written; selection and mana are not saved, so loading
	/// resumes with no selection.
	/// </summary>
	public string Save (){
		Dictionary<string, object> toSave = new Dictionary<string, object>();
		toSave.Add ("turn", this.turn);
		toSave.Add ("currentPlayerTagColor", this.currentPlayerTagColor);
		toSave.Add ("firstPlayerColor", this.firstPlayerColor);
		return Json.Serialize(toSave);
	}
}
