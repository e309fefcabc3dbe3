/*
 * Truncates a REAL toward zero into a LINT (C# long); the class is marked obsolete in favour of
 * TRUNC. __Process_ENO checks the bit pattern and the range before it reports success.
 */
using System;
using System.Iec61131Lib;


namespace JalsaRix {
    [FUNCTION("LINT", IsInline = true)]
  [Obsolete("Please use TRUNC instead.")]
  public static class TRUNC_LINT {
    public static long __Process([VAR_INPUT("REAL"), NameVisible(false)] float realIn) {
      // The fraction is dropped toward zero: -2.9 gives -2.
      return (long)realIn;
    }
    public static unsafe bool __Process_ENO(out long TRUNC,[VAR_INPUT("REAL"), NameVisible(false)] float realIn) {
      TRUNC = (long)realIn;
      // Masking the sign bit lets one test reject both +infinity and -infinity.
      uint x = *(uint*)&realIn;
      // The upper bound is strict because long.MaxValue converts to float as 2^63, one past the
      // largest long, so equality must fail. The lower bound, -2^63, is exact and allowed.
      return ((x & 0x7fffffff) != 0x7f800000 && x != 0xffc00000 && realIn < long.MaxValue && realIn >= long.MinValue);
    }
  }
}
