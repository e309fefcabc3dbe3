using Eclr;

namespace System.Iec61131Lib
{
    /// <summary>
    /// Instruct compiler to generate I/O information.
    /// </summary>
    public enum LocationPrefix : int
    {
        /// <summary>
        /// Specifies input location
        /// </summary>
        I = 1,
        /// <summary>
        /// Specifies output location
        /// </summary>
        Q,
        /// <summary>
        /// Specifies marker 0 location
        /// </summary>
        M0,
        /// <summary>
        /// Specifies marker 1 location
        /// </summary>
        M1,
        /// <summary>
        /// Specifies marker 2 location
        /// </summary>
        M2,
        /// <summary>
        /// Specifies marker 3 location
        /// </summary>
        M3,
        /// <summary>
        /// Marker 1 and 2 locations under the names older applications give them
        /// </summary>
        Multi1 = M1,
        Multi2 = M2,
        /// <summary>
        /// Specifies a word location that the runtime addresses indirectly
        /// </summary>
        IndirectWord = M3 + 1
    }
}
