/*
 * Holds shared constants: a module code computed from a string's hash, the channel direction codes
 * with their display names, and the slave device type codes.
 */
namespace PelmeDor.P500
{
    public static class ChannelModule
    {
        public static int GetCode()
        {
            // The code is the runtime's hash of a fixed string, so it is computed at call time
            // rather than written in the source as a number.
            return "P500Channel".GetHashCode();
        }
    }

    public static class ChannelIOTypeEnum
    {
        public const string Input = "1";
        public const string Output = "2";
        public const string ALL = "3";

        public static string GetName(string param)
        {
            // Null, empty and unmatched values all keep UNKNOWN; for example "2" gives OUTPUT and
            // "4" gives UNKNOWN.
            string ret = "UNKNOWN";
            if (string.IsNullOrEmpty(param))
            {

            }
            else
            {
                switch (param)
                {
                    case Input: ret = "INPUT"; break;
                    case Output: ret = "OUTPUT"; break;
                    case ALL: ret = "INPUTANDOUTPUT"; break;
                }
            }
            return ret;
        }
    }

    public class SlaveDeviceTypeEnum
    {
        public const string LocalIOC = "2";
        public const string CI510 = "3";
        public const string ModBus = "6";

        #region 无实际意义功能代码
        public SlaveDeviceTypeEnum() { }
        #endregion
    }
}
