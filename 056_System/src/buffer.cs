namespace System {
	using System;
	using System.Runtime.CompilerServices;

	public static class Buffer {
        // Copies from one primitive array to another primitive array without
        // respect to types.  This will properly deal with different sizes by doing 
        // the appropriate casting first.  This copy is also guaranteed to be atomic 
        // at the granularity of Int16.
        public unsafe static void BlockCopy(
	        Array src, int srcOffset, 
	        Array dst, int dstOffset, int count) 
        {
            // Both arrays are checked before ByteLength, which would otherwise dereference null.
            if (src == null || dst == null) {
                throw new ArgumentNullException();
            }

            // Offsets and count are byte positions, not element indexes.
            if (srcOffset < 0 || dstOffset < 0 || count < 0) {
                throw new ArgumentOutOfRangeException();
            }

            // Bounds are in bytes: for an int[3] the limit is 12, so srcOffset 10 with count 4 is
            // rejected.
            if (srcOffset + count > ByteLength(src) ||
                dstOffset + count > ByteLength(dst)) {
                throw new ArgumentException();
            }
            
            void* pSrc = src.Begin() + srcOffset;
            void* pDst = dst.Begin() + dstOffset;
            // memmove tolerates overlapping ranges, so src and dst may be the same array.
            GCInternal.memmove(pDst, pSrc, (UInt32)count);
        }
        
        // Gets a particular byte out of the array.  The array must be an
        // array of primitives.
        //
        // This essentially does the following:
        // return ((byte*)array) + index.
        //
        public unsafe static byte GetByte(Array array, int index) {
            if (array == null) {
                throw new ArgumentNullException();
            }
            // index is a byte index; for a long[2] valid values are 0 to 15.
            if (index < 0 || index >= ByteLength(array)) {
                throw new ArgumentOutOfRangeException();
            }

            byte b = 0;
            byte* data = (byte*)array.Begin() + index;
            b = *data;
            return b;
        }

        // Sets a particular byte out of the array.  The array must be an
        // array of primitives.
        //
        // This essentially does the following:
        // return ((byte*)array) + index = value.
        //
        public static void SetByte(Array array, int index, byte value) {
        	// Always throws, whatever the arguments.
        	throw new NotSupportedException();
        }

        // This is currently used by System.Enum
        // Gets the length of the underlying array.  The array must
        // be an array of primitives.
        // This essentially does the following:
        // return array.length * sizeof(array.UnderlyingElementType);
        //
        public unsafe static int ByteLength(Array array) {
            //
            // Calculate the byte length -- entrypoint to VM
            //
            int byteLength = 0;
            // No null check here: a null array fails on this call rather than with
            // ArgumentNullException.
            void* pElementTypeInfo = TypeInternal.GetElementTypeInfo(array.GetRttHandle());
            Int32 fieldSize = TypeInternal.GetSize(pElementTypeInfo);
            // Element count times element size, e.g. 5 shorts give 10 bytes.
            byteLength = array.Length * fieldSize;
            return byteLength;
        }
    }
}
