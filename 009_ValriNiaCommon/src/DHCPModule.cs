/*
 * Provides a module code computed as the hash of the string "DHCP".
 */
namespace ValriNia.Common
{
    public static class DHCPModule
    {
        public static int GetCode() {
            return "DHCP".GetHashCode();
        }
    }
}
