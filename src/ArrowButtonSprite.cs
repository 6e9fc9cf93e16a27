/*
 * Makes a two-frame arrow button that highlights while the pointer is over it and, on a left
 * click, passes its action string to the main menu's ChangeMapDisplay.
 */
using UnityEngine;

public class ArrowButtonSprite : MonoBehaviour {
	public OTSprite button;
	public enum buttonFrame {active, over}
	public MainMenu mm;
	public string action;

	// Use this for initialization
	void Start () {
		button.onInput = OnInput;
		button.frameIndex = (int)buttonFrame.active;
	}

	public void OnInput(OTObject owner) {
		if (Input.GetMouseButtonDown(0)) {
			mm.ChangeMapDisplay(action);
		}
	}

	void Update () {
		if (OT.Over(button)) {
			button.frameIndex = (int)buttonFrame.over;
		} else {
			button.frameIndex = (int)buttonFrame.active;
		}
	}
}
