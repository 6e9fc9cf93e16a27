using UnityEngine;

public class ScrollingCloud : MonoBehaviour {

	public OTSprite cloudSprite;
	public float speed;
	public bool moveRight = true;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		
		float xAxis = ((OTSprite)cloudSprite).transform.position.x;
		
		if(moveRight) {
			xAxis += speed;
		}
		else {
			xAxis -= speed;
		}
		
		((OTSprite)cloudSprite).position = new Vector2(xAxis, ((OTSprite)cloudSprite).transform.position.y);
	}
}
