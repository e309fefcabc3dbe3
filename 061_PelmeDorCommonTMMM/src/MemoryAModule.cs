/*
 * Supplies a module code taken from the hash of a fixed name string.
 */
namespace PelmeDor.Common.TMMM
{
    public static class MemoryAModule
    {
        public static int GetCode()
        {
            return "PelmeDor.Common.Memory.A".GetHashCode();
        }
    }
}
