/*
 * Gives the module a numeric code, the hash code of the string "GSD".
 */
namespace PelmeDor.Common.GSD
{
    public static class GSDModule
    {

        public static int GetCode()
        {
            return "GSD".GetHashCode();
        }

    }
}
