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
		
		float xAxis = cloudSprite.transform.position.x;
		
		if(moveRight) {
			xAxis += speed;
		}
		else {
			xAxis -= speed;
		}
		
		cloudSprite.position = new Vector2(xAxis, cloudSprite.transform.position.y);
	}
}
