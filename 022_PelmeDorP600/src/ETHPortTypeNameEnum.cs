/*
 * Holds the two Ethernet port type names as string constants.
 */
namespace PelmeDor.P600
{
    public static class ETHPortTypeNameEnum
    {
        public const string LAN = "LAN";

        /// <summary>
        /// The member name starts with an underscore because C# identifiers cannot begin with a
        /// digit. The stored value itself has no underscore.
        /// </summary>
        public const string _4G = "4G";
    }
}
