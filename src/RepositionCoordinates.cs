using UnityEngine;

public class RepositionCoordinates : MonoBehaviour {
	
	private OTView myView;
	public GUIText info;
	
	public GameController gc;

	// Use this for initialization
	void Start () {
		myView = GameObject.Find("View").GetComponent<OTView>();
		
		int offset = Screen.width / 2 * -1;
		int yAxis = Screen.height / 2;
		
		myView.position = new Vector2(offset, yAxis);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
