
/*
 * Gives the module code, the hash of the string "MBS".
 */
namespace PelmeDor.Common
{
    public static class MBSModule
    {
        public static int GetCode() => "MBS".GetHashCode();
    }
}
