/*
 * Reinterprets a signed 64-bit value as unsigned, so -1 becomes UInt64.MaxValue. The ENO variant
 * sets the same OUT and returns false for any negative input.
 */
using System;
using System.Iec61131Lib;

namespace JalsaRix
{
  [FUNCTION("ULINT", IsInline = true)]
  public static class LINT_TO_ULINT
  {
    public static UInt64 __Process
    (
      [NameVisible(false), VAR_INPUT("LINT")] Int64 IN)
    {
      return (UInt64)IN;
    }

    public static bool __Process_ENO(
      out
      UInt64 OUT,
      [NameVisible(false), VAR_INPUT("LINT")] Int64 IN)
    {
      OUT = (UInt64)IN;
      return (IN >= 0);
    }
  }
}
