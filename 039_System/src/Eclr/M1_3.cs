using System.Runtime.InteropServices;
using System.Iec61131Lib;

namespace Eclr
{
    namespace Pcos
    {
        /// <summary>
        /// Binds this class to the M1 area at start address 3000 with a size of 128, the same size
        /// as the explicit layout below.
        /// </summary>
        [System.Iec61131Lib.AT_M1(3000, 128)]
        [Native()]
        public static class M1_3
        {
            [StructLayout(LayoutKind.Explicit, Size = 128)]
            [Managed()]
            struct M1_3Layout
            {
                /// <summary>
                /// Only the first byte is named; the other bytes come only from Size = 128.
                /// </summary>
                [FieldOffset(0)]
                public byte first;
            }

            [Managed()]
            class M1_3Mem
            {
                public static M1_3Layout mem;
            }

            /// <summary>
            /// The runtime supplies the pointer to this M1 area; the body only returns null.
            /// </summary>
            public static unsafe void* GetMemPtr()
            {
                return null;
            }
        }
    }
}
