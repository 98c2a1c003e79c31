using System;
using System.Collections.Generic;
using System.IO;
using System.Globalization;

/// <summary>
/// A level: a grid of Cols by Rows tiles of TileSizeUnity world units, with its walls and hole. It
/// reads from text lines, "name:Display name", "size:cols,rows,tileSize", "hole:x,y",
/// "wall:x,y,x,y,x,y,..." and "circle:cx,cy,r" (positions in map units scaled by ten, see Map.cs),
/// or from the binary form of a level file: a version (1), the number of lines, then the lines.
/// </summary>
public class Level
{
	private const int M_BINARY_VERSION = 1;

	public string Name;
	public LevelStatus Status;
	public List<Wall> Walls = new List<Wall>();
	public List<WallCircular> WallsCircular = new List<WallCircular>();
	public UnityEngine.Vector2 HolePos;

	private Tile[,] m_tiles;

	public string DisplayName { get; private set; }

	public int Cols { get; private set; }

	public int Rows { get; private set; }

	public float TileSizeUnity { get; private set; }

	public Tile GetTile(int row, int col)
	{
		return row >= 0 && row < Rows && col >= 0 && col < Cols ? m_tiles[row, col] : null;
	}

	public bool FromBinary(BinaryReader reader)
	{
		try
		{
			if (reader.ReadInt32() != M_BINARY_VERSION)
			{
				return false;
			}
			int numLines = reader.ReadInt32();
			List<string> lines = new List<string>();
			for (int i = 0; i < numLines; i++)
			{
				lines.Add(reader.ReadString());
			}
			return FromFileStr(lines);
		}
		catch (IOException)
		{
			return false;
		}
		catch (FormatException)
		{
			return false;
		}
	}

	public bool FromFileStr(List<string> lines)
	{
		foreach (string line in lines)
		{
			int colon = line.IndexOf(':');
			string value = colon >= 0 ? line.Substring(colon + 1) : null;
			switch (colon >= 0 ? line.Substring(0, colon) : line)
			{
			case "":
				break;
			case "name":
				DisplayName = value;
				break;
			case "size":
				if (!_readSize(value.Split(',')))
				{
					return false;
				}
				break;
			case "hole":
				WallCircular hole = new WallCircular();
				if (!hole.FromFileStrV0(value + ",0"))
				{
					return false;
				}
				HolePos = hole.Center;
				break;
			case "wall":
				Wall wall = new Wall();
				if (!wall.FromFileStrV0(value))
				{
					return false;
				}
				Walls.Add(wall);
				break;
			case "circle":
				WallCircular circle = new WallCircular();
				if (!circle.FromFileStrV0(value))
				{
					return false;
				}
				WallsCircular.Add(circle);
				break;
			default:
				return false;
			}
		}
		return m_tiles != null;
	}

	private bool _readSize(string[] items)
	{
		int cols;
		int rows;
		float tileSize;
		if (items.Length != 3 || !int.TryParse(items[0], out cols) || !int.TryParse(items[1], out rows) || cols <= 0 || rows <= 0
			|| !float.TryParse(items[2], NumberStyles.Float, CultureInfo.InvariantCulture, out tileSize))
		{
			return false;
		}
		Cols = cols;
		Rows = rows;
		TileSizeUnity = tileSize;
		m_tiles = new Tile[rows, cols];
		for (int row = 0; row < rows; row++)
		{
			for (int col = 0; col < cols; col++)
			{
				m_tiles[row, col] = new Tile(row, col, tileSize);
			}
		}
		return true;
	}
}
