/*
 * Subscribes to GameController's pause event while alive. During a pause it disables this object's
 * mesh collider so the object cannot be clicked, then restores it as a trigger when play resumes.
 */
using UnityEngine;

public class PauseHandler : MonoBehaviour {

	// Use this for initialization
	void Start () {
        GameController.onGamePause += Pause;
	}
    void OnDestroy() {
        GameController.onGamePause -= Pause;
    }

	public void Pause (bool pause) {
        MeshCollider mc = GetComponent<MeshCollider>();
        if (pause) {
            // remove mouse-ability
            mc.isTrigger = false;
            mc.enabled = false;
        }
        else {
            // make clickable
            mc.isTrigger = true;
            mc.enabled = true;
        }
    }

}
