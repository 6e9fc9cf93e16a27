/*
 * Drives a sprite button that toggles the main menu music and shows whether it is playing.
 * SetState chooses the active or disabled frame from mm.audio.isPlaying and hooks OnInput, which
 * toggles the music on a left click. Update shows the hover frame over an enabled button and
 * otherwise reapplies SetState every frame.
 */
using UnityEngine;

public class MenuMusicButtonToggleSprite : MonoBehaviour {


    public OTSprite button;
    private string buttonState;
    public MainMenu mm;


    /// <summary>
    /// The values are cast to the sprite's frame indices 0, 1 and 2, so their order must match the
    /// sprite sheet.
    /// </summary>
    public enum buttonFrame
    {
        active,
        over, 
        disabled
    }

    public void OnInput(OTObject owner) {
        if (Input.GetMouseButtonDown(0))
        {
            mm.ToggleMusic();
            this.SetState();
        }
    }

    void Update(){
           if (OT.Over(button))
           { 
               if ( buttonState == "enabled" )
                    button.frameIndex = (int)MenuMusicButtonToggleSprite.buttonFrame.over;
           }
           else
           {
               this.SetState();
           }
       }

    public void SetState() {
        if ( mm.audio.isPlaying ) {
            button.frameIndex = (int)MenuMusicButtonToggleSprite.buttonFrame.active;
            buttonState = "enabled";
            button.registerInput = true;
            button.onInput = OnInput;
        } else {
            button.frameIndex = (int)MenuMusicButtonToggleSprite.buttonFrame.disabled;
            buttonState = "disabled";
            button.registerInput = true;
            button.onInput = OnInput;
        }
    }

  
}
