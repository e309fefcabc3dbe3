/*
 * Holds string codes used by the P500 plug-in: channel direction codes with a name lookup, two
 * Modbus protocol identifiers and the two device type names.
 */
namespace ValriNia.P500
{
    public static class ChannelIOTypeEnum
    {
        public const string Input = "1";
        public const string Output = "2";
        public const string ALL = "3";
        /// <summary>
        /// Maps "1", "2" and "3" to INPUT, OUTPUT and INPUTANDOUTPUT; null, empty or any other text
        /// yields UNKNOWN.
        /// </summary>
        public static string GetName(string param)
        {
            string ret = "UNKNOWN";
            if (string.IsNullOrEmpty(param))
            {

            }
            else if (param == Input)
            {
                ret = "INPUT";
            }
            else if (param == Output)
            {
                ret = "OUTPUT";
            }
            else if (param == ALL)
            {
                ret = "INPUTANDOUTPUT";
            }
            return ret;
        }
    }
    public sealed class ModbusProtocolEnum
    {
        public const string TRUBUSTCP = "TRUBUS_TCP";
        public const string TRUBUSRTU = "TRUBUS_RTU";
    }
    public sealed class DeviceTypeEnum
    {
        public const string PU510 = "PU510";
        public const string CI510 = "CI510";
    }
}
