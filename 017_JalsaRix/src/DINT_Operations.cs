/*
 * Converts a 32-bit signed DINT into unsigned or narrower integer types, with one static class per
 * target. Each class pairs a __Process that only casts with a __Process_ENO that writes the same
 * cast to OUT and returns whether the input fit the target's range.
 */
using System;
using System.Iec61131Lib;

namespace JalsaRix
{
   #pragma warning disable 1591

   [FUNCTION("UINT", IsInline=true)]
   public static class DINT_TO_UINT
   {
      public static UInt16 __Process([VAR_INPUT("DINT"), NameVisible(false)] Int32 IN)
      {
         // In the default unchecked context the cast keeps the low 16 bits, so -1 gives 65535 and
         // 70000 gives 4464.
         return (UInt16)IN;
      }

      public static bool __Process_ENO(out UInt16 OUT, [VAR_INPUT("DINT"), NameVisible(false)] Int32 IN)
      {
         OUT = (UInt16)IN;
         return IN >= 0 && IN <= UInt16.MaxValue;
      }
   }

   [FUNCTION("ULINT", IsInline=true)]
   public static class DINT_TO_ULINT
   {
      public static UInt64 __Process([VAR_INPUT("DINT"), NameVisible(false)] Int32 IN)
      {
         return (UInt64)IN;
      }

      public static bool __Process_ENO(out UInt64 OUT, [VAR_INPUT("DINT"), NameVisible(false)] Int32 IN)
      {
         OUT = (UInt64)IN;
         // A negative input sign-extends, so -1 becomes 0xFFFFFFFFFFFFFFFF; every non-negative
         // Int32 fits, so only the sign is tested.
         return IN >= 0;
      }
   }

   [FUNCTION("USINT", IsInline=true)]
   public static class DINT_TO_USINT
   {
      public static byte __Process([VAR_INPUT("DINT"), NameVisible(false)] Int32 IN)
      {
         return (byte)IN;
      }

      public static bool __Process_ENO(out byte OUT, [VAR_INPUT("DINT"), NameVisible(false)] Int32 IN)
      {
         OUT = (byte)IN;
         return IN >= 0 && IN <= byte.MaxValue;
      }
   }

   [FUNCTION("WORD", IsInline=true)]
   public static class DINT_TO_WORD
   {
      public static UInt16 __Process([VAR_INPUT("DINT"), NameVisible(false)] Int32 IN)
      {
         return (UInt16)IN;
      }

      public static bool __Process_ENO(out UInt16 OUT, [VAR_INPUT("DINT"), NameVisible(false)] Int32 IN)
      {
         OUT = (UInt16)IN;
         return IN >= 0 && IN <= UInt16.MaxValue;
      }
   }
}
