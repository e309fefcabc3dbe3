/*
 * Reads a BOOL by the symbol name in IN into a local byte through PddRead. It writes the read
 * status through ERR and sets OUT only when that byte equals 1. If ERR is null, nothing is read
 * and OUT keeps its value.
 */
using System;
using System.Iec61131Lib;
using Eclr;
using Eclr.Pcos;

namespace JalsaRix
{
    [FUNCTION_BLOCK]
    public class RD_BOOL_BY_SYM
    {
        [VAR_INPUT("STRING")]
        public IecString80 IN;
        [VAR_INPUT("INT",true)]
        public unsafe short* ERR;

        [VAR_OUTPUT("BOOL")]
        public bool OUT;

        public RD_BOOL_BY_SYM()
        {
        }

        public void __Init()
        {
            // Sets the capacity of IN to its 80-character storage.
            IN.s.maximumLength = 80;
        }

        public unsafe void __Process()
        {
            if (ERR != null)
            {
                byte out_byte;
                *(ERR) = PcosDomain.PddRead(IN.s.GetIecString(), &out_byte, 0, (UInt16)TypeId.BOOL);
                OUT = out_byte == 1;
            }
        }
    }
}
