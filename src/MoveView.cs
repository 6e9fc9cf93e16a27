/*
 * Slides the menu view to a fixed position for each named screen and tells the MainMenu when the
 * slide starts and ends. MoveToScreen starts a two-second iTween move. Its onStart and onComplete
 * callbacks call MovingStarted and DoneMoving on this object by name. DoneMoving then reports the
 * screen that MoveToScreen stored.
 */
using UnityEngine;

public class MoveView : MonoBehaviour {

    private string screen;
    public MainMenu mm;

    // Use this for initialization
	void Start () {
        screen = "mainmenu";
	}

    public void MoveToScreen( string screenTo ) {
        // An unknown name starts no tween, so neither callback fires, but screen is still updated.
        switch ( screenTo ) {
            case "mainmenu":
                iTween.MoveTo( gameObject, iTween.Hash( "x", 0, "y", 0, "time", 2, "onComplete", "DoneMoving", "onCompleteTarget", gameObject, "onStart", "MovingStarted", "onStartTarget", gameObject));
                break;
            case "campaign":
                iTween.MoveTo( gameObject, iTween.Hash( "x", 992, "y", -560, "time", 2, "onComplete", "DoneMoving", "onCompleteTarget", gameObject, "onStart", "MovingStarted", "onStartTarget", gameObject));
                break;
            case "singleskirmish":
                iTween.MoveTo( gameObject, iTween.Hash( "x", 837, "y", -1268, "time", 2, "onComplete", "DoneMoving", "onCompleteTarget", gameObject, "onStart", "MovingStarted", "onStartTarget", gameObject));
                break;
            case "credits":
                iTween.MoveTo( gameObject, iTween.Hash( "x", -280, "y", -1134, "time", 2, "onComplete", "DoneMoving", "onCompleteTarget", gameObject, "onStart", "MovingStarted", "onStartTarget", gameObject));
                break;
            case "multiskirmish":
                iTween.MoveTo( gameObject, iTween.Hash( "x", -882, "y", -730, "time", 2, "onComplete", "DoneMoving", "onCompleteTarget", gameObject, "onStart", "MovingStarted", "onStartTarget", gameObject));
                break;
            case "multitest":
                iTween.MoveTo( gameObject, iTween.Hash( "x", -882, "y", 0, "time", 2, "onComplete", "DoneMoving", "onCompleteTarget", gameObject, "onStart", "MovingStarted", "onStartTarget", gameObject));
                break;
        }
        // DoneMoving reads this later. A second call made during a slide changes which screen the
        // pending completion reports.
        screen = screenTo;
    }

    void MovingStarted() {
        mm.ViewMoveStarted();
    }

    void DoneMoving() {
        mm.ViewMoveDidComplete(screen);
    }
}
