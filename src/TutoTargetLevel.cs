using System.Collections.Generic;

/// <summary>
/// The AI's target areas of one tutorial level: each covers the tiles from (rowMin, colMin) to
/// (rowMax, colMax).
/// </summary>
public class TutoTargetLevel
{
	public readonly List<Area> Areas = new List<Area>();

	public TutoTargetLevel(string levelName)
	{
		LevelName = levelName;
	}

	public string LevelName { get; private set; }

	public void AddArea(int rowMin, int colMin, int rowMax, int colMax, TutoTargetObject target)
	{
		Areas.Add(new Area { RowMin = rowMin, ColMin = colMin, RowMax = rowMax, ColMax = colMax, Target = target });
	}

	public class Area
	{
		public int RowMin;
		public int ColMin;
		public int RowMax;
		public int ColMax;
		public TutoTargetObject Target;
	}
}
