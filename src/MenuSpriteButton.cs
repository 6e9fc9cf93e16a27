/*
 * Swaps a menu sprite between its normal and hover frames as the pointer moves over it. This
 * happens only while the main menu view is not moving, so the frame stays fixed during screen
 * transitions.
 */
using UnityEngine;

public class MenuSpriteButton : MonoBehaviour {


    public OTSprite button;
    public MainMenu mm;
    public string action;


    public enum buttonFrame
    {

        active,
        over
    }

    // Use this for initialization
    void Start()
    {
        button.frameIndex = (int)MenuSpriteButton.buttonFrame.active;
    }
	
	// Update is called once per frame
	void Update () {
        if (!mm.isMoving)
        {
            if (OT.Over(button))
            {
                button.frameIndex = (int)MenuSpriteButton.buttonFrame.over;
            } else
            {
                button.frameIndex = (int)MenuSpriteButton.buttonFrame.active;
            }
        }
	}

    
}
