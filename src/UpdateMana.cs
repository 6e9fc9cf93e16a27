using UnityEngine;

public class UpdateMana : MonoBehaviour 
{
	public GUIText mana;
	
	public GameState gs;
	public GameController gc;
	
	// Update is called once per frame
	void Update () 
	{
		// The mana count is hidden while story text is shown.
		if(!gc.storyTextMode)
		{
			mana.text = gs.currentPlayerMana.ToString();
		}
		else
		{
			mana.text = string.Empty;
		}
	}
}
