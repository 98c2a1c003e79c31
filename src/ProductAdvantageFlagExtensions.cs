/*
 * Tests whether a flag value holds all bits of another; an empty check passes.
 */
using UnityEngine;

public static class ProductAdvantageFlagExtensions {
	public static bool Contains(this ProductAdvantageFlag type, ProductAdvantageFlag valueToCheck) {
		return (type & valueToCheck) == valueToCheck;
	}
}
