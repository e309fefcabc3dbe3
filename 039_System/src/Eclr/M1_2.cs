using System.Iec61131Lib;

namespace Eclr
{
    namespace Pcos
    {
        /// <summary>
        /// Binds SysMem2 to M1 at address 2000 with a size of 64.
        /// </summary>
        [System.Iec61131Lib.AT_M1(2000, 64)]
        [Native()]
        public static class M1_2
        {
            [Managed()]
            public class systemMem2
            {
                public static SysMem2 memory;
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
