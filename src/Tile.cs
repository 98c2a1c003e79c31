using UnityEngine;

/// <summary>
/// One square of a level's grid; TilePos is its centre in world units.
/// </summary>
public class Tile
{
	public readonly int Row;
	public readonly int Col;
	public readonly Vector2 TilePos;

	public Tile(int row, int col, float tileSize)
	{
		Row = row;
		Col = col;
		TilePos = new Vector2((col + 0.5f) * tileSize, (row + 0.5f) * tileSize);
	}
}
