namespace Eclr
{
    /// <summary>
    /// IEC names of the runtime's type codes (Eclr.TypeCode), as Helper.GetType returns them.
    /// It stays out of the Eclr assembly, where it would hide System.Type from that assembly's own code.
    /// </summary>
    public enum Type : ushort
    {
        BOOL = TypeCode.Boolean,
        SINT = TypeCode.SByte,
        USINT = TypeCode.Byte,
        INT = TypeCode.Int16,
        UINT = TypeCode.UInt16,
        DINT = TypeCode.Int32,
        UDINT = TypeCode.UInt32,
        LINT = TypeCode.Int64,
        ULINT = TypeCode.UInt64,
        REAL = TypeCode.Single,
        LREAL = TypeCode.Double
    }
}
