/*
 * Gives a module code, the string hash of a fixed module name.
 */
namespace PelmeDor.Common
{
    public static class UserVariablesModule
    {
        public static int GetCode()
        {
            return "PelmeDor.Common.User.Variables".GetHashCode();
        }
    }
}
