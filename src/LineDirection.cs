/// <summary>
/// Four diagonal directions, with None as -1 for no direction.
/// </summary>
public enum LineDirection
{
	None = -1,
	TopRight = 0,
	TopLeft = 1,
	BottomRight = 2,
	BottomLeft = 3,
}
