/*
 * Opens the file named by Name and returns its table slot number in Handle. On a rising edge of
 * Execute, __Process rejects an empty name, a name that is already open, or the lack of a free
 * slot, setting Done and Error each time. Otherwise it keeps the slot from File.GetFreeFileSlot in
 * file and announces the block to Pcos.ServiceThread, and __cb then opens the file and sets
 * Handle. Every change of Execute clears Done, Error and ErrorID. Handle is changed only by the
 * error paths, by __cb and by the slot check at the end of __Process, so it stays valid after
 * Execute falls.
 */
using System;
using System.Iec61131Lib;
using Eclr;
using Pcos = Eclr.Pcos;

namespace JalsaRix
{
    [FUNCTION_BLOCK]
    public class FILE_OPEN : Pcos.ServiceFB
    {
        [VAR_INPUT("BOOL")]
        public bool Execute;
        [VAR_INPUT("STRING")]
        public IecString80 Name = new IecString80();
        [VAR_OUTPUT("BOOL")]
        public bool Done;
        [VAR_OUTPUT("UINT")]
        public UInt16 Handle;
        [VAR_OUTPUT("BOOL")]
        public bool Error;
        [VAR_OUTPUT("UINT")]
        public UInt16 ErrorID;
        bool bExecute1 = false;
        /// <summary>
        /// Kept after a successful open so that each later cycle can see when the slot's
        /// reservation has been cleared, for example by FILE_CLOSE.
        /// </summary>
        File file = null;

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
                    file = null;
                    byte* pBeginName = Name.s.GetIecString();
                    // An empty string and a string whose first byte is zero both count as no name,
                    // giving ErrorID 6 and Handle 0.
                    if ((Name.s.currentLength == 0)
                        || (*pBeginName == 0))
                    {
                        Handle = 0;
                        Done = true;
                        Error = true;
                        ErrorID = 6; // Handle may not be 0
                    }
                    else
                    {
                        if (!File.IsAlreadyOpen(pBeginName))
                        {
                            file = File.GetFreeFileSlot();
                            // A slot whose TableEntry is 0 is refused, because 0 is the Handle
                            // value that means no file.
                            if ((file != null)
                                &&
                                (file.TableEntry > 0))
                            {
                                Pcos.ServiceThread.AnnounceService(this);
                            }
                            else
                            {
                                Handle = 0;
                                Done = true;
                                Error = true;
                                ErrorID = 2; // no free file handle
                            }
                        }
                        else
                        {
                            Handle = 0;
                            Done = true;
                            Error = true;
                            ErrorID = 4; // file already open for write access
                        }
                    }
                }
            }

            // Librarys BrireLor eCLR V4.1 and older do not reset "Handle" 
            // of this function-block when "File.Delete" was
            // executed for a opened file and the application do not use
            // the FB again with a a "False" on the input "Execute".
            if ((Handle > 0) && (file != null) && (!file.IsReserved))
            {
                Handle = 0;
            }
        }
        public override unsafe void __cb()
        {
            if (file != null)
            {
                // Mode 1 is tried first, then mode 0, so a file that cannot be opened for writing
                // can still be returned for reading. Either way Handle receives the slot's
                // TableEntry.
                if (file.Open(Name.s.GetIecString(), 1)) // read/write
                {
                    Handle = file.TableEntry;
                    Done = true;
                    Error = false;
                    ErrorID = 0;
                }
                else if (file.Open(Name.s.GetIecString(), 0)) // read
                {
                    Handle = file.TableEntry;
                    Done = true;
                    Error = false;
                    ErrorID = 0;
                }
                else
                {
                    // Clears the reservation flag so that the slot taken by GetFreeFileSlot is not
                    // left marked as in use after the open fails.
                    file.IsReserved = false;
                    Handle = 0;
                    Done = true;
                    Error = true;
                    ErrorID = 5; // could not open file
                }
            }
            else
            {
                Handle = 0;
                Done = true;
                Error = true;
                ErrorID = 1; // illegal file handle
            }
        }
    }
    
}
