/*
 * Eight structs, one per bit position 0 to 7, each wrapping a byte and exposing that one bit as a
 * bool. Each fixes its bit and mask as constants, so the position is chosen by type rather than at
 * run time. Setting ORs the mask in, clearing ANDs with its complement, and the other bits of
 * field are left unchanged.
 */
namespace System.Iec61131Lib
{
    public struct BitField0
    {
        public const byte bit = 0;
        /// <summary>
        /// mask is 1 shifted left by bit, here 0x01; for BitField7 it is 0x80.
        /// </summary>
        public const byte mask = (1 << bit);
        public byte field;
        public bool Bit
        {
            // Tests the masked value against zero directly; the other structs shift right first,
            // which gives the same result, since a single masked bit is nonzero exactly when it is
            // set.
            get { return (field & mask) != 0; }
            set
            {
                // When clearing, ~mask is an int (-2 for mask 0x01), so the unchecked byte cast
                // yields 0xFE and only bit 0 is cleared.
                if(value)
                    field |= mask;
                else
                    field &= unchecked((byte)~mask);
            }
        }
    }
    public struct BitField1
    {
        public const byte bit = 1;
        public const byte mask = (1 << bit);
        public byte field;
        public bool Bit
        {
            // Example: field 0x06 masked with 0x02 gives 0x02, shifted right by 1 gives 1, so Bit
            // reads true.
            get { return (field & mask) >> bit != 0; }
            set
            {
                if (value)
                    field |= mask;
                else
                    field &= unchecked((byte)~mask);
            }
        }
    }
    public struct BitField2
    {
        public const byte bit = 2;
        public const byte mask = (1 << bit);
        public byte field;
        public bool Bit
        {
            get { return (field & mask)>>bit != 0; }
            set
            {
                if (value)
                    field |= mask;
                else
                    field &= unchecked((byte)~mask);
            }
        }
    }
    public struct BitField3
    {
        public const byte bit = 3;
        public const byte mask = (1 << bit);
        public byte field;
        public bool Bit
        {
            get { return (field & mask) >> bit != 0; }
            set
            {
                if (value)
                    field |= mask;
                else
                    field &= unchecked((byte)~mask);
            }
        }
    }
    public struct BitField4
    {
        public const byte bit = 4;
        public const byte mask = (1 << bit);
        public byte field;
        public bool Bit
        {
            get { return (field & mask) >> bit != 0; }
            set
            {
                if (value)
                    field |= mask;
                else
                    field &= unchecked((byte)~mask);
            }
        }
    }
    public struct BitField5
    {
        public const byte bit = 5;
        public const byte mask = (1 << bit);
        public byte field;
        public bool Bit
        {
            get { return (field & mask) >> bit != 0; }
            set
            {
                if (value)
                    field |= mask;
                else
                    field &= unchecked((byte)~mask);
            }
        }
    }
    public struct BitField6
    {
        public const byte bit = 6;
        public const byte mask = (1 << bit);
        public byte field;
        public bool Bit
        {
            get { return (field & mask) >> bit != 0; }
            set
            {
                if (value)
                    field |= mask;
                else
                    field &= unchecked((byte)~mask);
            }
        }
    }
    public struct BitField7
    {
        public const byte bit = 7;
        public const byte mask = (1 << bit);
        public byte field;
        public bool Bit
        {
            // For bit 7, field 0x80 masked and shifted right by 7 gives 1, true; field 0x7F gives
            // 0, false.
            get { return (field & mask) >> bit != 0; }
            set
            {
                if (value)
                    field |= mask;
                else
                    field &= unchecked((byte)~mask);
            }
        }
    }
}
