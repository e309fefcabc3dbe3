/*
 * Keeps the low 8 bits of a 64-bit word as a signed SByte, so 200 gives -56. The ENO variant is
 * false for any input above 127.
 */
using System;
using System.Iec61131Lib;

namespace JalsaRix
{
  [FUNCTION("SINT", IsInline = true)]
  public static class LWORD_TO_SINT
  {
    public static SByte __Process
      (
      [VAR_INPUT("LWORD"), NameVisible(false)] 
      UInt64 IN)
    {
      return (SByte)IN;
    }

    public static bool __Process_ENO(
      out
      SByte OUT,
      [NameVisible(false), VAR_INPUT("LWORD")]
      UInt64 IN)
    {
      OUT = (SByte)IN;
      return (IN <= 127);
    }
  }
}
