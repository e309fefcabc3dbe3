/*
 * Binds a static RedundancyDiag field to an AT_M1 memory area starting at 40000 with size 6.
 */
using System.Iec61131Lib;
using Eclr.Pcos;

namespace Eclr
{
    namespace Pcos
    {
        [AT_M1(40000, 6)]
        [Native()]
        public static class RedundancySysMem
        {
            [Managed()]
            public class redundancyDiag
            {
                public static RedundancyDiag memory;
            }
        }
    }
}
