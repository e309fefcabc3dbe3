/*
 * Produces a 1 Hz square wave on P1HZ while Enable is true, and holds it false otherwise. Each
 * __Process call reads the global tick counter, measures the ticks since START_COUNT1 and toggles
 * once per half-second. The divisor comes from the retained block behind __R, which __RInit fills.
 */
using System.Iec61131Lib;
using System.Runtime.CompilerServices;
using Eclr;

namespace JalsaRix
{
    [FUNCTION_BLOCK]
    public class PULSE_1HZ
    {
        public unsafe void __Init()
        {
        }

        public unsafe void __RInit()
        {
            __R->__RInit();
        }
        
        public bool P1HZ;

        public bool Enable;

        public ushort START_COUNT1;

        public bool flag_P;

        public ushort UINT_500ms;

        public ushort COUNTS;

        public bool flag;

        public ushort TICK_CNT_UINT;

        [Retain]
        public unsafe __PULSE_1HZ* __R;

        //temp
        public bool __temp_1;
        public bool __temp_2;

        public unsafe void __Process()
        {
            bool a =true;
            TICK_CNT_UINT = (ushort)(*ResGlobalVars.PLC_SYS_TICK_CNT);
            __temp_1 = !flag;
            // The ushort difference becomes an int, so a counter that wrapped below START_COUNT1
            // casts to a huge uint and forces a resync.
            __temp_2 = (uint)(TICK_CNT_UINT - START_COUNT1) > (*ResGlobalVars.PLC_TICKS_PER_SEC);
            if (__temp_1 | __temp_2)
            {
                flag = true;
                START_COUNT1 = TICK_CNT_UINT;
            }

            if (TICK_CNT_UINT >= __R->UINT_0)
            {
                flag_P = true;
            }
            if (TICK_CNT_UINT < __R->UINT_0 && flag_P == a)
            {
                flag_P = false;
                START_COUNT1 = __R->MIN_UINT1;
            }
            // With 1000 ticks per second and UINT2 of 2, this is 500 ticks.
            UINT_500ms = (ushort)((*ResGlobalVars.PLC_TICKS_PER_SEC) / __R->UINT2);
            COUNTS = (ushort)(TICK_CNT_UINT - START_COUNT1);
            if (COUNTS >= UINT_500ms)
            {
                // Stepping by exactly one half-period keeps the edges from drifting.
                START_COUNT1 = (ushort)(START_COUNT1 + UINT_500ms);
                P1HZ = !P1HZ & Enable;
            }
        }
    }

    public struct __PULSE_1HZ
    {
        public ushort MIN_UINT1;

        public ushort UINT2;

        public ushort UINT_0;

        public void rctor()
        {
        }

        public void __RInit()
        {
            MIN_UINT1 = 0;
            // Must be nonzero, as it divides the ticks per second.
            UINT2 = 2;
            UINT_0 = 0;
        }
    }
}
