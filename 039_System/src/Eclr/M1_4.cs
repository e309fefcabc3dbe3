/*
 * Declares an AT_M1-tagged memory area, start 3200 and size 128, with a static field whose
 * explicit-layout struct spans the same 128 bytes.
 */
using System.Runtime.InteropServices;
using System.Iec61131Lib;

namespace Eclr
{
    namespace Pcos
    {
        [System.Iec61131Lib.AT_M1(3200, 128)]
        [Native()]
        public static class M1_4
        {
            [StructLayout(LayoutKind.Explicit, Size = 128)]
            [Managed()]
            struct M1_4Layout
            {
                [FieldOffset(0)]
                public byte first;
            }

            [Managed()]
            class M1_4Mem
            {
                public static M1_4Layout mem;
            }
        }
    }
}
