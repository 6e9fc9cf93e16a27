/*
 * Splash sequence: fades the logo in over 0.8 seconds, waits 3.5 seconds, fades the camera out
 * over one second, then loads the main menu.
 */
using UnityEngine;
using System.Collections;

public class BRARIMEXScreen : MonoBehaviour 
{
	public OTSprite tsglogo;
	// Use this for initialization
	void Start ()
	{
		OTTween tween = new OTTween(tsglogo, 0.8f, OTEasing.Linear);
		tween.Tween("alpha", 1f, OTEasing.Linear);
		tween.OnFinish((finishedTween)=> {
			StartCoroutine(HoldOnLogo());
		});
	}

	IEnumerator HoldOnLogo()
	{
		yield return new WaitForSeconds (3.5f);
		FadeScreen ();
	}
	
	void FadeScreen()
	{
		iTween.CameraFadeAdd ();
		// iTween invokes LoadScreen by name when the fade ends.
		iTween.CameraFadeTo(iTween.Hash(
			"amount", 1,
			"time", 1,
			"onComplete", "LoadScreen",
			"onCompleteTarget", this.gameObject
			));
	}
	
	void LoadScreen()
	{
		Application.LoadLevel ("MainMenu_scene");
	}
}
