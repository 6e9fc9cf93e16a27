/// <summary>
/// Grid offset (moveX, moveY) paired with a cursor string; no behaviour.
/// </summary>
public struct Move
{
	public int moveX;
	public int moveY;
	public string cursor;
}
