/*
 * Reads up to MaxLength bytes from the open file in slot Handle into Buffer. A rising edge of
 * Execute checks the handle and that Buffer can hold MaxLength bytes, then announces the block to
 * Pcos.ServiceThread. __cb performs the read and sets LengthRead and the status outputs. Any
 * change of Execute clears Done, Error and ErrorID, but LengthRead keeps its last value until a
 * read returns a count.
 */
using System;
using System.Iec61131Lib;
using Eclr;
using Pcos = Eclr.Pcos;

namespace JalsaRix
{
    [FUNCTION_BLOCK]
    public class FILE_READ : Pcos.ServiceFB
    {
        [VAR_INPUT("BOOL")]
        public bool Execute;
        [VAR_INPUT("UINT")]
        public UInt16 Handle;
        [VAR_IN_OUT("ANY")]
        public Any Buffer = new Any();
        [VAR_INPUT("UDINT")]
        public UInt32 MaxLength;
        [VAR_OUTPUT("BOOL")]
        public bool Done;
        [VAR_OUTPUT("UDINT")]
        public UInt32 LengthRead;
        [VAR_OUTPUT("BOOL")]
        public bool Error;
        [VAR_OUTPUT("UINT")]
        public UInt16 ErrorID;
        bool bExecute1 = false;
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
                            // Rejected before any service is announced: Buffer.nLength 64 with
                            // MaxLength 100 gives ErrorID 12 and no read takes place.
                            if (MaxLength > Buffer.nLength)
                            {
                                Done = true;
                                Error = true;
                                ErrorID = 12; // BufferLength is shorter than the read length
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
                // Reads into the start of Buffer. A negative return is treated as failure.
                int cntRead = file.Read(Buffer.pValue, 0, MaxLength);
                // A negative count gives ErrorID 22 and leaves LengthRead at its earlier value.
                if (cntRead <= -1)
                {
                    Done = true;
                    Error = true;
                    ErrorID = 22; // File read failed
                }
                else if (cntRead < MaxLength)
                {   // warning: not possible to read MaxLength bytes !
                    // A short read is flagged as an error but still reports its count: MaxLength
                    // 100 with 40 bytes read gives Error true, ErrorID 10 and LengthRead 40.
                    Done = true;
                    Error = true;
                    ErrorID = 10; // Bytes read are less as expected
                    LengthRead = (UInt32)cntRead;
                }
                else
                {
                    // Only a count of at least MaxLength ends here. With MaxLength 0, any
                    // nonnegative result is treated as success.
                    LengthRead = (UInt32)cntRead;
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
