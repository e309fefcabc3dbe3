/*
 * Implements a less-than test that yields BOOL, with one overload pair per elementary type. Each
 * pair is a plain __Process returning IN1 < IN2 and an ENO variant that writes the same comparison
 * to OUT. Integer and BOOL variants always report ENO true. The REAL and LREAL variants inspect
 * the raw IEEE 754 bits of both operands and report false for infinities and particular NaN
 * encodings. Overload resolution on the argument types picks the pair, and the generic
 * ANY_ELEMENTARY entry computes nothing.
 */
using System;
using System.Iec61131Lib;

namespace JalsaRix
{
  [ExtensibleAttribute(false), FUNCTION("BOOL", IsInline=true)]
  public static class LT
  {
    /// <summary>
    /// This overload gives the generic ANY_ELEMENTARY signature. Its body does no comparison and
    /// returns false, while the typed overloads below produce the real results.
    /// </summary>
    public static bool __Process([VAR_INPUT("ANY_ELEMENTARY", true), NameVisible(false)]
                          ref Any IN1, [NameVisible(false), VAR_INPUT("ANY_ELEMENTARY", true)]
                          ref Any IN2)
    {
      return false;
    }

    public static bool __Process([NameVisible(false), VAR_INPUT("BOOL", true)] Boolean IN1,
                          [NameVisible(false), VAR_INPUT("BOOl", true)] Boolean IN2)
    {
      // BOOL comparison maps false to 0 and true to 1, so only IN1 false with IN2 true yields
      // true.
      return (IN1 ? 1 : 0) < (IN2 ? 1 : 0);
    }

    public static bool __Process_ENO(out
                              bool OUT,
                              [NameVisible(false), VAR_INPUT("BOOL", true)]
                              Boolean IN1,
                              [NameVisible(false), VAR_INPUT("BOOL", true)]
                              Boolean IN2)
    {
      // This uses the same 0/1 mapping as the plain BOOL overload, and ENO is true for every pair
      // of inputs.
      OUT = (IN1 ? 1 : 0) < (IN2 ? 1 : 0);
      return true;
    }
    public static bool __Process(
                          [NameVisible(false), VAR_INPUT("SINT", true)]
                          SByte IN1,
                          [NameVisible(false), VAR_INPUT("SINT", true)]
                          SByte IN2)
    {

      // This is a signed 8-bit compare, so -1 < 0 is true.
      return IN1 < IN2;

    }
    public static bool __Process_ENO(
                              out
                              bool OUT,
                              [NameVisible(false), VAR_INPUT("SINT", true)]
                          SByte IN1,
                          [NameVisible(false), VAR_INPUT("SINT", true)]
                          SByte IN2)
    {
      // The integer ENO variants have no failure case and always return true alongside the
      // comparison.
      OUT = IN1 < IN2;
      return true;
    }

    public static bool __Process(
                          [VAR_INPUT("USINT", true), NameVisible(false)]
                          Byte IN1,
                          [NameVisible(false), VAR_INPUT("USINT", true)]
                          Byte IN2)
    {
      // This is an unsigned byte compare, so 200 < 100 is false because bytes never read as
      // negative.
      return IN1 < IN2;
    }

    public static bool __Process_ENO(
                          out
                          bool OUT,
                          [VAR_INPUT("USINT", true), NameVisible(false)]
                          Byte IN1,
                          [NameVisible(false), VAR_INPUT("USINT", true)]
                          Byte IN2)
    {
      OUT = IN1 < IN2;
      return true;
    }

    public static bool __Process(
                          [VAR_INPUT("INT", true), NameVisible(false)]
                          Int16 IN1,
                          [NameVisible(false), VAR_INPUT("INT", true)]
                          Int16 IN2)
    {
      // C# promotes both Int16 operands to int before comparing, so no overflow can occur and
      // -32768 < 32767 is true.
      return IN1 < IN2;
    }
    public static bool __Process_ENO(
                              out
                              bool OUT,
                              [VAR_INPUT("INT", true), NameVisible(false)]
                          Int16 IN1,
                          [NameVisible(false), VAR_INPUT("INT", true)]
                          Int16 IN2)
    {
      OUT = IN1 < IN2;
      return true;
    }
    public static bool __Process(
                          [VAR_INPUT("UINT", true), NameVisible(false)]
                          UInt16 IN1,
                          [NameVisible(false), VAR_INPUT("UINT", true)]
                          UInt16 IN2)
    {
      // UInt16 operands are also promoted to int, which keeps 65535 above 0.
      return IN1 < IN2;
    }
    public static bool __Process_ENO(
                              out
                              bool OUT,
                              [VAR_INPUT("UINT", true), NameVisible(false)]
                              UInt16 IN1,
                              [NameVisible(false), VAR_INPUT("UINT", true)]
                              UInt16 IN2)
    {
      OUT = IN1 < IN2;
      return true;
    }
    public static bool __Process(
                          [VAR_INPUT("DINT", true), NameVisible(false)]
                          Int32   IN1,
                          [NameVisible(false), VAR_INPUT("DINT", true)]
                          Int32 IN2)
    {
      // Int32 operands are compared directly as signed values.
      return IN1 < IN2;
    }

