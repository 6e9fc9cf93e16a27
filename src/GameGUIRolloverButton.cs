/*
 * Makes an OTSprite act as a button that shows its over frame while hovered and, on a left click,
 * passes its action string to the GameController.
 */
using UnityEngine;

public class GameGUIRolloverButton : MonoBehaviour {
	public enum buttonFrame{ active=0, over=1 };

	public OTSprite button;
	public GameController gc;
	public string action;
	private void Start(){
		button.onInput = OnInput;
		button.frameIndex = (int)buttonFrame.active;
	}

	public void TurnOnInput(){
		button.frameIndex = (int)buttonFrame.active;
		button.registerInput = true;
		button.onInput = OnInput;
	}

	/// <summary>
	/// This only stops input registration, and Update still swaps the hover frame.
	/// </summary>
	public void TurnOffInput(){
		button.registerInput = false;
	}
	public void OnInput(OTObject owner){
		if(Input.GetMouseButtonDown(0)){
			gc.HandleGUIButtonClick(action);	
		}
	}
	private void Update(){
		if(OT.Over(button)){
			button.frameIndex = (int)buttonFrame.over;
		}else{
			button.frameIndex = (int)buttonFrame.active;
		}
	}
}
