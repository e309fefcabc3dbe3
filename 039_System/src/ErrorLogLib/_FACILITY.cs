namespace ErrorLogLib
{
    /// <summary>
    /// Error identifiers passed to Eclr.ErrorLog.SetError with the qualifier 0x8000.
    /// </summary>
    public enum _FACILITY : ushort
    {
        HARDWARE_ERROR = 1,
    }
}
