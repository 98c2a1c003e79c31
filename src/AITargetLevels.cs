/*
 * Builds a fixed table of tutorial target levels when constructed and looks them up by name later.
 * The constructor creates four TutoTargetLevel entries, "Level389", "Level391", "Level682" and
 * "Level683". Each entry gets several areas through AddArea, and each area is paired with a
 * TutoTargetObject that carries a position, a scale and a state. GetTargetLevel searches this
 * list. Destroy drops the list, so lookups must happen before it is called.
 */
using System.Collections.Generic;

public class AITargetLevels 
{
    /// <summary>
    /// Holds the levels in the order the constructor adds them, and GetTargetLevel searches them in
    /// that order.
    /// </summary>
    private List<TutoTargetLevel> m_targetLevels;

    public AITargetLevels()
    {
        m_targetLevels = new List<TutoTargetLevel>();
		// The string given here is the key that GetTargetLevel matches against, so it must equal
		// the caller's levelName exactly.
		TutoTargetLevel level389 = new TutoTargetLevel("Level389");

		TutoTargetObject o1;
		// A new object is made before each AddArea call instead of changing the one already passed
		// in, so each area gets its own position, scale and state.
		o1 = new TutoTargetObject();
		o1.Position.x = 0;
		o1.Position.y = 0;
		o1.Scale = 1;
		o1.State = 1;
		// Each area is added with four integer bounds and one target object; State takes only the
		// values 0, 1 and 2 in this table.
		level389.AddArea(1, 1, 24, 29, o1);

		o1 = new TutoTargetObject();
		o1.Position.x = 0;
		o1.Position.y = 0;
		o1.Scale = 1;
		o1.State = 2;
		level389.AddArea(1, 30, 15, 38, o1);

		o1 = new TutoTargetObject();
		o1.Position.x = 0;
		o1.Position.y = 0;
		o1.Scale = 1;
		o1.State = 0;
		level389.AddArea(16, 31, 24, 38, o1);

		m_targetLevels.Add(level389);

        TutoTargetLevel level391 = new TutoTargetLevel("Level391");

		o1 = new TutoTargetObject();
		o1.Position.x = 0;
		o1.Position.y = 0;
		o1.Scale = 1;
		o1.State = 1;
		level391.AddArea(1, 1, 6, 28, o1);

		o1 = new TutoTargetObject();
		o1.Position.x = 0;
		o1.Position.y = 0;
		o1.Scale = 1;
		o1.State = 2;
		level391.AddArea(1, 29, 7, 38, o1);

		o1 = new TutoTargetObject();
		o1.Position.x = 0;
		o1.Position.y = 0;
		o1.Scale = 1;
		o1.State = 0;
		level391.AddArea(8, 12, 13, 38, o1);

		o1 = new TutoTargetObject();
		o1.Position.x = 0;
		// Written as an expression, so Y ends up as 280 for this area.
		o1.Position.y = 300 - 20;
		o1.Scale = 1;
		o1.State = 2;
		level391.AddArea(8, 1, 14, 11, o1);

		o1 = new TutoTargetObject();
		o1.Position.x = -356;
		o1.Position.y = 0;
		// Scale is -1 on only two entries in the table, this one and one in Level682; every other
		// entry uses 1.
		o1.Scale = -1;
		o1.State = 1;
		level391.AddArea(15, 1, 24, 34, o1);

		o1 = new TutoTargetObject();
		o1.Position.x = 0;
		o1.Position.y = 0;
		o1.Scale = 1;
		o1.State = 2;
		level391.AddArea(15, 35, 20, 38, o1);

		o1 = new TutoTargetObject();
		o1.Position.x = 0;
		o1.Position.y = 0;
		o1.Scale = 1;
		o1.State = 0;
		level391.AddArea(21, 35, 24, 38, o1);

		m_targetLevels.Add(level391);

        TutoTargetLevel level682 = new TutoTargetLevel("Level682");

		o1 = new TutoTargetObject();
		o1.Position.x = 0;
		o1.Position.y = 0;
		o1.Scale = 1;
		o1.State = 1;
		level682.AddArea(1, 1, 12, 20, o1);

		o1 = new TutoTargetObject();
		o1.Position.x =0;
		o1.Position.y = 0;
		o1.Scale = 1;
		o1.State = 2;
		level682.AddArea(1, 21, 12, 25, o1);

		o1 = new TutoTargetObject();
		o1.Position.x = 328;
		o1.Position.y = 0;
		o1.Scale = 1;
		o1.State = 0;
		level682.AddArea(1, 26, 12, 30, o1);

		o1 = new TutoTargetObject();
		o1.Position.x = 328;
		o1.Position.y = 0;
		o1.Scale = -1;
		o1.State = 0;
		level682.AddArea(13, 1, 24, 30, o1);

		m_targetLevels.Add(level682);

        TutoTargetLevel level683 = new TutoTargetLevel("Level683");

		o1 = new TutoTargetObject();
		o1.Position.x = 0;
		o1.Position.y = 0;
		o1.Scale = 1;
		o1.State = 1;
		level683.AddArea(1, 1, 7, 26, o1);

		o1 = new TutoTargetObject();
		o1.Position.x = 0;
		o1.Position.y = 0;
		o1.Scale = 1;
		o1.State = 2;
		level683.AddArea(1, 27, 16, 38, o1);

		o1 = new TutoTargetObject();
		o1.Position.x = -279;
		o1.Position.y = 0;
		o1.Scale = 1;
		o1.State = 1;
		level683.AddArea(17, 27, 24, 38, o1);

		m_targetLevels.Add(level683);
    }

    /// <summary>
    /// Walks the list in order and returns the first level whose LevelName equals levelName under
    /// ordinal, case-sensitive string comparison. It returns null when nothing matches, for example
    /// for "level389" in lower case. It must not be called after Destroy, because the loop reads
    /// Count on the list.
    /// </summary>
    public TutoTargetLevel GetTargetLevel(string levelName)
    {
        int i=0;
        int num = m_targetLevels.Count;

        for(i=0; i < num; i++)
        {
            if(m_targetLevels[i].LevelName == levelName)
            {
                return m_targetLevels[i];
            }
        }
        return null;
    }

    public void Destroy()
    {
        // After this the instance cannot be used for lookups again.
        m_targetLevels = null;
    }
}
