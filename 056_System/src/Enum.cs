/*
 * Finds the name of an enum value. It reads the boxed value at a width chosen from the type code,
 * widens it to long, and then scans the type's fields until one has a literal equal to it. A type
 * code it does not handle and a value with no matching literal both throw NotSupportedException.
 */
using System.Text;

namespace System
{
    // Summary:
    //     Provides the base class for enumerations.
    public abstract class Enum : ValueType
    {
        // Summary:
        //     Converts the value of this instance to its equivalent string representation.
        //
        // Returns:
        //     The string representation of the value of this instance, which is the name
        //     of the enumeration literal of this instance.
        public override unsafe string ToString()
        {
            void* type = TypeInternal.GetTypeInfo(this);
            int enumType = TypeInternal.GetTypeEnum(type);

            void* pValue = Unbox();
            // Codes of 10 and above take their pointer from Unbox64 instead of Unbox, and the
            // switch reads them as 64-bit.
            if (enumType >= 10)
                pValue = Unbox64();

            long value = 0;

            switch (enumType)
            {
                case 4:
                    value = *(sbyte*)(pValue);
                    break;
                case 5:
                    value = *(byte*)(pValue);
                    break;
                case 6:
                    value = *(short*)(pValue);
                    break;
                case 7:
                    value = *(ushort*)(pValue);
                    break;
                case 8:
                    value = *(int*)(pValue);
                    break;
                case 9:
                    value = *(uint*)(pValue);
                    break;
                case 10:
                case 11:
                    // Both 64-bit codes are read as a signed long.
                    value = *(long*)(pValue);
                    break;
                default:
                    throw new NotSupportedException();
            }

            int fieldIndex = 0;
            void* fieldInfo;
            long literal;

            // GetFieldInfo returns null after the last field, which ends the scan; a field whose
            // GetLiteral reports false is skipped.
            while ((fieldInfo = TypeInternal.GetFieldInfo(type, fieldIndex++)) != null)
            {
                literal = 0;

                if (FieldInfoInternal.GetLiteral(fieldInfo, ref literal) &&
                    value == literal)
                {
                    int nameLength = 0;
                    sbyte* fieldName = (sbyte*)FieldInfoInternal.GetName(fieldInfo, ref nameLength);

                    // Returns the first field whose literal matches, so when values repeat, the
                    // earlier field's name wins; the name is built from nameLength bytes with a
                    // null encoding.
                    return new String(fieldName, 0, nameLength, (Encoding)null);
                }
            }

            throw new NotSupportedException();
        }
    }
}
