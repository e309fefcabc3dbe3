/*
 * DI510 channel type codes as strings: not configurable, up-count pulses or down-count pulses.
 */
namespace PelmeDor.P500
{
    public static class DI510ChannelTypeEnum
    {
        public const string NotConfigurable = "0";
        public const string UpPulseCount = "1";
        public const string DownPulseCount = "2";
    }
}
