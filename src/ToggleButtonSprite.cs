/*
 * Shows a sprite button whose frame tracks whether the music source is playing, with a hover frame
 * and tooltip on mouseover. Clicks pass the action string to the game controller and then re-read
 * the music state; after game over the button stops taking input.
 */
using UnityEngine;

public class ToggleButtonSprite : MonoBehaviour 
{
	public OTSprite button;
	public enum buttonFrame 
	{
		active,
		over,
		disabled,
	}
	string buttonState;
	public GameController gc;
	public string action;
	public string toolTip;
	public MusicManager musicManager;
	
	void Start() 
	{
		button.onMouseExitOT = onMouseExitOT;
		SetState();
	}
	
	public void OnInput(OTObject owner)
	{
		if (Input.GetMouseButtonDown(0))
		{
			gc.HandleGUIButtonClick(action);
			SetState();
		}
	}
	
	void Update()
	{
		if (gc.gameOver)
		{
			button.frameIndex = (int) buttonFrame.disabled;
			buttonState = "disabled";
			button.registerInput = false;
		}
		else if (OT.Over(button))
		{
			// Hover frame appears only in the enabled state; the disabled frame stays shown,
			// though clicks still register.
			if (buttonState == "enabled")
			{
				button.frameIndex = (int) buttonFrame.over;
			}
			gc.UpdateTooltip(toolTip);
		}
		else
		{
			SetState();
		}
	}
	
	private void onMouseExitOT(OTObject owner)
	{
		gc.UpdateTooltip(string.Empty);
	}
	
	public void SetState()
	{
		if (musicManager.source.audio.isPlaying)
		{
			button.frameIndex = (int) buttonFrame.active;
			buttonState = "enabled";
			button.registerInput = true;
			button.onInput = OnInput;
		}
		else
		{
			button.frameIndex = (int) buttonFrame.disabled;
			buttonState = "disabled";
			button.registerInput = true;
			button.onInput = OnInput;
		}
	}
}
