/*
 * Field attribute binding a static field or constant to a location: a location prefix, an IEC type
 * name and optionally a byte and bit offset. Constructors that omit the byte or bit store -1 in
 * their place, so Byte and Bit return -1 when unmapped.
 */
using System;
using Eclr.Pcos;

namespace System.Iec61131Lib
{
    // Denotes that a static field or constant should be bound to a location.
    [AttributeUsage(AttributeTargets.Field)]
    [Eclr.SkipAttribute]
    public class AT : Attribute
    {
        private LocationPrefix m_byLocationPrefix;
        private string m_sIecType;
        private int m_nByte;
        private int m_nBit;


        // IO-Mapping
        public AT(LocationPrefix byLocationPrefix, string sIecType, int nByte, int nBit)
        {
            m_byLocationPrefix = byLocationPrefix;
            m_sIecType = sIecType;
            m_nByte = nByte;
            m_nBit = nBit;
        }

        // IO-Mapping
        public AT(LocationPrefix byLocationPrefix, string sIecType, int nByte)
        {
            m_byLocationPrefix = byLocationPrefix;
            m_sIecType = sIecType;
            m_nByte = nByte;
            // -1 marks that no bit was given, so a whole-byte mapping stays distinguishable from
            // bit 0.
            m_nBit = -1;
        }

        // No IO-Mapping
        public AT(LocationPrefix byLocationPrefix, string sIecType)
        {
            m_byLocationPrefix = byLocationPrefix;
            m_sIecType = sIecType;
            m_nByte = -1;
            m_nBit = -1;
        }

        public LocationPrefix LocationPrefix { get { return m_byLocationPrefix; } }
        public string IecType { get { return m_sIecType; } }
        public int Byte { get { return m_nByte; } }
        public int Bit { get { return m_nBit; } }
    }
}
