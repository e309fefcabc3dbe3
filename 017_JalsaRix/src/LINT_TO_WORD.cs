/*
 * Keeps the low 16 bits of a signed 64-bit value, so 65536 gives 0 and -1 gives 65535. The ENO
 * variant reports false outside 0 to 65535.
 */
using System;
using System.Iec61131Lib;

namespace JalsaRix
{
  [FUNCTION("WORD", IsInline = true)]
  public static class LINT_TO_WORD
  {
    public static UInt16 __Process
      (
      [NameVisible(false), VAR_INPUT("LINT")] Int64 IN)
    {
      return (UInt16)IN;
    }

    public static bool __Process_ENO(
      out
      UInt16 OUT,
      [NameVisible(false), VAR_INPUT("LINT")] Int64 IN)
    {
      OUT = (UInt16)IN;
      return ((IN <= 65535) && (IN >= 0));
    }
  }
}
