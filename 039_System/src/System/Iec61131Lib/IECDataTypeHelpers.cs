using System;
using System.Collections.Concurrent;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Eclr;
using Eclr.Pcos;

namespace System.Iec61131Lib
{
    /// <summary>
    /// The order of the fields is fixed: a pointer, a 32-bit length, then a pointer-sized type
    /// handle.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    
    public struct Any
    {
        [MarshalAs(UnmanagedType.SysUInt)]
        public unsafe void* pValue;
        [MarshalAs(UnmanagedType.U4)]
        public uint nLength;
        [MarshalAs(UnmanagedType.SysUInt)]
        public UIntPtr pRuntimeTypeHandle;

        public unsafe Any(void* pValue, uint nLength, UIntPtr pRuntimeTypeHandle)
        {
            this.pValue = pValue;
            this.nLength = nLength;
            this.pRuntimeTypeHandle = pRuntimeTypeHandle;
        }
    }

    // This class contains functions used for bit, byte, word and dword manipulation
    public class BitUtilities
    {
        // This function sets/clears the bit of a variable. The variable is a byte type
        // if bit position is within the scope
        public static void SetBit(bool bitValue, byte bitPosition, ref byte data)
        {
            // Bit positions of 8 or more leave data unchanged and give no error.
            if (bitPosition < 8)
            {
                if (bitValue == true)
                {
                    data = (byte)(data | (1 << bitPosition));
                }
                else
                {
                    // The complement is taken in int and then truncated, so only the selected bit
                    // is cleared.
                    data = (byte)(data & ~(1 << bitPosition));
                }
            }
        }

        // This function sets/clears the bit of a variable. The variable is of WORD type
        // if bit position is within the scope
        public static void SetBit(bool bitValue, byte bitPosition, ref ushort data)
        {
            if (bitPosition < 16)
            {
                if (bitValue == true)
                {
                    data = (ushort)(data | (1 << bitPosition));
                }
                else
                {
                    // The same as the byte case: an out-of-range position is ignored.
                    data = (ushort)(data & ~(1 << bitPosition));
                }
            }
        }


        // This function sets/clears the bit of a variable. The variable is of DWORD
        // if bit position is within the scope
        public static void SetBit(bool bitValue, byte bitPosition, ref uint data)
        {
            if (bitPosition < 32)
            {
                if (bitValue == true)
                {
                    data = data | (1U << bitPosition);
                }
                else
                {
                    data = data & ~(1U << bitPosition);
                }
            }
        }

