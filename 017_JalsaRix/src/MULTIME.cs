/*
 * Declares an obsolete inline TIME function that takes a TIME value and a numeric input.
 */
using System;

using System.Iec61131Lib;

namespace JalsaRix {
	[Obsolete("Please use MUL_TIME instead.")]
	[FUNCTION("TIME", IsInline = true)]
	public static class MULTIME {
	public static uint __Process([NameVisible(false)][VAR_INPUT("TIME")] uint IN1,[VAR_INPUT("ANY_NUM",true),NameVisible(false)] ref Any IN2) {
		// The result is zero, whatever values IN1 and IN2 hold.
		return 0;
	}}
}
