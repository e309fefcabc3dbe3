/*
 * Divides numbers of each numeric width, with the overload chosen by operand type. Each width has
 * a __Process that divides directly and a __Process_ENO that writes the quotient to DIV and
 * returns false when the division cannot give a usable value. Integer ENO variants test the
 * divisor before dividing and leave DIV equal to IN1 when it is rejected. The REAL and LREAL
 * variants write a NaN for a zero divisor; after dividing, they read the raw IEEE 754 bits of the
 * result and both operands to reject infinities and that NaN.
 */
using System;
using System.Iec61131Lib;

namespace JalsaRix
{
   #pragma warning disable 1591

   [FUNCTION("ANY_NUM", IsInline=true)]
   public static class DIV
   {
      /// <summary>
      /// The ANY_NUM overload on Any references has an empty body and leaves DIV as it was passed
      /// in.
      /// </summary>
      public static void __Process(ref Any DIV, [VAR_INPUT("ANY_NUM", true), NameVisible(false)] ref Any IN1, [VAR_INPUT("ANY_NUM", true), NameVisible(false)] ref Any IN2)
      {
      }

      public static byte __Process([VAR_INPUT("USINT", true), NameVisible(false)] byte IN1, [VAR_INPUT("USINT", true), NameVisible(false)] byte IN2)
      {
         // Both bytes are promoted to int, so the quotient always fits back into a byte; a zero
         // IN2 throws DivideByZeroException because nothing checks it here.
         return (byte)(IN1 / IN2);
      }

      public static bool __Process_ENO(out byte DIV, [VAR_INPUT("USINT", true), NameVisible(false)] byte IN1, [VAR_INPUT("USINT", true), NameVisible(false)] byte IN2)
      {
         // The test comes before the division because integer division by zero throws; DIV takes
         // IN1 unchanged so the out parameter is always assigned.
         if (IN2 == 0)
         {
            DIV = IN1;
            return false;
         }

         DIV = (byte)(IN1 / IN2);

         return true;
      }

      public static SByte __Process([VAR_INPUT("SINT", true), NameVisible(false)] SByte IN1, [VAR_INPUT("SINT", true), NameVisible(false)] SByte IN2)
      {
         return (SByte)(IN1 / IN2);
      }

      public static bool __Process_ENO(out SByte DIV, [VAR_INPUT("SINT", true), NameVisible(false)] SByte IN1, [VAR_INPUT("SINT", true), NameVisible(false)] SByte IN2)
      {
         if (IN2 == 0)
         {
            DIV = IN1;
            return false;
         }

         DIV = (SByte)(IN1 / IN2);

         return true;
      }

      public static UInt16 __Process([VAR_INPUT("UINT", true), NameVisible(false)] UInt16 IN1, [VAR_INPUT("UINT", true), NameVisible(false)] UInt16 IN2)
      {
         return (UInt16)(IN1 / IN2);
      }

      public static bool __Process_ENO(out UInt16 DIV, [VAR_INPUT("UINT", true), NameVisible(false)] UInt16 IN1, [VAR_INPUT("UINT", true), NameVisible(false)] UInt16 IN2)
      {
         if (IN2 == 0)
         {
            DIV = IN1;
            return false;
         }

         DIV = (UInt16)(IN1 / IN2);

         return true;
      }

      public static short __Process([VAR_INPUT("INT", true), NameVisible(false)] short IN1, [VAR_INPUT("INT", true), NameVisible(false)] short IN2)
      {
         return (short)(IN1 / IN2);
      }

      public static bool __Process_ENO(out short DIV, [VAR_INPUT("INT", true), NameVisible(false)] short IN1, [VAR_INPUT("INT", true), NameVisible(false)] short IN2)
      {
         if (IN2 == 0)
         {
            DIV = IN1;
            return false;
         }

         DIV = (Int16)(IN1 / IN2);
         return true;
      }

      public static UInt32 __Process([VAR_INPUT("UDINT", true), NameVisible(false)] UInt32 IN1, [VAR_INPUT("UDINT", true), NameVisible(false)] UInt32 IN2)
      {
         return IN1 / IN2;
      }

      public static bool __Process_ENO(out UInt32 DIV, [VAR_INPUT("UDINT", true), NameVisible(false)] UInt32 IN1, [VAR_INPUT("UDINT", true), NameVisible(false)] UInt32 IN2)
      {
         if (IN2 == 0)
         {
            DIV = IN1;
            return false;
         }

         DIV = IN1 / IN2;

         return true;
      }

