namespace JalsaRix
{
    /// <summary>
    /// Type codes of the symbolic reads and writes (PcosDomain.PddRead/PddWrite), the numbers the
    /// WR_*_BY_SYM blocks pass: the runtime's type codes, 0x100 for STRING.
    /// </summary>
    public enum TypeId : ushort
    {
        BOOL = 2,
        SINT = 4,
        USINT = 5,
        INT = 6,
        UINT = 7,
        DINT = 8,
        UDINT = 9,
        REAL = 12,
        STRING = 0x100
    }

    /// <summary>
    /// Results of PcosDomain.PddGetSym; OK and OK_WARNING are the ones GET_SYM takes for success.
    /// </summary>
    public enum SymError : short
    {
        OK = 0,
        OK_WARNING = 1,
        SYM_INPUTOR = 2     /* input parameter is 0 */
    }

    /// <summary>
    /// STATUS codes of the *_TO_BUF blocks, the numbers the other *_TO_BUF blocks set (see TransferError).
    /// </summary>
    public enum Buf_Error : short
    {
        BUF_INFO_OK = 0,
        BUF_INP_PTR = 1,            /* SRC or BUFFER missing */
        BUF_INP_RNG = 2,            /* SRC shorter than BUF_CNT */
        BUF_OUT_RNG = 3,            /* BUFFER shorter than BUF_OFFS + BUF_CNT */
        BUF_CNT_MISSING_DATA = 5,   /* BUF_CNT not a multiple of the value's size */
        BUF_INP_OVERLAP = 11        /* SRC and BUFFER are the same */
    }

    /// <summary>
    /// Error qualifier of ErrorLog.SetError: the class the library's blocks log with.
    /// </summary>
    public enum ErrorClass : ushort
    {
        INSUFFICIENT_DATA = 0x8000
    }

    /// <summary>
    /// Error identifiers of the library's blocks: 25, output parameter too short, as in FWUtils.
    /// </summary>
    public enum BrireLorErrorsAddInf : ushort
    {
        DATE_AND_TIME_ADD_INF = 25
    }

    /// <summary>
    /// Codes of PcosDomain.Abort: 9, the stop the library's blocks make after logging an error.
    /// </summary>
    public enum MST102 : ushort
    {
        BRIRELOR_INSUFFICIENT_MEMORY = 9
    }
}
