/*
 * Truncates a 64-bit word to its low 32 bits, so 0x100000001 gives 1. ENO holds only for values up
 * to 4294967295.
 */
using System;
using System.Iec61131Lib;

namespace JalsaRix
{
  [FUNCTION("DWORD", IsInline = true)]
  public static class LWORD_TO_DWORD
  {
    public static UInt32 __Process
      (
      [VAR_INPUT("LWORD"), NameVisible(false)] UInt64 IN)
    {
      return (UInt32)IN;
    }
    public static bool __Process_ENO(
      out
      UInt32 OUT,
      [NameVisible(false), VAR_INPUT("LWORD")]
      UInt64 IN)
    {
      OUT = (UInt32)IN;
      return (IN <= 4294967295);
    }
  }
}
