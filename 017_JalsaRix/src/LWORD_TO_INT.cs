/*
 * Keeps the low 16 bits as a signed Int16, so 32768 gives -32768. The ENO variant returns false
 * for any input above 32767.
 */
using System;
using System.Iec61131Lib;

namespace JalsaRix
{
  [FUNCTION("INT", IsInline = true)]
  public static class LWORD_TO_INT
  {
    public static Int16 __Process
      (
      [VAR_INPUT("LWORD"), NameVisible(false)] UInt64 IN)
    {
      return (Int16)IN;
    }

    public static bool __Process_ENO(
      out
      Int16 OUT,
      [NameVisible(false), VAR_INPUT("LWORD")]
      UInt64 IN)
    {
      OUT = (Int16)IN;
      return (IN <= 32767);
    }
  }
}
