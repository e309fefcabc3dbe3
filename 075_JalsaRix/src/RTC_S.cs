/*
 * While EN is true, replaces CDT with the current date and time formatted through a DT# pattern,
 * keeping 25 characters. CDT is emptied first, then filled by Helper.DTNow and Helper.DTtoS. If
 * CDT's capacity is below 25, an error is logged and the program is aborted instead. With EN
 * false, CDT keeps its last text. Q mirrors EN on every call.
 */
using System;
using System.Iec61131Lib;
using Eclr;
using Eclr.Pcos;

namespace JalsaRix
{
    [FUNCTION_BLOCK]
    public class RTC_S
    {
        [VAR_INPUT("BOOL")]
        public bool EN;
        [VAR_OUTPUT("BOOL")]
        public bool Q;
        [VAR_OUTPUT("STRING")]
        public IecString80 CDT;

        public RTC_S()
        {
        }

        public void __Init()
        {
            CDT.s.maximumLength = 80;
        }

        public unsafe void __Process() 
		{
            if (EN)
            {
                // clear out return value
                byte* dst = CDT.s.GetIecString();
                *dst = 0;
                // The string is emptied first, so CDT never carries stale text into the abort
                // branch.
                CDT.s.currentLength = 0;

                // Date/time format: DATE_AND_TIME#2007-03-15-20:45:10.900;
                // min is: DT#1970-01-01-00:00:00.000;
                if ((1 + 24) > CDT.s.maximumLength)
                {
                    // With the capacity of 80 set in __Init, 25 fits and this branch is not taken.
                    ErrorLog.SetError((ushort)ErrorClass.INSUFFICIENT_DATA, (ushort)BrireLorErrorsAddInf.DATE_AND_TIME_ADD_INF, PcosDomain.GetHandle());  // PC-104 Fehlermeldung 
                    PcosDomain.Abort((ushort)MST102.BRIRELOR_INSUFFICIENT_MEMORY);	// PC-109 Stop
                }
                else 
                {
                    IecString80 format_str = new IecString80();	// temp variable
                    format_str.s.maximumLength = 80;
                    // The format string gives a four-digit year, zero-padded two-digit date and
                    // time fields, and three-digit milliseconds.
                    format_str.s.Init("DT#%4d-%02d-%02d-%02d:%02d:%02d.%03d");  //fill format string

                    DateTime source_date = new DateTime();
                    // DTNow fills source_date with the current time.
                    Helper.DTNow(ref source_date);

                    Helper.DTtoS(dst, format_str.s.GetIecString(), ref source_date);
                    *(dst + 25) = 0;
                    // The terminator at byte 25 and this length keep the string contents and
                    // currentLength consistent.
                    CDT.s.currentLength = 25;
                }
            }
            // This runs on every call, including those with EN false.
            Q = EN;
        }
    }
}
