/*
 * Divides a TIME held as UInt32 by any integer or floating divisor, with one overload pair per
 * divisor type, and is marked obsolete in favour of DIV_TIME. The integer overloads behave like
 * their DIV_T_AI counterparts: a zero divisor leaves DIV equal to IN1 and returns false, and a
 * negative signed divisor stores the wrapped quotient and returns false. The REAL and LREAL
 * overloads divide in floating point. They then reject a negative divisor, a quotient above
 * UInt32.MaxValue, and an infinite or NaN divisor, the last by reading its raw bits.
 */
using System;
using System.Iec61131Lib;


namespace JalsaRix
{
   // The DIV_T_AN is made obsolete because it overlaps with DIV_TIME. 
   // The corresponding warning is disabled because of the implementation of the functionality. 
   #pragma warning disable 1591
   #pragma warning disable 0618 // disable Obsolete warning

   [FUNCTION("TIME", IsInline=true), Obsolete("Please use DIV_TIME instead.", false)]
   public static class DIV_T_AN
   {
      public static UInt32 __Process([VAR_INPUT("TIME"), NameVisible(false)] UInt32 IN1, [VAR_INPUT("ANY_NUM", true), NameVisible(false)] ref Any IN2)
      {
         // No division is done for the Any overload; it always returns 0.
         return 0;
      }

      public static UInt32 __Process([VAR_INPUT("TIME"), NameVisible(false)] UInt32 IN1, [VAR_INPUT("SINT", true), NameVisible(false)] sbyte IN2)
      {
         // Both operands widen to long, so a negative divisor makes a negative quotient that the
         // unchecked cast wraps; for example 9 / -3 gives -3 and then 4294967293.
         return (UInt32)(IN1 / IN2);
      }

      public static bool __Process_ENO(out UInt32 DIV, [VAR_INPUT("TIME"), NameVisible(false)] UInt32 IN1, [VAR_INPUT("SINT", true), NameVisible(false)] sbyte IN2)
      {
         if (IN2 == 0)
         {
            DIV = IN1;
            return false;
         }

         DIV = (UInt32)(IN1 / IN2);

         if (IN2 < 0)
         {
            return false;
         }

         return true;
      }

      public static UInt32 __Process([VAR_INPUT("TIME"), NameVisible(false)] UInt32 IN1, [VAR_INPUT("USINT", true), NameVisible(false)] byte IN2)
      {
         return IN1 / IN2;
      }

      public static bool __Process_ENO(out UInt32 DIV, [VAR_INPUT("TIME"), NameVisible(false)] UInt32 IN1, [VAR_INPUT("USINT", true), NameVisible(false)] byte IN2)
      {
         if (IN2 == 0)
         {
            DIV = IN1;
            return false;
         }

         // uint divided by byte stays unsigned, so the only failure case is the zero divisor
         // tested above.
         DIV = IN1 / IN2;

         return true;
      }

      public static UInt32 __Process([VAR_INPUT("TIME"), NameVisible(false)] UInt32 IN1, [VAR_INPUT("INT", true), NameVisible(false)] Int16 IN2)
      {
         return (UInt32)(IN1 / IN2);
      }

      public static bool __Process_ENO(out UInt32 DIV, [VAR_INPUT("TIME"), NameVisible(false)] UInt32 IN1, [VAR_INPUT("INT", true), NameVisible(false)] Int16 IN2)
      {
         if (IN2 == 0)
         {
            DIV = IN1;
            return false;
         }

         DIV = (UInt32)(IN1 / IN2);

         if (IN2 < 0)
         {
            return false;
         }

         return true;
      }

      public static UInt32 __Process([VAR_INPUT("TIME"), NameVisible(false)] UInt32 IN1, [VAR_INPUT("UINT", true), NameVisible(false)] UInt16 IN2)
      {
         return IN1 / IN2;
      }

      public static bool __Process_ENO(out UInt32 DIV, [VAR_INPUT("TIME"), NameVisible(false)] UInt32 IN1, [VAR_INPUT("UINT", true), NameVisible(false)] UInt16 IN2)
      {
         if (IN2 == 0)
         {
            DIV = IN1;
            return false;
         }

         DIV = IN1 / IN2;

         return true;
      }

      public static UInt32 __Process([VAR_INPUT("TIME"), NameVisible(false)] UInt32 IN1, [VAR_INPUT("DINT", true), NameVisible(false)] Int32 IN2)
      {
         return (UInt32)(IN1 / IN2);
      }

      public static bool __Process_ENO(out UInt32 DIV, [VAR_INPUT("TIME"), NameVisible(false)] UInt32 IN1, [VAR_INPUT("DINT", true), NameVisible(false)] Int32 IN2)
      {
         if (IN2 == 0)
         {
            DIV = IN1;
            return false;
         }

         // DIV is assigned before the sign test, so it holds the wrapped value even when false is
         // returned.
         DIV = (UInt32)(IN1 / IN2);

         if (IN2 < 0)
         {
            return false;
         }

         return true;
      }

