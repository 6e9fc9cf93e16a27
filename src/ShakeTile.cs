/*
 * Draws test buttons that trigger sprite effects through iTween and Orthello tweens, and switches
 * to a fixed results screen once scoring starts. The tile-destroy path is a chain: a shake tween
 * calls back into Tilefall, which moves the tile down and sets a flag that Update reads each frame
 * to fade it out. Once DoScore sets stats, OnGUI draws only the results labels and no longer shows
 * the buttons.
 */
using UnityEngine;

public class ShakeTile : MonoBehaviour {
	public GameObject tile;
	private bool tileIsFalling;
	/// <summary>
	/// Captured in Start and restored by Reset Tile to undo Tilefall's 40-unit drop.
	/// </summary>
	public Vector3 originalPos;
	public OTAnimatingSprite unit;
	private bool isTransformed;
	private bool stats;
	public OTSprite statsPanel;
	public GUISkin statsLabelSkin;
	public GUISkin statsHeaderSkin;

	void Start () {

		tileIsFalling = false;
		originalPos = tile.transform.position;
	}
	void OnGUI(){
		if(!stats){
			if(GUI.Button(new Rect(100,80,200,40),"Play Leaves Animation")){
				PlayUnitDeathLeaves();
			}
			if(GUI.Button(new Rect(300,80,200,40),"Transform Druid")){
				TransformDruid();
			}
			if(GUI.Button(new Rect(500,80,200,40),"Destroy Tile")){
				// After the 1.5 second shake, iTween invokes Tilefall by name on this object, so
				// that string must match the method name.
				iTween.ShakeRotation(tile,iTween.Hash("z",4f,"time",1.5f,"onComplete","Tilefall","onCompleteTarget",gameObject));
			}
			if(GUI.Button(new Rect(700,80,200,40),"Animate Score")){
				DoScore();
			}
			if(GUI.Button(new Rect(412,0,200,40),"Reset Tile")){
				tile.transform.position = originalPos;
				OTSprite fadedTile = tile.GetComponent<OTSprite>();
				fadedTile.alpha = 1f;
			}
		}else{
			GUI.skin = statsHeaderSkin;
			GUI.Label(new Rect(Screen.width/2-200,156,400,80),"Yellow Wins!");
			GUI.skin = statsLabelSkin;
			GUI.Label(new Rect(130,226,300,30),"Elapsed Time: 10:99");
			GUI.Label(new Rect(410,226,200,30),"Yellow");
			GUI.Label(new Rect(528,226,200,30),"Yellow");
			GUI.Label(new Rect(644,226,200,30),"Yellow");
			GUI.Label(new Rect(762,226,200,30),"Yellow");
			GUI.Label(new Rect(130,263,200,30),"Turns Played");
			GUI.Label(new Rect(130,304,200,30),"Mana Generated");
			GUI.Label(new Rect(130,342,200,30),"Mana Spent");
			GUI.Label(new Rect(130,380,200,30),"Unspent Mana");
			GUI.Label(new Rect(130,418,200,30),"New Units Placed");
			GUI.Label(new Rect(130,456,200,30),"Units Captured");
			GUI.Label(new Rect(130,494,200,30),"Animal Transforms");
			GUI.Label(new Rect(130,532,200,30),"XP Earned");
			GUI.Label(new Rect(130,570,200,30),"Trisks Earned");
		}
	}
	void Tilefall(){
		Vector3 newPosition = tile.transform.position;
		// The 1 second move runs at the same time as the per-frame fade that the flag starts in
		// Update.
		newPosition.y -= 40f;
		iTween.MoveTo(tile,newPosition,1f);
		tileIsFalling = true;
	}
	void Update(){
		if(tileIsFalling){
			OTSprite fadedTile = tile.GetComponent<OTSprite>();
			// The fade steps by frame rather than by time: from alpha 1, seven steps reach -0.05,
			// and the next frame clamps it to 0 and clears the flag.
			if(fadedTile.alpha >0){
				fadedTile.alpha -= 0.15f;
			}else{
				tileIsFalling = false;
				fadedTile.alpha = 0;
			}
		}
	}
	void DoScore(){
		int triskNum = 1;
		float xpos = -86;
		float ypos = 202;
		stats = true;
		statsPanel.alpha = 1;
		for(int i=1;i<4;i++){
			// The three sprites sit at x -86, -6 and 74, with y 202.
			OTSprite bling = OT.CreateSpriteAt("TriskBling",new Vector2(xpos,ypos));
			
			// Each bling fades in over 0.5s, then fades out over 1s after a 2.5s wait and is
			// destroyed, while a 3.5s rotation runs alongside it.
			new OTTween(bling,0.5f,OTEasing.Linear)
				.Tween("alpha",1f,OTEasing.Linear)
				.OnFinish((OTTween tween)=>{
					new OTTween(bling,1f,OTEasing.Linear)
					.Tween("alpha",0,OTEasing.Linear)
					.Wait(2.5f)
					.OnFinish((OTTween dtween)=>{
						Destroy(bling);
					});
				});
			new OTTween(bling,3.5f,OTEasing.Linear).Tween("rotation",-130f,OTEasing.Linear);
			OTSprite triskScore = OT.CreateSpriteAt("TriskScore",new Vector2(xpos,ypos));
			// With triskNum at 1, only the first sprite gets frame 0.
			if(triskNum >= i){
				triskScore.frameIndex = 0;
			}else{	
				triskScore.frameIndex = 1;
			}
			// The score sprites fade in and stay; nothing here removes them.
			new OTTween(triskScore,1f,OTEasing.Linear).Tween("alpha",1f,OTEasing.Linear).Wait(0.3f);

			xpos += 80;
		}
	}
	void TransformDruid(){
		// The flag alternates the two branches, and the backward branch reverses the same 4 by 7
		// offset, so pressing twice returns the unit to where it started.
		if(!isTransformed){
			//do animation
			unit.Play("TransformToAnimal");
			Vector2 newpos = unit.position;
			newpos.y -= 7f;
			newpos.x -= 4f;
			new OTTween(unit,0.35f,OTEasing.Linear)
				.Tween("position",newpos,OTEasing.SineOut);
			isTransformed = true;
		}else{
			unit.PlayOnceBackward("TransformToAnimal");
			Vector2 newpos = unit.position;
			newpos.y += 7f;
			newpos.x += 4f;
			new OTTween(unit,0.35f,OTEasing.Linear)
				.Tween("position",newpos,OTEasing.SineOut);
			isTransformed = false;
		}
	}
	void PlayUnitDeathLeaves(){
		int direction;
		// Leaves spawn at the tile sprite's position, not at the unit's.
		OTSprite unitSprite = tile.GetComponent<OTSprite>();
		// Integer Random.Range excludes its maximum, giving 8 to 29 leaves; the later integer
		// ranges likewise stop one below their upper bound.
		float totalLeaves = Mathf.FloorToInt(Random.Range(8,30));
		for(int i = 0;i<totalLeaves;i++){
			// Even-indexed leaves go right and odd-indexed leaves go left, which splits them
			// nearly evenly.
			if(i%2==0){
				direction = 1;
			}else{
				direction = -1;
			}
			OTSprite leafSprite = OT.CreateSpriteAt("Leaves",unitSprite.position);
			leafSprite.rotation = Mathf.Floor(Random.Range(0,60));
			leafSprite.depth = -100;
			leafSprite.frameIndex = Mathf.FloorToInt(Random.Range(0,5));
			Vector2 newPosition = leafSprite.position;
			newPosition.y += Mathf.Floor(Random.Range(10,90));
			float xDistance = Mathf.Floor(Random.Range(10,90));
			float xOffset = direction*xDistance;
			newPosition.x += xOffset;
			// Each leaf bursts up and sideways for 0.3s, then falls 60 to 89 units over 1.8s and
			// is destroyed. For example, a leaf at odd index 1 with an xDistance of 50 moves 50
			// units left.
			new OTTween(leafSprite,0.3f,OTEasing.Linear).Tween("position",newPosition,OTEasing.SineOut).OnFinish((OTTween tween)=>{
				Vector2 newFallPos = leafSprite.position;
				newFallPos.y -= Mathf.Floor(Random.Range(60,90));
				new OTTween(leafSprite,1.8f,OTEasing.Linear).Tween("position",newFallPos,OTEasing.Linear).OnFinish((OTTween mytween)=>{
					Destroy(leafSprite);
				});
			});
		}
	}
}
