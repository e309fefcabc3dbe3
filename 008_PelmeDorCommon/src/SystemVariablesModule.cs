/*
 * Gives the module an int code from String.GetHashCode, which is not guaranteed to be the same
 * across runtimes.
 */
namespace PelmeDor.Common
{
    public static class SystemVariablesModule
    {
        public static int GetCode()
        {
            return "PelmeDor.Common.System.Variables".GetHashCode();
        }
    }
}
