/*
 * Each frame copies the sibling UnitStatus's action count into a private flag and parses the
 * object's name into grid coordinates. When these match GameState's selected cell, it logs the
 * count and moves actionText onto the unit. OnGUI tests the flag but draws nothing.
 */
using UnityEngine;
using System;

public class UnitMoveCounter : MonoBehaviour 
{
	private int moves;
	private bool enabled;
	
	public GUIText actionText;
	public GameState gs;
	
	// Use this for initialization
	void Start () 
	{

	}
	
	// Update is called once per frame
	void Update () 
	{
		UnitStatus theStatus = GetComponent<UnitStatus>();
		moves = theStatus.actions;

		if(moves > 0)
		{
			enabled = true;
		}
		else
		{
			enabled = false;
		}
		
		// Expects a name of the form "Unit:x-y"; any other shape throws at the split indexing or
		// at the integer conversion.
		string[] parsedName = this.name.Split(':');
		string removeHeader = parsedName[1];
		string[] removeDelim = removeHeader.Split('-');
		int localX = Convert.ToInt32(removeDelim[0]);
		int localY = Convert.ToInt32(removeDelim[1]);
		if(localX == gs.selectedX && localY == gs.selectedY)
		{
			print("I have " + theStatus.actions + " actions left");
			actionText.transform.position = new Vector3(this.transform.position.x, 
															this.transform.position.y,
															this.transform.position.z);
		}

	}
	
	void OnGUI()
	{
		if(enabled)
		{

		}
	}
}
