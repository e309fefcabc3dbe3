using System.Iec61131Lib;
using Eclr;
using System;


namespace JalsaRix.Utilities
{
   /// <summary>
   /// Swap byte order.
   /// </summary>
   public partial class SwapByteOrder
   {
      /// <summary>
      /// Maximum nesting level: prevents endless loop on wrong structures.
      /// </summary>
      private const int maxNestingLevel = 10;

      /// <summary>
      /// Empty constructor; all swapping members are static.
      /// </summary>
      public SwapByteOrder()
      {
      }

      /// <summary>
      /// Reads the first field info of the given type.
      /// </summary>
      /// <param name="rthndl">handle of runtime type info</param>
      /// <returns>always true</returns>
      static private bool IsStruct(UIntPtr rthndl)
      {
         // The result of the field lookup is discarded and true is always returned.
         TypeInfo.GetFieldInfo(rthndl, 0);

         return true;
      }

      private static ushort Swap(ushort value)
      {
            // Exchanges the two bytes; for example 0x1234 becomes 0x3412.
            ushort retVal = (ushort)((0x00ff & (value >> 8)) | (0xff00 & (value << 8)));
            return retVal;
      }

      private static uint Swap(uint value)
      {
            // Reverses all four bytes; for example 0x11223344 becomes 0x44332211.
            uint retVal = (0x000000ff & (value >> 24)) |
                                 (0x0000ff00 & (value >> 8)) |
                                 (0x00ff0000 & (value << 8)) |
                                 (0xff000000 & (value << 24));
            return retVal;
      }

      private static ulong Swap(ulong value)
      {
            // Mirrors byte i to byte 7-i; each mask keeps exactly one byte of the shifted value.
            ulong retVal = (0x00000000000000ff & (value >> 56)) |
                                   (0x000000000000ff00 & (value >> 40)) |
                                   (0x0000000000ff0000 & (value >> 24)) |
                                   (0x00000000ff000000 & (value >> 8)) |
                                   (0x000000ff00000000 & (value << 8)) |
                                   (0x0000ff0000000000 & (value << 24)) |
                                   (0x00ff000000000000 & (value << 40)) |
                                   (0xff00000000000000 & (value << 56));
            return retVal;
        }

        /// <summary>
        /// Swap byte order in a stream of data and copy this stream from a source to the destination.<br/>
        /// Source and destination must have the same type or two different structs that are compounded of the same types of variables (in another order or with different identifiers).
        /// </summary>
        /// <param name="bSwapByteOrder">
        ///   Swap byte order if value is true or copy data without swapping.
        /// </param>
        /// <param name="IN">source</param>
        /// <param name="OUT">destination</param>
        /// <returns>
        ///   true = swapping or copying was successful
        ///   false = Invalid operation</returns>
        static public bool Swap(bool bSwapByteOrder, ref Any IN, ref Any OUT)
        {
            // Starts the recursive overload at nesting level 1 so the limit of maxNestingLevel
            // bounds descent into nested structures.
            return Swap(1, bSwapByteOrder, ref IN, ref OUT);
        }
    }
}