      /// <summary>
      /// Int32.MinValue / -1 has no int promotion to absorb it and throws OverflowException; the
      /// ENO variant returns false for it.
      /// </summary>
      public static Int32 __Process([VAR_INPUT("DINT", true), NameVisible(false)] Int32 IN1, [VAR_INPUT("DINT", true), NameVisible(false)] Int32 IN2)
      {
         return IN1 / IN2;
      }

      public static bool __Process_ENO(out Int32 DIV, [VAR_INPUT("DINT", true), NameVisible(false)] Int32 IN1, [VAR_INPUT("DINT", true), NameVisible(false)] Int32 IN2)
      {
         // Both rejected cases are caught before dividing because each would throw, and DIV then
         // carries IN1 unchanged.
         if (IN2 == 0 || (IN2 == -1 && IN1 == Int32.MinValue))
         {
            DIV = IN1;
            return false;
         }

         DIV = IN1 / IN2;
         return true;
      }

      public static Single __Process([VAR_INPUT("REAL", true), NameVisible(false)] Single IN1, [VAR_INPUT("REAL", true), NameVisible(false)] Single IN2)
      {
         // Floating division never throws: a zero divisor yields an infinity or NaN, for example
         // 1f / 0f is positive infinity.
         return (Single)(IN1 / IN2);
      }

      public static unsafe bool __Process_ENO(out Single DIV, [VAR_INPUT("REAL", true), NameVisible(false)] Single IN1, [VAR_INPUT("REAL", true), NameVisible(false)] Single IN2)
      {
         // Negative zero also compares equal to 0, so both signed zeros take this branch and DIV
         // receives the NaN pattern instead of a quotient.
         if (IN2 == 0)
         {
            UInt32 a_exNan = 0xffc00000;
            DIV = *(Single*)&a_exNan;
            return false;
         }

         DIV = (Single)(IN1 / IN2);

         // An out parameter's address cannot be taken without pinning, so the quotient is copied
         // into a local before its bits are read; IN1 and IN2 are value parameters and can be
         // addressed directly.
         Single result = DIV;
         UInt32 result_raw = *(UInt32*)&result;
         UInt32 IN1_raw = *(UInt32*)&IN1;
         // Masking off bit 31 lets one comparison match both IEEE 754 infinities; for example
         // 3.4e38f / 0.5f overflows to infinity, so the method returns false with DIV holding that
         // infinity.
         UInt32 IN2_raw = *(UInt32*)&IN2;
         // returns true iff result is valid, i.e. not in the Real exception domain
         // NaNs and INFINITY are considered exceptions derived from ill-defined division
         return (((result_raw & 0x7fffffff) != 0x7f800000) &&
                 (result_raw                != 0xffc00000) &&
                 ((IN1_raw & 0x7fffffff) != 0x7f800000) &&
                 (IN1_raw                != 0xffc00000) &&
                 ((IN2_raw & 0x7fffffff) != 0x7f800000) &&
                 (IN2_raw                != 0xffc00000));
      }

      public static double __Process([VAR_INPUT("LREAL", true), NameVisible(false)] double IN1, [VAR_INPUT("LREAL", true), NameVisible(false)] double IN2)
      {
         return IN1 / IN2;
      }

      public static unsafe bool __Process_ENO(out double DIV, [VAR_INPUT("LREAL", true), NameVisible(false)] double IN1, [VAR_INPUT("LREAL", true), NameVisible(false)] double IN2)
      {
         if (IN2 == 0)
         {
            UInt64 a_exNan = 0xfff8000000000000;
            DIV = *(double*)&a_exNan;
            return false;
         }

         DIV = IN1 / IN2;

         // Unlike REAL, the sign bit is not masked, so positive infinity, negative infinity and
         // the written NaN are each compared as exact 64-bit patterns; 1e308 / 1e-10 overflows to
         // positive infinity and returns false.
         double result = DIV;
         UInt64 result_raw = *(UInt64*)&result;
         UInt64 IN1_raw = *(UInt64*)&IN1;
         UInt64 IN2_raw = *(UInt64*)&IN2;
         // returns true iff result is valid, i.e. not in the Double exception domain
         // NaNs and INFINITY are considered exceptions derived from ill-defined division
         return ((result_raw                != 0x7ff0000000000000) &&
                 (result_raw                != 0xfff0000000000000) &&
                 (result_raw                != 0xfff8000000000000) &&
                 (IN1_raw                != 0x7ff0000000000000) &&
                 (IN1_raw                != 0xfff0000000000000) &&
                 (IN1_raw                != 0xfff8000000000000) &&
                 (IN2_raw                != 0x7ff0000000000000) &&
                 (IN2_raw                != 0xfff0000000000000) &&
                 (IN2_raw                != 0xfff8000000000000));
      }
   }
}
