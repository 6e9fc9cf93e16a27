using UnityEngine;

public class TileOwner : MonoBehaviour 
{
	/// <summary>
	/// Player number owning this tile, read through GetOwnerNumber.
	/// </summary>
	public int ownerNum;
	
	// Use this for initialization
	void Start () 
	{}
	
	// Update is called once per frame
	void Update ()
	{}
	
	public int GetOwnerNumber ()
	{
		return this.ownerNum;
	}
}