        // This function sets/clears the bit of a variable. The variable is of 64 bit
        // if bit position is within the scope
        public static void SetBit(bool bitValue, byte bitPosition, ref ulong data)
        {
            // The shift is done on ulong so that positions 32 to 63 are reachable.
            if (bitPosition < 64)
            {
                if (bitValue == true)
                {
                    data = data | (1UL << bitPosition);
                }
                else
                {
                    data = data & ~(1UL << bitPosition);
                }
            }
        }
        public static void SetByte(byte byteValue, byte bytePosition, ref ushort data)
        {
            // The byte arithmetic wraps. For example, a position of 32 gives 32 * 8 = 256, which
            // wraps to 0. Some large positions therefore write byte 0 instead of being ignored.
            byte indexBitPosition = (byte)(bytePosition * 8);
            // Only positions 0 and 1 are valid. Example: a value of 0xAB at position 1 turns
            // 0x1234 into 0xAB34.
            if (indexBitPosition <= 8)
            {
                ushort bitsToSet = (ushort)(0xFF << indexBitPosition);
                data = (ushort)((data & (~bitsToSet)) | (byteValue << indexBitPosition));
            }
        }
        public static void SetByte(byte byteValue, byte bytePosition, ref uint data)
        {
            byte indexBitPosition = (byte)(bytePosition * 8);
            // Positions 0 to 3 are valid. Example: 0xFF at position 2 turns 0 into 0x00FF0000.
            if (indexBitPosition <= 24)
            {
                uint bitsToSet = (uint)0xFF << indexBitPosition;
                data = (data & (~bitsToSet)) | ((uint)byteValue << indexBitPosition);
            }
        }
        public static void SetByte(byte byteValue, byte bytePosition, ref ulong data)
        {
            byte indexBitPosition = (byte)(bytePosition * 8);
            // Positions 0 to 7 are valid. The shift is on ulong so that bit 56 is reachable.
            if (indexBitPosition <= 56)
            {
                ulong bitsToSet = (ulong)0xFF << indexBitPosition;
                data = (data & (~bitsToSet)) | ((ulong)byteValue << indexBitPosition);
            }
        }
        public static void SetWord(ushort wordValue, byte wordPosition, ref uint data)
        {
            byte indexBitPosition = (byte)(wordPosition * 16);
            // Positions 0 and 1 are valid. Example: 0xBEEF at position 1 turns 0x1234 into
            // 0xBEEF1234.
            if (indexBitPosition <= 16)
            {
                uint bitsToSet = (uint)0xFFFF << indexBitPosition;
                data = (data & (~bitsToSet)) | ((uint)wordValue << indexBitPosition);
            }
        }
        public static void SetWord(ushort wordValue, byte wordPosition, ref ulong data)
        {
            byte indexBitPosition = (byte)(wordPosition * 16);
            // Positions 0 to 3 are valid; the multiply by 16 wraps in byte the same way as in
            // SetByte.
            if (indexBitPosition <= 48)
            {
                ulong bitsToSet = (ulong)0xFFFF << indexBitPosition;
                data = (data & (~bitsToSet)) | ((ulong)wordValue << indexBitPosition);
            }
        }
        public static void SetDword(uint dwordValue, byte dwordPosition, ref ulong data)
        {
            byte indexBitPosition = (byte)(dwordPosition * 32);
            // Positions 0 and 1 are valid. The mask is widened to ulong before the shift so that
            // the upper half can be selected.
            if (indexBitPosition <= 32)
            {
                ulong bitsToSet = (ulong)0xFFFFFFFFU << indexBitPosition;
                data = (data & (~bitsToSet)) | ((ulong)dwordValue << indexBitPosition);
            }
        }
        // This function returns the value of the bit specified of variable(input variable)
        // The variable is of the byte type
        public static bool GetBit(byte bitPosition, byte data)
        {
            bool returnValue = false;
            // If the bit position is within the scope
            if (bitPosition < 8)
            {
                byte bitValue = (byte)((data >> bitPosition) & 1);
                returnValue = (bitValue > 0);
            }
            // An out-of-range position returns false instead of throwing an error.
            return returnValue;
        }
        // This function returns the value of the bit specified of variable(input variable)
        // The variable is of the word type
        public static bool GetBit(byte bitPosition, ushort data)
        {
            bool returnValue = false;
            // If the bit position is within the scope
            if (bitPosition < 16)
            {
                ushort bitValue = (ushort)((data >> bitPosition) & 1);
                returnValue = (bitValue > 0);
            }
            return returnValue;
        }
        // This function returns the value of the specified bit of variable(input variable)
        // The variable is of the dword type
        public static bool GetBit(byte bitPosition, uint data)
        {
            bool returnValue = false;
            // If the bit position is within the scope
            if (bitPosition < 32)
            {
                uint bitValue = ((data >> bitPosition) & 1);
                returnValue = (bitValue > 0);
            }
            return returnValue;
        }
        // This function returns the value of the bit specified of variable(input variable)
        // The variable is of the 64 bit type
        public static bool GetBit(byte bitPosition, ulong data)
        {
            bool returnValue = false;
            // If the bit position is within the scope
            if (bitPosition < 64)
            {
                ulong bitValue = ((data >> bitPosition) & 1);
                returnValue = (bitValue > 0);
            }
            return returnValue;
        }
        public static byte GetByte(byte bytePosition, ushort data)
        {
            byte returnValue = 0;
            // An out-of-range position returns 0. The multiply wraps in byte, the same as in
            // SetByte.
            byte indexBitPosition = (byte)(bytePosition * 8);
            if (indexBitPosition <= 8)
            {
                ushort valueToGet = (ushort)(0xFF << indexBitPosition);
                // Example: position 1 of 0x1234 gives 0x12.
                returnValue = (byte)((data & valueToGet) >> indexBitPosition);
            }
            return returnValue;
        }
        public static byte GetByte(byte bytePosition, uint data)
        {
            byte returnValue = 0;
            byte indexBitPosition = (byte)(bytePosition * 8);
            if (indexBitPosition <= 24)
            {
                uint valueToGet = (uint)0xFF << indexBitPosition;
                returnValue = (byte)((data & valueToGet) >> indexBitPosition);
            }
            return returnValue;
        }
        public static byte GetByte(byte bytePosition, ulong data)
        {
            byte returnValue = 0;
            byte indexBitPosition = (byte)(bytePosition * 8);
            if (indexBitPosition <= 56)
            {
                ulong valueToGet = (ulong)0xFF << indexBitPosition;
                returnValue = (byte)((data & valueToGet) >> indexBitPosition);
            }
            return returnValue;
        }
        public static ushort GetWord(byte wordPosition, uint data)
        {
            ushort returnValue = 0;
            byte indexBitPosition = (byte)(wordPosition * 16);
            if (indexBitPosition <= 16)
            {
                uint valueToGet = (uint)0xFFFF << indexBitPosition;
                // Example: position 1 of 0x12345678 gives 0x1234.
                returnValue = (ushort)((data & valueToGet) >> indexBitPosition);
            }
            return returnValue;
        }
        public static ushort GetWord(byte wordPosition, ulong data)
        {
            ushort returnValue = 0;
            byte indexBitPosition = (byte)(wordPosition * 16);
            if (indexBitPosition <= 48)
            {
                ulong valueToGet = (ulong)0xFFFF << indexBitPosition;
                returnValue = (ushort)((data & valueToGet) >> indexBitPosition);
            }
            return returnValue;
        }
        public static uint GetDword(byte dwordPosition, ulong data)
        {
            uint returnValue = 0;
            byte indexBitPosition = (byte)(dwordPosition * 32);
            if (indexBitPosition <= 32)
            {
                // Position 1 returns the upper 32 bits.
                ulong valueToGet = (ulong)0xFFFFFFFF << indexBitPosition;
                returnValue = (uint)((data & valueToGet) >> indexBitPosition);
            }
            return returnValue;
        }
    }

}
