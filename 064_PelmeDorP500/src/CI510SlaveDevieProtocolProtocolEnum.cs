/*
 * String constants naming the two protocol choices, TCP and RTU, that this class offers for the
 * TRU bus.
 */
namespace PelmeDor.P500
{
    public sealed class CI510SlaveDevieProtocolProtocolEnum
    {
        /// <summary>
        /// TRU总线TCP协议
        /// </summary>
        public const string TRUBUS_TCP = "TRUBUS_TCP";

        /// <summary>
        /// TRU总线RTU协议
        /// </summary>
        public const string TRUBUS_RTU = "TRUBUS_RTU";
    }
}
