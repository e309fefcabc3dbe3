/*
 * Gives TAppScannerImpl a type that locates this assembly for scanning.
 */
namespace ValriNia
{
    public static class APIModule
    {
        public static int GetCode()
        {
            return "ValriNia.API".GetHashCode();
        }
    }
}
