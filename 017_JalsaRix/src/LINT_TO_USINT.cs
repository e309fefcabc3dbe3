/*
 * Keeps only the low 8 bits of a signed 64-bit value, so 256 gives 0 and -1 gives 255. The ENO
 * variant returns false outside 0 to 255.
 */
using System;
using System.Iec61131Lib;

namespace JalsaRix
{
  [FUNCTION("USINT", IsInline = true)]
  public static class LINT_TO_USINT
  {
    public static Byte __Process
      (
      [NameVisible(false), VAR_INPUT("LINT")] Int64 IN)
    {
      return (Byte)IN;
    }

    public static bool __Process_ENO(
      out
      Byte OUT,
      [NameVisible(false), VAR_INPUT("LINT")] Int64 IN)
    {
      OUT = (Byte)IN;
      return ((IN >= 0) && (IN <= 255));
    }
  }
}
