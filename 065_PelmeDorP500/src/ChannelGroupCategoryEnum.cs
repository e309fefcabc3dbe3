/*
 * String constants naming channel group categories, where each value equals its own field name.
 */
namespace PelmeDor.P500
{
    public static class ChannelGroupCategoryEnum
    {
        public const string DO = "DO";
        public const string DI = "DI";
        public const string AO = "AO";
        public const string AI = "AI";
        public const string HP = "HP";
    }
}
