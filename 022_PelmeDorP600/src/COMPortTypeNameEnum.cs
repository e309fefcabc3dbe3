/*
 * Holds the three COM port type names as string constants in a static class rather than an enum,
 * so callers compare plain strings.
 */
namespace PelmeDor.P600
{
    public static class COMPortTypeNameEnum
    {
        public const string RS232 = "RS232";
        public const string RS485 = "RS485";
        public const string CAN = "CAN";
    }
}
