/*
 * Works like ButtonSprite, driving an OT sprite frame and tooltip each Update and forwarding its
 * action to the GameController on a left click, but enables itself only for a selected unit whose
 * type name contains "Walker".
 */
using UnityEngine;

public class ContextButtonSprite : MonoBehaviour
{
	public enum buttonFrame {
		active,
		over,
		disabled
	}
	
	public OTSprite button;
	private string buttonState;
	public GameController gc;
	public string action;
	public int actionCost = 0;
	public string toolTip;

	// Use this for initialization
	void Start ()
	{
		button.onMouseExitOT = onMouseExitOT;
		SetState();
	}
	
	public void OnInput (OTObject owner)
	{
		if (Input.GetMouseButtonDown(0)) {
			gc.HandleGUIButtonClick(action);
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (gc.gameOver) {
			button.frameIndex = (int)buttonFrame.disabled;
			buttonState = "disabled";
			button.registerInput = false;
		}
		else if (OT.Over(button)) {
			if (buttonState == "enabled") {
				button.frameIndex = (int)buttonFrame.over;
			}
			gc.UpdateTooltip(toolTip);
		}
		else {
			SetState();
		}
	}
	
	private void onMouseExitOT (OTObject owner)
	{
		gc.UpdateTooltip(string.Empty);
	}

	public void SetState ()
	{
		// Example: mana 3, cost 2, a selected type containing "Walker" and no pause gives enabled;
		// with mana 1 the same button is disabled.
		if (gc.gameState.currentPlayerMana >= actionCost && gc.gameState.selectedType.Contains("Walker") && !gc.isPaused) {
			button.frameIndex = (int)buttonFrame.active;
			buttonState = "enabled";
			button.registerInput = true;
			button.onInput = OnInput;
		}
		else {
			button.frameIndex = (int)buttonFrame.disabled;
			buttonState = "disabled";
			button.registerInput = false;
		}
		// Applied after the first check, so the AI's turn disables the button whatever the mana or
		// selection.
		if (gc.isAITurn) {
			button.frameIndex = (int)buttonFrame.disabled;
			buttonState = "disabled";
			button.registerInput = false;
		}
	}
}
