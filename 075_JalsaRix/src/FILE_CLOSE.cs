/*
 * Closes the file held in table slot Handle. A rising edge of Execute checks that Handle is
 * nonzero and names a reserved slot, then announces the block to Pcos.ServiceThread. __cb then
 * does the close and sets Done, Error and ErrorID. Any change of Execute first clears those three
 * outputs.
 */
using System;
using System.Iec61131Lib;
using Eclr;
using Pcos = Eclr.Pcos;

namespace JalsaRix
{
    [FUNCTION_BLOCK]
    public class FILE_CLOSE : Pcos.ServiceFB
    {
        [VAR_INPUT("BOOL")]
        public bool Execute;
        [VAR_INPUT("UINT")]
        public UInt16 Handle;
        [VAR_OUTPUT("BOOL")]
        public bool Done;
        [VAR_OUTPUT("BOOL")]
        public bool Error;
        [VAR_OUTPUT("UINT")]
        public UInt16 ErrorID;
        bool bExecute1 = false;
        /// <summary>
        /// Slot found on the rising edge. __cb closes this object and does not look Handle up
        /// again.
        /// </summary>
        File file = null;
        public void __Init()
        {
        }
		public void __Process()
		{
            if (Execute != bExecute1)
            {
                Done = false;
                Error = false;
                ErrorID = 0;
                bExecute1 = Execute;
                if (Execute)
                {
                    file = null;
                    if (Handle > 0)
                    {
                        file = File.GetFileAtSlot(Handle);
                        if ((file != null) && file.IsReserved)
                        {
                            Pcos.ServiceThread.AnnounceService(this);
                        }
                        else
                        {
                            Done = true;
                            Error = true;
                            ErrorID = 1; // illegal file handle
                        }
                    }
                    else
                    {
                        Done = true;
                        Error = true;
                        ErrorID = 1; // illegal file handle
                    }
                }
            }
		}
        public override void __cb()
        {
            if ((file != null)
                &&
                (file.Close()))
            {
                // Clearing IsReserved frees the slot. A FILE_OPEN block still holding this handle
                // sets its own Handle output to 0 on its next cycle.
                file.IsReserved = false;
                Done = true;
                Error = false;
                ErrorID = 0;
            }
            else
            {
                // Reached both when Close returns false and when no slot was stored, so either
                // case gives ErrorID 20.
                Done = true;
                Error = true;
                ErrorID = 20; // "Cannot close file"
            }
        }
    }
}