    public static bool __Process_ENO(
                              out 
                              bool OUT,
                              [VAR_INPUT("DINT", true), NameVisible(false)]
                              Int32 IN1,
                              [NameVisible(false), VAR_INPUT("DINT", true)]
                              Int32 IN2)
    {
      OUT = IN1 < IN2;
      return true;
    }

    public static bool __Process(
                          [NameVisible(false), VAR_INPUT("UDINT", true)]
                          UInt32 IN1,
                          [VAR_INPUT("UDINT", true), NameVisible(false)]
                          UInt32 IN2)
    {
      // UDINT operands compare as unsigned, so 0x80000000 ranks above 1.
      return IN1 < IN2;
    }

    public static bool __Process_ENO(
                              out
                              bool OUT,
                              [VAR_INPUT("UDINT", true), NameVisible(false)]
                              UInt32 IN1,
                              [NameVisible(false), VAR_INPUT("UDINT", true)]
                              UInt32 IN2)
    {
      OUT = IN1 < IN2;
      return true;
    }
    public static bool __Process(
                          [VAR_INPUT("LINT", true), NameVisible(false)]
                          Int64 IN1,
                          [VAR_INPUT("LINT", true), NameVisible(false)]
                          Int64 IN2)
    {
      // LINT operands are compared as signed 64-bit values.
      return IN1 < IN2;
    }
    public static bool __Process_ENO(
                              out
                              bool OUT,
                              [NameVisible(false), VAR_INPUT("LINT", true)]
                              Int64 IN1,
                              [VAR_INPUT("LINT", true), NameVisible(false)]
                              Int64 IN2)
    {
      OUT = IN1 < IN2;
      return true;
    }

    public static bool __Process(
                              [NameVisible(false),  VAR_INPUT("REAL", true)]
                              Single IN1,
                              [VAR_INPUT("REAL", true), NameVisible(false)]
                              Single IN2)
    {
      // The REAL compare follows IEEE rules: any NaN operand makes the result false, and -0.0 <
      // 0.0 is false.
      return IN1 < IN2;
    }

    public static unsafe bool __Process_ENO(
                                     out 
                                     bool OUT,
                                     [NameVisible(false), VAR_INPUT("REAL", true)]
                                     Single IN1,
                                     [VAR_INPUT("REAL", true), NameVisible(false)]
                                     Single IN2)
    {
      // OUT is written before the bit test, so it holds the comparison even when ENO comes back
      // false.
      OUT = IN1 < IN2;
      // ENO fails when either operand's bits, with the sign masked off, equal 0x7F800000 (positive
      // or negative infinity), or when they equal 0xFFC00000, one NaN encoding. Finite operands
      // pass.
      if ((((*(UInt32*)&IN1) & 0x7FFFFFFF) == 0x7F800000) ||
            ((*(UInt32*)&IN1) == 0xFFC00000) ||
          (((*(UInt32*)&IN2) & 0x7FFFFFFF) == 0x7F800000) ||
            ((*(UInt32*)&IN2) == 0xFFC00000))
        return false;
      else
        return true;
    }
    public static bool __Process(
                                [VAR_INPUT("LREAL", true), NameVisible(false)]
                                Double IN1,
                                [NameVisible(false), VAR_INPUT("LREAL", true)]
                                Double IN2)
    {
      // The LREAL compare follows the same IEEE rules as REAL, so any NaN operand makes the result
      // false.
      return IN1 < IN2;
    }

    public static unsafe bool __Process_ENO(
                                     out
                                     bool OUT,
                                     [NameVisible(false), VAR_INPUT("LREAL", true)]
                                     Double IN1,
                                     [VAR_INPUT("LREAL", true), NameVisible(false)]
                                     Double IN2)
    {
      OUT = IN1 < IN2;
      // This is the 64-bit form of the same test. The masked compare catches both infinities,
      // 0xFFF0000000000000 is negative infinity, and 0xFFF8000000000000 is a negative quiet NaN.
      // For example, IN1 = 1 and IN2 = +infinity give OUT true but ENO false.
      if ((((*(UInt64*)&IN1) & 0x7FFFFFFFFFFFFFFF) == 0x7FF0000000000000) ||
            ((*(UInt64*)&IN1) == 0xFFF0000000000000) ||
            ((*(UInt64*)&IN1) == 0xFFF8000000000000) ||
          (((*(UInt64*)&IN2) & 0x7FFFFFFFFFFFFFFF) == 0x7FF0000000000000) ||
            ((*(UInt64*)&IN2) == 0xFFF0000000000000) ||
            ((*(UInt64*)&IN2) == 0xFFF8000000000000))
        return false;
      else
        return true;
    }
  } // end class LT
} // end namespace
