/*
 * Computes the base-10 logarithm of REAL and LREAL inputs with Math.Log10 in double precision, and
 * casts REAL results back to Single. The ANY_REAL overload has an empty body. Each ENO variant
 * sets its output first and then validates the input and the result.
 */
using System;
using System.Iec61131Lib;

namespace JalsaRix
{
  [FUNCTION("ANY_REAL", IsInline = true)]
  public static class LOG
  {
    public static void __Process(ref Any LOG, [VAR_INPUT("ANY_REAL", true), NameVisible(false)] 
                      ref Any IN1)
    {
    }
    public static Single __Process([NameVisible(false), VAR_INPUT("REAL", true)]
                                        Single IN1)
    {
      return (Single)(Math.Log10((Double)IN1));
    }
    public static unsafe bool __Process_ENO(
      out
      Single LN,
      [NameVisible(false), VAR_INPUT("REAL", true)]
      Single IN1)
    {
      LN = (Single)(Math.Log10((Double)IN1));
      Single result = LN;
      // ENO needs the input and the result to be free of infinity (sign-masked 0x7F800000) and of
      // the NaN pattern 0xFFC00000, and it also needs IN1 > 0. IN1 = 100 gives 2 and true, while
      // IN1 = -5 gives NaN and false.
      return ((((*(UInt32*)&IN1) & 0x7FFFFFFF) != 0x7F800000) &&
              (*(UInt32*)&IN1) != 0xFFC00000) &&
             ((((*(UInt32*)&result) & 0x7FFFFFFF) != 0x7F800000) &&
              (*(UInt32*)&result) != 0xFFC00000) &&
              (IN1 > (Single)0.0);
    }
    public static Double __Process([NameVisible(false), VAR_INPUT("LREAL", true)]
                                        Double IN1)
    {
      return Math.Log10(IN1);
    }
    public static unsafe bool __Process_ENO(
      out
      Double LN,
      [NameVisible(false), VAR_INPUT("LREAL", true)] 
      Double IN1)
    {
      LN = Math.Log10(IN1);
      Double result = LN;
      // This is the 64-bit version of the same test. IN1 = 1 gives 0 and true, while IN1 = 0 gives
      // -infinity and false.
      return ((((*(UInt64*)&IN1) & 0x7FFFFFFFFFFFFFFF) != 0x7FF0000000000000) && 
             ((*(UInt64*)&IN1) != 0xFFF0000000000000) && 
             ((*(UInt64*)&IN1) != 0xFFF8000000000000)) &&
             ((((*(UInt64*)&result) & 0x7FFFFFFFFFFFFFFF) != 0x7FF0000000000000) && 
             ((*(UInt64*)&result) != 0xFFF0000000000000) && 
             ((*(UInt64*)&result) != 0xFFF8000000000000)) &&
             (IN1 > (Double)0.0);
    }
  }
}
