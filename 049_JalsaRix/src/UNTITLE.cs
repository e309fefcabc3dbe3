/*
 * A program block whose init hooks do nothing and whose process step counts cycles in a shared
 * global counter.
 */
namespace JalsaRix {
    using System;
	using System.Iec61131Lib;
	[System.Iec61131Lib.PROGRAM]
    public class UNTITLE {
        #region Init - RInit - Process
        public void __Init() {
        }
        public void __RInit() {
        }
        public void rctor() {
        }

        public void __Process() {
            // Adding 1 to an Int16 yields an int in C#, so the sum must be cast back to store it.
            ResGlobalVars.CYCLE_COUNT = ((System.Int16)((ResGlobalVars.CYCLE_COUNT + 1)));
        }
        #endregion
    }
}
