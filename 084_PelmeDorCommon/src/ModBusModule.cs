/*
 * Returns the module code as the string hash of "ModBus".
 */
namespace PelmeDor.Common
{
    public static class ModBusModule
    {
        public static int GetCode()
        {
            return "ModBus".GetHashCode();
        }
    }
}
