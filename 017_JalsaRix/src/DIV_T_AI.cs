/*
 * Divides a TIME held as UInt32 by an integer divisor of any width, with one overload pair per
 * divisor type, and is marked obsolete in favour of DIV_TIME. __Process divides directly and
 * throws on a zero divisor. __Process_ENO returns false with DIV equal to IN1 for a zero divisor.
 * For a negative signed divisor it also returns false, after storing the wrapped quotient.
 */
using System;
using System.Iec61131Lib;

namespace JalsaRix
{
   #pragma warning disable 1591

   [FUNCTION("TIME", IsInline=true), Obsolete("Please use DIV_TIME instead.", false)]
   public static class DIV_T_AI
   {
      public static UInt32 __Process([VAR_INPUT("TIME"), NameVisible(false)] UInt32 IN1, [VAR_INPUT("ANY_INT", true), NameVisible(false)] ref Any IN2)
      {
         // The Any overload does no division and always returns 0.
         return 0;
      }

      public static UInt32 __Process([VAR_INPUT("TIME"), NameVisible(false)] UInt32 IN1, [VAR_INPUT("SINT", true), NameVisible(false)] sbyte IN2)
      {
         // uint and sbyte are both promoted to long, so the quotient is signed and a negative
         // divisor gives a negative result that the unchecked cast wraps; 1000 / -2 is -500,
         // stored as 4294966796.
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

         // DIV already holds the wrapped quotient here, so a caller that ignores the false result
         // still sees it.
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

      /// <summary>
      /// uint divided by byte stays in unsigned 32-bit arithmetic, so no wrap can occur and only a
      /// zero divisor is checked.
      /// </summary>
      public static bool __Process_ENO(out UInt32 DIV, [VAR_INPUT("TIME"), NameVisible(false)] UInt32 IN1, [VAR_INPUT("USINT", true), NameVisible(false)] byte IN2)
      {
         if (IN2 == 0)
         {
            DIV = IN1;
            return false;
         }

         DIV = IN1 / IN2;

         return true;
      }

      public static UInt32 __Process([VAR_INPUT("TIME"), NameVisible(false)] UInt32 IN1, [VAR_INPUT("INT", true), NameVisible(false)] Int16 IN2)
      {
         // Int16 widens together with the uint to long, as for SINT, so the same wrap applies.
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
         // uint and int also meet in long, so even an Int32.MinValue divisor divides without
         // overflow.
         return (UInt32)(IN1 / IN2);
      }

      public static bool __Process_ENO(out UInt32 DIV, [VAR_INPUT("TIME"), NameVisible(false)] UInt32 IN1, [VAR_INPUT("DINT", true), NameVisible(false)] Int32 IN2)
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
         // With a divisor of magnitude at least 1, the quotient's magnitude never exceeds IN1, so
         // only the sign can push it outside UInt32.
         return (UInt32)(IN1 / IN2);
      }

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
   }
}
