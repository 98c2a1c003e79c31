/*
 * Sets, clears and tests permission bits, returning new values instead of changing the caller's.
 */
using UnityEngine;

public static class TeamAdminPermissionFlagsExtensions
{
	/// <summary>
	/// Callers must keep the returned value, since the enum arrives by value.
	/// </summary>
	public static TeamAdminPermissionFlags AddFlag(this TeamAdminPermissionFlags currFlags, TeamAdminPermissionFlags flagToAdd) {
		int flags = (int)currFlags | (int)flagToAdd;
		currFlags = (TeamAdminPermissionFlags)flags;
		return (TeamAdminPermissionFlags) flags;
	}

	public static TeamAdminPermissionFlags RemoveFlag(this TeamAdminPermissionFlags currFlags, TeamAdminPermissionFlags flagToRemove) {
		// Clears only the bits in flagToRemove and leaves the others set.
		int flags = (int)currFlags & ~(int)flagToRemove;
		currFlags = (TeamAdminPermissionFlags)flags;

		return (TeamAdminPermissionFlags)flags;
	}

	public static bool HasFlag(this TeamAdminPermissionFlags currFlags, TeamAdminPermissionFlags flagToCheck) {
        // True only when every bit of flagToCheck is set, so zero always passes.
        return (currFlags & flagToCheck) == flagToCheck;
    } 

    public static bool HasAnyFlag(this TeamAdminPermissionFlags currFlags, TeamAdminPermissionFlags flagsToCheck) {
        // True on any overlapping bit, so zero never matches.
        return ((currFlags & flagsToCheck) != 0);
    }
}
