/*
 * Module type codes are stored as numeric strings, not integers, so compare them as strings.
 */
namespace PelmeDor.P500
{
    public static class ChannelGroupModuleTypeEnum
    {
        public const string DI510 = "0";
        public const string HP510 = "12";
    }
}
