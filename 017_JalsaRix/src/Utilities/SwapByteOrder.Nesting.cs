using System.Iec61131Lib;
using Eclr;
using System;


namespace JalsaRix.Utilities
{
   /// <summary>
   /// Swap byte order: the recursive part that walks elementary values, arrays of them and structures.
   /// </summary>
   public partial class SwapByteOrder
   {
      /// <summary>
      /// Copies IN to OUT, with the bytes of each elementary value swapped if bSwapByteOrder is true.
      /// A structure is copied field by field, one nesting level deeper for each field.
      /// </summary>
      /// <param name="nestingLevel">depth of IN in the structure first given, starting at 1</param>
      /// <returns>false if IN and OUT differ in size, a type cannot be copied or the nesting is too deep</returns>
      static private unsafe bool Swap(int nestingLevel, bool bSwapByteOrder, ref Any IN, ref Any OUT)
      {
         if (nestingLevel > maxNestingLevel || IN.pValue == null || OUT.pValue == null || IN.nLength != OUT.nLength)
         {
            return false;
         }

         ushort type = Helper.IsEnum(IN.pRuntimeTypeHandle) ? Helper.GetEnumUnderlyingType(IN.pRuntimeTypeHandle) : Helper.GetType(IN.pRuntimeTypeHandle);
         uint size;
         switch ((RuntimeType)type)
         {
            case RuntimeType.Bool:
            case RuntimeType.Int8:
            case RuntimeType.UInt8:
               size = 1;
               break;
            case RuntimeType.Int16:
            case RuntimeType.UInt16:
               size = 2;
               break;
            case RuntimeType.Int32:
            case RuntimeType.UInt32:
            case RuntimeType.Real32:
               size = 4;
               break;
            case RuntimeType.Int64:
            case RuntimeType.UInt64:
            case RuntimeType.Real64:
               size = 8;
               break;
            default:
               return type == (ushort)Eclr.TypeCode.ValueType && IsStruct(IN.pRuntimeTypeHandle)
                  && SwapFields(nestingLevel, bSwapByteOrder, ref IN, ref OUT);
         }

         if (IN.nLength % size != 0)
         {
            return false;
         }

         // An array of the type is swapped element by element.
         byte* pIn = (byte*)IN.pValue;
         byte* pOut = (byte*)OUT.pValue;
         for (uint offset = 0; offset < IN.nLength; offset += size)
         {
            if (size == 2)
            {
               ushort value = *(ushort*)(pIn + offset);
               *(ushort*)(pOut + offset) = bSwapByteOrder ? Swap(value) : value;
            }
            else if (size == 4)
            {
               uint value = *(uint*)(pIn + offset);
               *(uint*)(pOut + offset) = bSwapByteOrder ? Swap(value) : value;
            }
            else if (size == 8)
            {
               ulong value = *(ulong*)(pIn + offset);
               *(ulong*)(pOut + offset) = bSwapByteOrder ? Swap(value) : value;
            }
            else
            {
               pOut[offset] = pIn[offset];
            }
         }
         return true;
      }

      /// <summary>
      /// Swaps each field of a structure, as read from the runtime's type info.
      /// </summary>
      static private unsafe bool SwapFields(int nestingLevel, bool bSwapByteOrder, ref Any IN, ref Any OUT)
      {
         UIntPtr field;
         for (int i = 0; (field = TypeInfo.GetFieldInfo(IN.pRuntimeTypeHandle, i)) != UIntPtr.Zero; i++)
         {
            UIntPtr fieldType = Eclr.FieldInfo.GetTypeInfo(field);
            int offset = Eclr.FieldInfo.GetOffset(field);
            uint fieldSize = (uint)TypeInfo.GetSize(fieldType);
            Any fieldIn = new Any((byte*)IN.pValue + offset, fieldSize, fieldType);
            Any fieldOut = new Any((byte*)OUT.pValue + offset, fieldSize, fieldType);
            if (!Swap(nestingLevel + 1, bSwapByteOrder, ref fieldIn, ref fieldOut))
            {
               return false;
            }
         }
         return true;
      }
   }
}
