/*
 * Keeps the low 32 bits as a signed Int32, so 0x80000000 gives Int32.MinValue. The ENO variant is
 * false for any input above 2147483647.
 */
using System;
using System.Iec61131Lib;

namespace JalsaRix
{
  [FUNCTION("DINT", IsInline=true)]
  public static class LWORD_TO_DINT
  {
    public static Int32 __Process
      (
      [VAR_INPUT("LWORD"), NameVisible(false)] 
      UInt64 IN)
    {
      return (Int32)IN;
    }

    public static bool __Process_ENO(
      out
      Int32 OUT,
      [VAR_INPUT("LWORD"), NameVisible(false)]
      UInt64 IN)
    {
      OUT = (Int32)IN;
      return (IN <= 2147483647);
    }
  }
}
