/*
 * Holds three int limits as const fields, whose values are compiled into the code that uses them.
 */
namespace PelmeDor.Common
{
    public static class PLCConstantClass
    {
        public const int MAX_GROUP = 100;
        public const int MAX_VARIABLE = 128;
        public const int MAX_DEVICE = 32;
    }
}
