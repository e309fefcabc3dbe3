/*
 * Writes Length bytes from the start of Buffer to the file in slot Handle. A rising edge of
 * Execute checks the slot and that Buffer holds at least Length bytes, then announces the block to
 * Pcos.ServiceThread. __cb calls Write and sets LengthWritten and the status outputs. Any change
 * of Execute clears Done, Error and ErrorID, but LengthWritten changes only on success.
 */
using System;
using System.Iec61131Lib;
using Eclr;
using Pcos = Eclr.Pcos;

namespace JalsaRix
{
    [FUNCTION_BLOCK]
    public class FILE_WRITE : Pcos.ServiceFB
    {
        [VAR_INPUT("BOOL")]
        public bool Execute;
        [VAR_INPUT("UINT")]
        public UInt16 Handle;
        [VAR_IN_OUT("ANY")]
        public Any Buffer = new Any();
        [VAR_INPUT("UDINT")]
        public UInt32 Length;
        [VAR_OUTPUT("BOOL")]
        public bool Done;
        [VAR_OUTPUT("UDINT")]
        public UInt32 LengthWritten;
        [VAR_OUTPUT("BOOL")]
        public bool Error;
        [VAR_OUTPUT("UINT")]
        public UInt16 ErrorID;
        bool bExecute1 = false;
        /// <summary>
        /// Slot found on the rising edge and written to later by __cb.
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
                    file = File.GetFileAtSlot(Handle);
                    if ((file != null) && file.IsReserved)
                    {
                        // Example: Buffer.nLength 32 with Length 40 gives ErrorID 12, and nothing
                        // is written.
                        if (Length > Buffer.nLength)
                        {
                            Done = true;
                            Error = true;
                            ErrorID = 12; // BufferLength is shorter than the length to write
                        }
                        else
                        {
                            Pcos.ServiceThread.AnnounceService(this);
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
        public override unsafe void __cb()
        {
            if (file != null)
            {
                int iRet = file.Write(Buffer.pValue, 0, Length);
                // A return of -1 gives ErrorID 23 and any lower value gives ErrorID 11. Neither
                // case changes LengthWritten.
                if (iRet == -1)
                {
                    Done = true;
                    Error = true;
                    ErrorID = 23; // File write failed
                }
                else if (iRet < -1)
                {
                    Done = true;
                    Error = true;
                    ErrorID = 11; // Bytes written are greater as expected
                }
                else
                {
                    // Any nonnegative return counts as success, and the count is not compared with
                    // Length. A write of fewer bytes therefore still shows Error false, with the
                    // smaller LengthWritten.
                    LengthWritten = (UInt32)iRet;
                    Done = true;
                    Error = false;
                    ErrorID = 0;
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
