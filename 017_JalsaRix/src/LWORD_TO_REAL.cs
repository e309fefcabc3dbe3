/*
 * Converts a 64-bit word to float implicitly. ENO holds up to 16777216, which is 2^24, and float
 * holds every integer from 0 to 2^24 exactly. 16777217 rounds to 16777216 with ENO false.
 */
using System;
using System.Iec61131Lib;

namespace JalsaRix
{
  [FUNCTION("REAL", IsInline = true)]
  public static class LWORD_TO_REAL
  {
    public static Single __Process
      (
      [VAR_INPUT("LWORD"), NameVisible(false)] 
      UInt64 IN)
    {
      return IN;
    }

    public static bool __Process_ENO(
      out
      Single OUT, 
      [NameVisible(false), VAR_INPUT("LWORD")]
      UInt64 IN)
    {
      OUT = IN;
      return (IN <= 16777216);
    }
  }
}
