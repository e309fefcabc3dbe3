/*
 * Narrows a double to float with a plain cast. ENO is false when the input bits, with the sign
 * masked off, equal infinity, or when they equal the NaN pattern 0xFFF8000000000000. It is true
 * for every other input.
 */
using System;
using System.Iec61131Lib;

namespace JalsaRix
{
  [FUNCTION("REAL", IsInline = true)]
  public static class LREAL_TO_REAL
  {
    public static Single __Process
      (
      [NameVisible(false), VAR_INPUT("LREAL")] 
      Double IN)
    {
      return (Single)IN;
    }

    public static unsafe bool __Process_ENO(
      out 
      Single OUT,
      [VAR_INPUT("LREAL"), NameVisible(false)]
      Double IN)
    {
      OUT = (Single)IN;
      return (((*(UInt64*)&IN) & 0x7FFFFFFFFFFFFFFF) !=
                                  0x7FF0000000000000) &&
             ((*(UInt64*)&IN) != 0xFFF8000000000000);
    }
  }
}
