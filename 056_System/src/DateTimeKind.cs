/*
 * Tells whether a time value is unspecified, universal or local.
 */
using System;

namespace System
{
	public enum DateTimeKind
	{
		Unspecified,
		Utc,
		Local
	}
}
