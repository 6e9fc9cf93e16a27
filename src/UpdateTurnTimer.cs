/*
 * While the game is running, shows the turn time in both the timer and its shadow. The main text
 * turns dim while announcing, and red below 11 seconds when a limit exists. At game over or during
 * startup both texts are hidden.
 */
using UnityEngine;

public class UpdateTurnTimer : MonoBehaviour 
{
	public GUIText timer;
	public GUIText timerShadow;
	public GameController gc;
	
	public Color redColor;
	public Color dimColor;
	
	// Update is called once per frame
	void Update () 
	{
		if(!gc.gameOver && !gc.startingUp)
		{
			float timeLimit = gc.GetTurnTimerLimit();
			float turnTime = gc.GetTurnTime();
			
			if(gc.announcing)
			{
				timer.material.color = dimColor;
			}
			else if(timeLimit > 0)
			{
				if(turnTime < 11)
				{
					timer.material.color = redColor;
				}
				else
				{
					timer.material.color = Color.white;
				}
			}
			else
			{
				timer.material.color = Color.white;
			}
			
			// For example, 125.7 seconds gives min 2 and sec 5; the one-digit second gets a
			// leading zero, giving "2:05".
			int min = (int)(turnTime / 60);
			int sec = (int)(turnTime % 60);
			
			if(sec.ToString().Length == 1)
			{
				timerShadow.text = min + ":0" + sec;
				timer.text = min + ":0" + sec;
			}
			else
			{
				timerShadow.text = min + ":" + sec;
				timer.text = min + ":" + sec;
			}
		}
		else
		{
			timer.enabled = false;
			timerShadow.enabled = false;
		}
	}
}
