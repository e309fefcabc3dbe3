/*
 * Module code taken from the hash of a fixed name; string.GetHashCode is not guaranteed stable
 * across runtimes.
 */
namespace PelmeDor.P500
{
    public class P500PLCModule
    {
        public static int GetCode()
        {
            return "P500PLC".GetHashCode();
        }
    }
}
