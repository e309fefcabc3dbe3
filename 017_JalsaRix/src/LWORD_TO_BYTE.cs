/*
 * Keeps the low 8 bits of a 64-bit word, so 0x1FF gives 0xFF. The ENO variant returns false for
 * any input above 255.
 */
using System;
using System.Iec61131Lib;

namespace JalsaRix
{
  [FUNCTION("BYTE", IsInline = true)]
  public static class LWORD_TO_BYTE
  {
    public static Byte __Process
      (
      [NameVisible(false), VAR_INPUT("LWORD")] UInt64 IN)
    {
      return (Byte)IN;
    }

    public static bool __Process_ENO(
      out 
      Byte OUT,
      [NameVisible(false), VAR_INPUT("LWORD")]
      UInt64 IN)
    {
      OUT = (Byte)IN;
      return (IN <= 255);
    }
  }

}
