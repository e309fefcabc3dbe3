/*
 * Converts a 32-bit DWORD into Boolean, signed, wider and floating-point types, with one static
 * class per target. Each __Process performs only the conversion. __Process_ENO writes the same
 * value to OUT and returns false when the input exceeds a limit chosen per target, and it returns
 * true unconditionally for the widening targets.
 */
using System;
using System.Iec61131Lib;

namespace JalsaRix
{
   #pragma warning disable 1591

   [FUNCTION("BOOL", IsInline=true)]
   public static class DWORD_TO_BOOL
   {
      public static bool __Process([VAR_INPUT("DWORD"), NameVisible(false)] UInt32 IN)
      {
         // Any non-zero bit pattern maps to true, so the ENO variant has nothing to reject.
         return (IN != 0);
      }

      public static bool __Process_ENO(out bool OUT, [VAR_INPUT("DWORD"), NameVisible(false)] UInt32 IN)
      {
         OUT = (IN != 0);
         return true;
      }
   }

   [FUNCTION("BYTE", IsInline=true)]
   public static class DWORD_TO_BYTE
   {
      public static byte __Process([VAR_INPUT("DWORD"), NameVisible(false)] UInt32 IN)
      {
         // In the default unchecked context the cast keeps the low 8 bits, so 0x1FF becomes 255
         // and the ENO variant returns false.
         return (byte)IN;
      }

      public static bool __Process_ENO(out byte OUT, [VAR_INPUT("DWORD"), NameVisible(false)] UInt32 IN)
      {
         OUT = (byte)IN;
         return (IN <= byte.MaxValue);
      }
   }

   [FUNCTION("DINT", IsInline=true)]
   public static class DWORD_TO_DINT
   {
      public static Int32 __Process([VAR_INPUT("DWORD"), NameVisible(false)] UInt32 IN)
      {
         // The cast reinterprets the bits, so 0x80000000 becomes Int32.MinValue; the ENO variant
         // still returns true for every input.
         return (Int32)IN;
      }

      public static bool __Process_ENO(out Int32 OUT, [VAR_INPUT("DWORD"), NameVisible(false)] UInt32 IN)
      {
         OUT = (Int32)IN;
         return true;
      }
   }

   [FUNCTION("INT", IsInline=true)]
   public static class DWORD_TO_INT
   {
      public static Int16 __Process([VAR_INPUT("DWORD"), NameVisible(false)] UInt32 IN)
      {
         // Only the low 16 bits survive, and ENO compares against the unsigned 16-bit limit: 40000
         // returns true with OUT = -25536, while 70000 returns false.
         return (Int16)IN;
      }

      public static bool __Process_ENO(out Int16 OUT, [VAR_INPUT("DWORD"), NameVisible(false)] UInt32 IN)
      {
         OUT = (Int16)IN;
         if (IN > UInt16.MaxValue)
            return false;
         else
            return true;
      }
   }

   [FUNCTION("LINT", IsInline=true)]
   public static class DWORD_TO_LINT
   {
      public static Int64 __Process([VAR_INPUT("DWORD"), NameVisible(false)] UInt32 IN)
      {
         // Widening from UInt32 to Int64 is exact for every input, as it is for LREAL and LWORD
         // below.
         return IN;
      }

      public static bool __Process_ENO(out Int64 OUT, [VAR_INPUT("DWORD"), NameVisible(false)] UInt32 IN)
      {
         OUT = IN;
         return true;
      }
   }

   [FUNCTION("LREAL", IsInline=true)]
   public static class DWORD_TO_LREAL
   {
      public static Double __Process([VAR_INPUT("DWORD"), NameVisible(false)] UInt32 IN)
      {
         return IN;
      }

      public static bool __Process_ENO(out Double OUT, [VAR_INPUT("DWORD"), NameVisible(false)] UInt32 IN)
      {
         OUT = IN;
         return true;
      }
   }

   [FUNCTION("LWORD", IsInline=true)]
   public static class DWORD_TO_LWORD
   {
      public static UInt64 __Process([VAR_INPUT("DWORD"), NameVisible(false)] UInt32 IN)
      {
         return IN;
      }

      public static bool __Process_ENO(out UInt64 OUT, [VAR_INPUT("DWORD"), NameVisible(false)] UInt32 IN)
      {
         OUT = IN;
         return true;
      }
   }

   [FUNCTION("REAL", IsInline=true)]
   public static class DWORD_TO_REAL
   {
      // Checking the input value for this case means checking the value bits, not the
      // UDINT/Real exception bits.!!!
      public static Single __Process([VAR_INPUT("DWORD"), NameVisible(false)] UInt32 IN)
      {
         return IN;
      }

      public static bool __Process_ENO(out Single OUT, [VAR_INPUT("DWORD"), NameVisible(false)] UInt32 IN)
      {
         // 0x01000000 is 16777216, and every integer up to it has an exact float; above it
         // rounding can occur, for example 16777217 is stored as 16777216 and false is returned.
         OUT = IN;
         if (IN > 0x01000000)
            return false;
         else
            return true;
      }
   }

   [FUNCTION("SINT", IsInline=true)]
   public static class DWORD_TO_SINT
   {
      public static SByte __Process([VAR_INPUT("DWORD"), NameVisible(false)] UInt32 IN)
      {
         // The low 8 bits are reinterpreted as signed, and ENO tests against 255, so 200 returns
         // true with OUT = -56 and 256 returns false with OUT = 0.
         return (SByte)IN;
      }

      public static bool __Process_ENO(out SByte OUT, [VAR_INPUT("DWORD"), NameVisible(false)] UInt32 IN)
      {
         OUT = (SByte)IN;
         if (IN > byte.MaxValue)
            return false;
         else
            return true;
      }
   }
}
