/*
 * Drives one context-action button for the selected unit. Each frame it picks the sprite frame and
 * clickability from the game state, and while hovered it shows a tooltip naming the unit's animal.
 * Clicks are forwarded to the game controller with the button's action string. SetState alone
 * decides enabled or disabled, and Start, Update and OnInput all call it.
 */
using UnityEngine;

public class AnimalContextButton : MonoBehaviour {
	public OTSprite button;
	public enum buttonFrame {active, over, disabled}
	/// <summary>
	/// Holds either "enabled" or "disabled"; Update shows the hover frame only when it is
	/// "enabled".
	/// </summary>
	string buttonState;
	public GameController gc;
	public string action;
	public int actionCost;
	public string toolTip;

	// Use this for initialization
	void Start () {
		button.onMouseExitOT = onMouseExitOT;
		SetState();
	}

	void Update () {
		if (OT.Over(button)) {
			if (buttonState == "enabled") {
		  	// The frame is the state offset plus the animal's block start, e.g. hovering over a
		  	// Striker gives 1 + 9 = 10.
		  	button.frameIndex = (int)buttonFrame.over + GetFrameForAnimal(gc.gameState.selectedType);
			}
			// Picks the article, so the word "animal" in toolTip becomes "an Eagle" or "a"
			// followed by the animal name.
			if (gc.unitManager.GetAnimalForUnit(gc.gameState.selectedType) == "Eagle") {
				gc.UpdateTooltip(toolTip.Replace("animal", "an Eagle"));
			} else {
				gc.UpdateTooltip(toolTip.Replace("animal", "a " + gc.unitManager.GetAnimalForUnit(gc.gameState.selectedType)));
			}
		} else {
		  SetState();
		}
	}

	public void OnInput(OTObject owner) {
		// only respond to clicks if the buttonFrame is not disabled
		if (Input.GetMouseButtonDown(0)) { 
			gc.HandleGUIButtonClick(action);
			// Re-evaluated after the click, because the action may have changed mana or the
			// selection.
			SetState();
		}
	}

	void onMouseExitOT(OTObject owner) {
		gc.UpdateTooltip(string.Empty);
	}

	public void SetState(){
		if (gc.gameState.selectedType.Contains("Walker")) {
			actionCost = 5;
		} else {
			actionCost = 10;
		}

		// Enabling needs enough mana, a selected unit that is not upgraded, and an unpaused game;
		// a Walker costs 5 mana, any other type 10.
		if (gc.gameState.currentPlayerMana >= actionCost && gc.gameState.unitSelected && !gc.gameState.selectedIsUpgraded && !gc.isPaused) {
			if (gc.gameState.selectedType.Contains("Striker") && gc.gameState.selectedUnitActions < gc.unitManager.strikerMove) {
				button.frameIndex = (int)buttonFrame.disabled + GetFrameForAnimal(gc.gameState.selectedType);
				buttonState = "disabled";
				button.registerInput = false;
			} else {
				button.frameIndex = (int)buttonFrame.active + GetFrameForAnimal(gc.gameState.selectedType);
				buttonState = "enabled";
				button.registerInput = true;
				button.onInput = OnInput;
			}
		} else {
			button.frameIndex = (int)buttonFrame.disabled + GetFrameForAnimal(gc.gameState.selectedType);
			buttonState = "disabled";
			button.registerInput = false;
		}

		// Applied last, so during the AI's turn the button is disabled whatever the checks above
		// decided.
		if (gc.isAITurn) {
			button.frameIndex = (int)buttonFrame.disabled + GetFrameForAnimal(gc.gameState.selectedType);
			buttonState = "disabled";
			button.registerInput = false;
		}
	}

	int GetFrameForAnimal(string animal){
		if (animal.Contains ("Guardian")) {
			return 3;
		} else if (animal.Contains ("Hunter")) {
			return 6;
		} else if (animal.Contains ("Striker")) {
			return 9;
		} else if (animal.Contains ("Walker")) {
			return 12;
		} else {
			return 0;
		}
	}
}
