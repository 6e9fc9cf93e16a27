/*
 * Makes a main-menu sprite act as a button that shows its over frame while hovered and opens a
 * fixed web page in the browser on a left click.
 */
using UnityEngine;

/// <summary>
/// Kickstarter button in main menu.
/// </summary>
public class KickstarterButtonSprite : MonoBehaviour {

	public enum buttonFrame{ active=0, over=1 };
	
	public OTSprite button;
	public MainMenu mm;
	private void Start(){
		button.onInput = OnInput;
		button.frameIndex = (int)buttonFrame.active;
	}
	
	public void TurnOnInput(){
		button.frameIndex = (int)buttonFrame.active;
		button.registerInput = true;
		button.onInput = OnInput;
	}
	
	public void TurnOffInput(){
		button.registerInput = false;
	}
	public void OnInput(OTObject owner){
		if(Input.GetMouseButtonDown(0)){
			Application.OpenURL("http://campaign.example/game");
		}
	}
	private void Update(){
		// When a MainMenu is set, hover updates pause while it reports isMoving, so the last frame
		// is kept; with no MainMenu, hover always updates.
		if(mm != null){
			if(!mm.isMoving){
				if(OT.Over(button)){
					button.frameIndex = (int)buttonFrame.over;
				}else{
					button.frameIndex = (int)buttonFrame.active;
				}
			}
		}else{
			if(OT.Over(button)){
				button.frameIndex = (int)buttonFrame.over;
			}else{
				button.frameIndex = (int)buttonFrame.active;
			}
		}
	}
}
