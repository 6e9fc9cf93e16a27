using UnityEngine;

public class TileInfo : MonoBehaviour 
{
	/// <summary>
	/// Static so other scripts can set the text; Start resets textOn on each scene load.
	/// </summary>
	public static bool textOn = true;
	public static string message = string.Empty;
	
	// Use this for initialization
	void Start ()
	{
		textOn = true;
		guiText.text = string.Empty;
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (textOn) {
			guiText.enabled = true;
			guiText.text = message;
		}
		else{ 
			guiText.enabled = false;
			guiText.text = string.Empty;
		}
	}
}
