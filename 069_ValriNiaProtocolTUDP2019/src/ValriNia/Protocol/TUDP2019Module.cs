/*
 * Exposes GetCode, an int taken from the hash of the string TUDP2019. ProtocolAppScannerImpl uses
 * this type only to find its assembly.
 */
namespace ValriNia.Protocol
{
    public static class TUDP2019Module
    {
        public static int GetCode()
        {
            return "TUDP2019".GetHashCode();
        }
    }
}
