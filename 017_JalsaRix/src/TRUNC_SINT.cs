/*
 * Truncates a REAL toward zero into a SINT (C# sbyte); the class is marked obsolete in favour of
 * TRUNC. __Process_ENO checks the float's bits and range before it reports success.
 */
using System;
using System.Iec61131Lib;


namespace JalsaRix {
    [FUNCTION("SINT", IsInline = true)]
  [Obsolete("Please use TRUNC instead.")]
  public static class TRUNC_SINT {
    public static sbyte __Process([VAR_INPUT("REAL"), NameVisible(false)] float realIn) {
      // The fraction is dropped toward zero: 5.9 gives 5, and -5.9 gives -5.
      return (sbyte)realIn;
    }
    public static unsafe bool __Process_ENO(out sbyte TRUNC,[VAR_INPUT("REAL"), NameVisible(false)] float realIn) {
      TRUNC = (sbyte)realIn;
      // Reads the float's IEEE 754 bits so that infinity of either sign can be rejected.
      uint x = *(uint*)&realIn;
      // The range test uses the untruncated value, so -128.5 fails even though truncation would
      // give -128, and NaN fails because its comparisons are false.
      return ((x & 0x7fffffff) != 0x7f800000 && x != 0xffc00000 && realIn <= SByte.MaxValue && realIn >= SByte.MinValue);
    }
  }
}
