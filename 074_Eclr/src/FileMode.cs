namespace Eclr
{
    using System;

    [Managed]
    [Obsolete("Use 'System.IO.FileMode' instead")]
    public enum FileMode : ushort
    {
        /// <summary>
        /// Values are ushort so they can be passed as File.Open's fileMode argument.
        /// </summary>
        Create = 0,         //!< Create new file (delete existing file)
        Open = 1,           //!< Open existing file
    }

    [Obsolete("Use 'System.IO.SeekOrigin' instead")]
    [Managed]
    public enum FileSeekOrigin : ushort
    {
        /// <summary>
        /// Passed as the origin argument to File.Seek.
        /// </summary>
        Begin = 0,          //!< Absolute position
        Current = 1,        //!< Relative to current position
        End = 2,            //!< Relative to end of file
    }
}
