/*
 * Truncates a REAL toward zero into an INT (Int16); the class is marked obsolete in favour of
 * TRUNC. __Process_ENO also checks the float's bit pattern and range before it reports success.
 */
using System;
using System.Iec61131Lib;


namespace JalsaRix {
    [FUNCTION("INT", IsInline = true)]
  [Obsolete("Please use TRUNC instead.")]
  public static class TRUNC_INT {
    public static Int16 __Process([VAR_INPUT("REAL"), NameVisible(false)] float realIn) {
      // A C# float-to-integer cast drops the fraction: 3.7 gives 3, and -3.7 gives -3.
      return (Int16)realIn;
    }
    public static unsafe bool __Process_ENO(out Int16 TRUNC,[VAR_INPUT("REAL"), NameVisible(false)] float realIn) {
      TRUNC = (Int16)realIn;
      // Reads the IEEE 754 bits through a pointer; masking off the sign bit lets one compare
      // reject both infinities.
      uint x = *(uint*)&realIn;
      // Any comparison with NaN is false, so NaN fails the range tests. The range test uses the
      // untruncated value, so 32767.5 fails even though it would truncate to 32767.
      return ((x & 0x7fffffff) != 0x7f800000 && x != 0xffc00000 && realIn <= Int16.MaxValue && realIn >= Int16.MinValue);
    }
  }
}
