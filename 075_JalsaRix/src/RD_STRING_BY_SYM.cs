/*
 * Reads the variable named by IN as a STRING directly into the caller's result string, which is
 * pinned while PddRead writes into it. The read status comes back through ERR.
 */
using System;
using System.Iec61131Lib;
using Eclr;
using Eclr.Pcos;

namespace JalsaRix
{
    [FUNCTION("STRING")]
    public class RD_STRING_BY_SYM
    {
        public static unsafe void __Process(ref IecStringEx RD_STRING_BY_SYM,
                                     [VAR_INPUT("STRING", true)] ref IecStringEx IN,
                                     [VAR_INPUT("INT", true)] ref short ERR) 
        {
            fixed (IecStringEx* ptr = &RD_STRING_BY_SYM)
            {
                // The size covers the string header, the maximum characters and one terminator
                // byte. For maximumLength 80, this is sizeof(IecStringEx) + 81.
                int length = sizeof(IecStringEx) + RD_STRING_BY_SYM.maximumLength + 1;

                ERR = PcosDomain.PddRead(IN.GetIecString(), ptr, length, (UInt16)TypeId.STRING);
            }
        }
    }
}
