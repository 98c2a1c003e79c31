/*
 * Bit flags meant for combining with |; only NONE, zero, is defined.
 */
using System;

[Flags]
public enum TeamAdminPermissionFlags
{
	NONE = 0
}
