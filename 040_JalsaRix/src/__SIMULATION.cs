/*
 * Runs the default task each cycle between the resource's pre-cycle and post-cycle steps, then
 * sends the global cycle count to simulation I/O.
 */
namespace JalsaRix {
    using System.Runtime.CompilerServices;
    using System.Iec61131Lib;
    
    
    [RESOURCE()]
    public class __SIMULATION {
        
        private static Eclr.Pcos.SimulationIO __SIMIO;
        
        [TASK()]
        private static __DEFAULT DEFAULT;
        
        private static void __Process_DEFAULT() {
            Eclr.Pcos.Resource.PreCycle();
            DEFAULT.__Process();
            Eclr.Pcos.Resource.PostCycle();
            // Simulation I/O
            __SIMIO.BeginWriteAll();
            // Group 0 wraps a single write of the cycle count as a 16-bit value at index 0, made
            // only after the cycle completes.
            __SIMIO.BeginWriteGroup(0);
            __SIMIO.WriteInt16(0, JalsaRix.ResGlobalVars.CYCLE_COUNT);
            __SIMIO.EndWriteGroup();
            __SIMIO.EndWriteAll();
        }

        public static void __PreInitializeIOs() {
        }
    }
}
