/*
 * Error codes, cast to ushort and passed to ErrorLog.SetError as qualifier/identifier pairs; the
 * scheduler reports watchdog expiry and CPU overload with them. Every qualifier is 0x8000, so only
 * the identifier tells errors apart.
 */
using System.Iec61131Lib;

namespace Eclr.Pcos
{
    public enum ErrorCodes : ushort
    {
        /// <summary>
        /// Members come in pairs named alike, and SetError takes the qualifier before the
        /// identifier.
        /// </summary>
        WatchdogErrorQualifier = 0x8000,
        WatchdogErrorIdentifier = 1,
        MaximumCpuLoadExceededQualifier = 0x8000,
        MaximumCpuLoadExceededIdentifier = 2,
        FileErrorQualifier = 0x8000,
        FileErrorIdentifier = 3,

        TestInfoErrorQualifier = 0x8000,
        /// <summary>
        /// Shares the value 3 with FileErrorIdentifier, so the two are equal once cast to ushort.
        /// </summary>
        TestInfoError = 3,
        TestInfoSringError = 4,

        StrErrPlcStopQualifier = 0x8000,
        StrErrPlcStopIdentifier = 16,
        StrErrNoPlcStopQualifier = 0x8000,
        StrErrNoPlcStopIdentifier = 17,
        StrErrOutputTooShortQualifier = 0x8000,
        StrErrOutputTooShortIdentifier = 18,
        StrErrInputTooShortQualifier = 0x8000,
        StrErrInputTooShortIdentifier = 19,

        StrErrInvParQualifier = 0x8000,
        StrErrInvParIdentifier = 20,
        StrErrIdenticalQualifier = 0x8000,
        StrErrIdenticalIdentifier = 21,
        StrErrInvCmpQualifier = 0x8000,
        StrErrInvCmpIdentifier = 22,
        StrErrInvDTypeQualifier = 0x8000,
        StrErrInvDTypeIdentifier = 23,
        StrErrFormatStrQualifier = 0x8000,
        StrErrFormatStrIdentifier = 24,
        StrErrInvValQualifier = 0x8000,
        StrErrInvValIdentifier = 25,
        StrErrStrCnvQualifier = 0x8000,
        StrErrStrCnvIdentifier = 26,

        NoWarmStarQual = 0x8000,
        NoWarmStartID = 27,


        /// <summary>
        /// One above the highest identifier, 27.
        /// </summary>
        MaxErrors = 28
    }
}
