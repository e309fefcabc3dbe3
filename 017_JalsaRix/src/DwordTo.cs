/*
 * Converts a 32-bit unsigned value to other unsigned integer widths, with one static class per
 * target type, each marked as an inline FUNCTION that returns that type. Each class has two
 * methods. The plain __Process returns the converted value. The __Process_ENO variant writes the
 * same value to OUT and returns a flag that tells whether the value fit. Widening conversions
 * report success unconditionally, while narrowing ones keep only the low bits and return false
 * when any higher bit was set.
 */
using System;
using Iec61131Lib = System.Iec61131Lib;
namespace JalsaRix
{
    [Iec61131Lib.FUNCTION("UDINT",IsInline=true)]
    public static class DWORD_TO_UDINT
    {
        public static UInt32 __Process([Iec61131Lib.VAR_INPUT("DWORD"),Iec61131Lib.NameVisible(false)] UInt32 IN)
        {
            return (IN);
        }
        public static System.Boolean __Process_ENO(out UInt32 OUT,[Iec61131Lib.NameVisible(false)][Iec61131Lib.VAR_INPUT("DWORD")] UInt32 IN)
        {
            OUT = IN;
            // A 32-bit value always fits a 32-bit target, so the flag is constant.
            return true;
        }
    }
    [Iec61131Lib.FUNCTION("UINT",IsInline=true)]
    public static class DWORD_TO_UINT
    {
        public static UInt16 __Process([Iec61131Lib.NameVisible(false)][Iec61131Lib.VAR_INPUT("DWORD")] UInt32 IN)
        {
            // The cast keeps only the low 16 bits, so 0x00012345 becomes 0x2345, and this overload
            // gives no sign that bits were lost.
            return ((UInt16)IN);
        }
        public static System.Boolean __Process_ENO(out UInt16 OUT, [Iec61131Lib.NameVisible(false)][Iec61131Lib.VAR_INPUT("DWORD")] UInt32 IN)
        {
            OUT = (UInt16)IN;
            // OUT is written even on failure; for example, 70000 exceeds 0xFFFF, yields OUT 4464
            // and returns false.
            return IN <= 0xFFFF;
        }
    }
    [Iec61131Lib.FUNCTION("ULINT",IsInline=true)]
    public static class DWORD_TO_ULINT
    {
        public static UInt64 __Process([Iec61131Lib.NameVisible(false)][Iec61131Lib.VAR_INPUT("DWORD")] UInt32 IN)
        {
            return (IN);
        }
        public static System.Boolean __Process_ENO(out UInt64 OUT, [Iec61131Lib.NameVisible(false)][Iec61131Lib.VAR_INPUT("DWORD")] UInt32 IN)
        {
            OUT = IN;
            // Widening to 64 bits cannot lose bits, so success is unconditional.
            return true;
        }
    }
    [Iec61131Lib.FUNCTION("USINT",IsInline=true)]
    public static class DWORD_TO_USINT
    {
        public static Byte __Process([Iec61131Lib.NameVisible(false)][Iec61131Lib.VAR_INPUT("DWORD")] UInt32 IN)
        {
            return ((Byte)IN);
        }
        public static System.Boolean __Process_ENO(out Byte OUT, [Iec61131Lib.NameVisible(false)][Iec61131Lib.VAR_INPUT("DWORD")] UInt32 IN)
        {
            OUT = (Byte)IN;
            // Only values up to 255 survive the byte cast; 300 gives OUT 44 and false.
            return IN <= 0xFF;
        }
    }
    [Iec61131Lib.FUNCTION("WORD",IsInline=true)]
    public static class DWORD_TO_WORD
    {
        public static UInt16 __Process([Iec61131Lib.NameVisible(false)][Iec61131Lib.VAR_INPUT("DWORD")] UInt32 IN)
        {
            return ((UInt16)IN);
        }
        public static System.Boolean __Process_ENO(out UInt16 OUT, [Iec61131Lib.NameVisible(false)][Iec61131Lib.VAR_INPUT("DWORD")] UInt32 IN)
        {
            OUT = (UInt16)IN;
            // Uses the same cast and bound as the UINT conversion, so for any input both report
            // identical OUT and flag.
            return IN <= 0xFFFF;
        }
    }
}
