/*
 * Returns a module code taken from the string hash of "P600.TDCP".
 */
namespace TorvoLin.P600
{
    public static class TDCPModule
    {
        public static int GetCode()
        {
            return "P600.TDCP".GetHashCode();
        }
    }
}
