/*
 * Parses wall shapes from comma-separated text: a Wall is a polyline of x,y pairs, and a
 * WallCircular is a center and a radius. Both read numbers with the invariant culture, so a period
 * is the decimal separator on any device. Both divide every value by 10 to get world units.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Wall
{
    public List<Vector2> Points;

    public void Destroy()
    {
        if (Points != null)
        {
            Points.Clear();
        }

        Points = null;
    }

    public bool FromFileStrV0(string str)
    {
        string[] items = str.Split(',');

        // At least three points are needed and the values must come in pairs; for example
        // "10,20,30,40,50,60" gives points (1,2), (3,4) and (5,6), while five values are rejected.
        if (items.Length < 6 || items.Length % 2 != 0)
        {
            Debug.LogError("Can't parse the wall from string '" + str + "' - the number of params (" + items.Length + ") was wrong");
            return false;
        }

        int numItems = items.Length;
        Points = new List<Vector2>();

        for (int i = 0; i < numItems; i += 2)
        {
            float x = float.Parse(items[i], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture);
            float y = float.Parse(items[i + 1], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture);
            Points.Add(new Vector2(x / 10f, y / 10f));
        }

        return true;
    }

    public override string ToString()
    {
        // A null list counts as zero points.
        return "[Wall points:" + (Points == null ? 0 : Points.Count) + "]";
    }
}

public class WallCircular
{
    public Vector2 Center = Vector2.zero;
    public float Radius;

    public bool FromFileStrV0(string str)
    {
        string[] items = str.Split(',');

        // The values are exactly center x, center y and radius; for example "50,30,20" gives
        // center (5,3) and radius 2.
        if (items.Length != 3)
        {
            Debug.LogError("Can't parse the circular wall from string '" + str + "' - the number of params (" + items.Length + ") was wrong");
            return false;
        }

        float cx = float.Parse(items[0], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture);
        float cy = float.Parse(items[1], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture);
        float r = float.Parse(items[2], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture);

        Center = new Vector2(cx / 10f, cy / 10f);
        Radius = r / 10f;

        return true;
    }

    public override string ToString()
    {
        return "[WallCircular center:" + Center + "]";
    }
}
