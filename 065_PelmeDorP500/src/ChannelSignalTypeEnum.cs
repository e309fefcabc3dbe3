/*
 * Signal type codes as numeric strings: analog, digital, and all.
 */
namespace PelmeDor.P500
{
    public static class ChannelSignalTypeEnum
    {
        public const string AnalogSignal = "1";
        public const string DigitalSignal = "2";
        public const string AllSignal = "3";
    }
}
