using UnityEngine;

/// <summary>
/// Land tile sprite. creates a tile sprite at a specific tile depth to give it a 3d layered effect
/// </summary>
public class LandTileSprite : MonoBehaviour {
	private OTSprite tileSprite;
	// copy of the game space we attach ourselves to. not currently used.
	private GameSpace location;

	/// <summary>
	/// Initializes a new instance of the <see cref="LandTileSprite"/> class.
	/// </summary>
	/// <param name="prototype">Prototype.</param>
	/// <param name="position">Position.</param>
	public LandTileSprite(string prototype, Vector2 position){
		if(prototype == string.Empty){
			// An empty prototype falls back to the light tile.
			prototype = "LightTile";
		}
		tileSprite = OT.CreateSpriteAt(prototype,position);
		// Ignores input so clicks reach the space underneath.
		tileSprite.registerInput = false;
		tileSprite.depth = -10;
	}
	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
	}

}
