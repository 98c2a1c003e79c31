/*
 * Checks that a flags value has every bit of another set, so A|B contains A but not A|C.
 */
using UnityEngine;

public static class PackProductPlacementFlagsExtensions
{
    public static bool Contains (this PackProductPlacementFlags type, PackProductPlacementFlags valueToCheck)
    {
        return (type & valueToCheck) == valueToCheck;
    }
} // class
