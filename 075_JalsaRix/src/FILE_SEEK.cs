/*
 * Moves the position of the file in slot Handle. A rising edge of Execute looks up the slot and,
 * if it exists and is reserved, announces the block to Pcos.ServiceThread. __cb maps Mode to a
 * seek origin, calls Seek with Position and turns its return value into Done, Error and ErrorID.
 * Any change of Execute clears those outputs first.
 */
using System;
using System.Iec61131Lib;
using Eclr;
using Pcos = Eclr.Pcos;

namespace JalsaRix
{
    [FUNCTION_BLOCK]
    public class FILE_SEEK : Pcos.ServiceFB
    {
        [VAR_INPUT("BOOL")]
        public bool Execute;
        [VAR_INPUT("UINT")]
        public UInt16 Handle;
        [VAR_INPUT("DINT")]
        public Int32 Position;
        [VAR_INPUT("UINT")]
        public UInt16 Mode;
        [VAR_OUTPUT("BOOL")]
        public bool Done;
        [VAR_OUTPUT("BOOL")]
        public bool Error;
        [VAR_OUTPUT("UINT")]
        public UInt16 ErrorID;
        bool bExecute1 = false;
        /// <summary>
        /// Slot found on the rising edge and used later by __cb.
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
                    // Handle 0 is not tested separately here. Whether Handle names a usable file
                    // depends only on GetFileAtSlot returning a reserved slot.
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
            }
        }
        public override void __cb()
        {
            if (file != null)
            {
                // Mode 1 selects Begin and Mode 2 selects End. Every other value, including 0,
                // keeps Current.
                FileSeekOrigin fsorigin = FileSeekOrigin.Current;
                if (Mode == 1)
                {
                    fsorigin = FileSeekOrigin.Begin;
                }
                else if (Mode == 2)
                {
                    fsorigin = FileSeekOrigin.End; 
                }
                // The origin is passed as its UInt16 value, together with the signed Position.
                int iRet = file.Seek(Position, (UInt16)fsorigin);
                // A return of -1 gives ErrorID 13 and any lower value gives ErrorID 24. Zero or
                // above counts as success.
                if (iRet == -1)
                {
                    Done = true;
                    Error = true;
                    ErrorID = 13; // File cannot seek
                }
                else if (iRet < -1)
                {
                    Done = true;
                    Error = true;
                    ErrorID = 24; // Unexpected error occured while file seek
                }
                else
                {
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
