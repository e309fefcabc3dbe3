/*
 * Deletes the file named by Name. A rising edge of Execute rejects an empty name with ErrorID 6
 * and otherwise announces the block to Pcos.ServiceThread. __cb then calls File.Delete and reports
 * ErrorID 21 when it returns false.
 */
using System;
using System.Iec61131Lib;
using Eclr;
using Pcos = Eclr.Pcos;

namespace JalsaRix
{
    [FUNCTION_BLOCK]
    public class FILE_REMOVE : Pcos.ServiceFB
    {
        [VAR_INPUT("BOOL")]
        public bool Execute;
        [VAR_INPUT("STRING")]
        public IecString80 Name = new IecString80();
        [VAR_OUTPUT("BOOL")]
        public bool Done;
        [VAR_OUTPUT("BOOL")]
        public bool Error;
        [VAR_OUTPUT("UINT")]
        public UInt16 ErrorID;
        bool bExecute1 = false;
        public void __Init()
        {
            Name.s.maximumLength = 80;
        }
        public unsafe void __Process()
        {
            if (Execute != bExecute1)
            {
                Done = false;
                Error = false;
                ErrorID = 0;
                bExecute1 = Execute;
                if (Execute)
                {
                    // Only the current length is tested here. FILE_OPEN also rejects a name whose
                    // first byte is zero.
                    if (Name.s.currentLength == 0)
                    {
                        Done = true;
                        Error = true;
                        ErrorID = 6; // handle may not be 0
                        return;
                    }
                    Pcos.ServiceThread.AnnounceService(this);
                }
            }
        }

        public override unsafe void __cb()
        {
            // Works by name, not by handle, so a file can be deleted while a FILE_OPEN block still
            // holds a handle to it. That block's final Handle check covers this case.
            if (!File.Delete(Name.s.GetIecString()))
            {
                Done = true;
                Error = true;
                ErrorID = 21; // could not Delete File
            }
            else
            {
                Done = true;
                Error = false;
                ErrorID = 0;
            }
        }
    }
}
