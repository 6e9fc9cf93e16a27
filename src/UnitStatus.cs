using UnityEngine;

/// <summary>
/// This field hides MonoBehaviour.enabled. UnitManager uses it as the flag for whether the unit can
/// act this turn.
/// </summary>
public class UnitStatus : MonoBehaviour 
{
	//Who I am
	public bool selected;
	public bool enabled;
	
	//What I've done
	public int captures;
	public int actions;
	public bool upgraded;
	public bool upgradedThisTurn;
	public bool upgradeIsPersistent;
	
	//remember what type I was
	public string formerType;
	
	public int gameX;
	public int gameY;
	
	// Use this for initialization
	void Awake ()
	{
		selected = false;
		enabled = false;
		captures = 0;
		actions = 0;
		upgraded = false;
		upgradedThisTurn = false;
		gameX = 0;
		gameY = 0;
	}
	
	public void Init(int x, int y)
	{
		gameX = x;
		gameY = y;
	}
	
	public void SetStoredName()
	{
		// Names the GameObject after its stored grid position, which is the key UnitManager looks
		// units up by.
		name = "Unit:" + gameX + "-" + gameY;
	}
	
	void Start () 
	{		
		
		SetStoredName();
	}
	
	void OnDestroy()
	{

	}
}
