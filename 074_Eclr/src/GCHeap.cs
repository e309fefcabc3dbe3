/*
 * Sealed, with only a private constructor, so outside code cannot create or derive it. Its private
 * InternalCall methods take a type handle, a count or a length and return an object, an array or a
 * string.
 */
namespace Eclr
{
    using System;

    sealed public class GCHeap
    {
        [InternalCall]
        private static System.Object newobj(UIntPtr type)
        {
            return null;
        }

        [InternalCall]
        private static System.Object newarr(UIntPtr type, IntPtr num_element)
        {
            return null;
        }

        [InternalCall]
        private static System.String newstr(UInt16 length)
        {
            return null;
        }

        [Managed]
        private GCHeap()
        {
        }
    }
}
