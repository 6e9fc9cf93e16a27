using System;

/// <summary>
/// Information about a single board location, as reported by a GameSpace.
/// </summary>
public class LocationDetails : IEquatable<LocationDetails> {
	public int tileX;
	public int tileY;
	public int tileType;
	public int tileOwnerNumber;
	public string ownerTag;
	public bool isOccupied;
	public bool isTraversable;
	public bool isValid;
	public bool hasRelic;
	public bool hasObstacle;
	public string tileTag;
	public string direction;

	/// <summary>
	/// Two locations are equal when they share the same board coordinates.
	/// </summary>
	public bool Equals(LocationDetails other){
		if(tileX == other.tileX && tileY == other.tileY){
			return true;
		}
		return false;
	}
}