      public static UInt32 __Process([VAR_INPUT("TIME"), NameVisible(false)] UInt32 IN1, [VAR_INPUT("UDINT", true), NameVisible(false)] UInt32 IN2)
      {
         return IN1 / IN2;
      }

      public static bool __Process_ENO(out UInt32 DIV, [VAR_INPUT("TIME"), NameVisible(false)] UInt32 IN1, [VAR_INPUT("UDINT", true), NameVisible(false)] UInt32 IN2)
      {
         if (IN2 == 0)
         {
            DIV = IN1;
            return false;
         }

         DIV = IN1 / IN2;

         return true;
      }

      public static UInt32 __Process([VAR_INPUT("TIME"), NameVisible(false)] UInt32 IN1, [VAR_INPUT("LINT", true), NameVisible(false)] Int64 IN2)
      {
         return (UInt32)(IN1 / IN2);
      }

      /// <summary>
      /// Like the other signed overloads, this one rejects a negative divisor, so a wrapped
      /// quotient returns false.
      /// </summary>
      public static bool __Process_ENO(out UInt32 DIV, [VAR_INPUT("TIME"), NameVisible(false)] UInt32 IN1, [VAR_INPUT("LINT", true), NameVisible(false)] Int64 IN2)
      {
         if (IN2 == 0)
         {
            DIV = IN1;
            return false;
         }

         DIV = (UInt32)(IN1 / IN2);

         if (IN2 < 0)
         {
            return false;
         }

         return true;
      }

      public static UInt32 __Process([VAR_INPUT("TIME"), NameVisible(false)] UInt32 IN1, [VAR_INPUT("REAL", true), NameVisible(false)] Single IN2)
      {
         // IN1 is converted to float, whose 24-bit significand can round TIME values above
         // 16777216, and the cast to UInt32 truncates the fractional part toward zero.
         return (UInt32)(IN1 / IN2);
      }

      public static unsafe bool __Process_ENO(out UInt32 DIV, [VAR_INPUT("TIME"), NameVisible(false)] UInt32 IN1, [VAR_INPUT("REAL", true), NameVisible(false)] Single IN2)
      {
         // The comparison is true for both +0 and -0; a NaN divisor compares false and falls
         // through to the checks below.
         if (IN2 == 0)
         {
            DIV = IN1;
            return false;
         }

         // For example, IN1 = 4000000000 and IN2 = 0.5f give 8e9, above 4294967295, so false is
         // returned after DIV was already written; IN1 = 1000 and IN2 = 0.5f give 2000 and true.
         DIV = (UInt32)(IN1 / IN2);

         // A negative divisor or a quotient beyond the TIME range cannot be represented.
         if (IN2 < 0 || (Double)(IN1 / IN2) > UInt32.MaxValue)
         {
            return false;
         }

         // Positive infinity reaches this point because IN1 / infinity is 0, which is neither
         // negative nor too large, while negative infinity was already caught as negative; masking
         // the sign bit matches infinity, and the one NaN pattern is compared exactly.
         UInt32 IN2_raw = *(UInt32*)&IN2;
         // return true iff IN1 is valid, i.e. not in the Real exception domain
         // NaNs and INFINITY are considered exceptions derived from ill-defined division
         return ((IN2_raw & 0x7fffffff) != 0x7f800000) &&
                (IN2_raw != 0xffc00000);
      }

      public static UInt32 __Process([VAR_INPUT("TIME"), NameVisible(false)] UInt32 IN1, [VAR_INPUT("LREAL", true), NameVisible(false)] double IN2)
      {
         // IN1 widens to double exactly, so unlike the REAL overload the dividend loses no
         // precision.
         return (UInt32)(IN1 / IN2);
      }

      public static unsafe bool __Process_ENO(out UInt32 DIV, [VAR_INPUT("TIME"), NameVisible(false)] UInt32 IN1, [VAR_INPUT("LREAL", true), NameVisible(false)] double IN2)
      {
         if (IN2 == 0)
         {
            DIV = IN1;
            return false;
         }

         DIV = (UInt32)(IN1 / IN2);

         // A negative divisor or a quotient beyond the TIME range cannot be represented.
         if (IN2 < 0 || IN1 / IN2 > UInt32.MaxValue)
         {
            return false;
         }

         // Positive infinity, negative infinity and one NaN pattern are compared as exact 64-bit
         // values; a positive infinite divisor gets this far because dividing by it yields 0.
         UInt64 IN2_raw = *(UInt64*)&IN2;
         return (IN2_raw != 0x7ff0000000000000) &&
                (IN2_raw != 0xfff0000000000000) &&
                (IN2_raw != 0xfff8000000000000);
      }
   }
}
