/*
 * Gives the P600 module a code: the runtime hash of "P600".
 */
namespace PelmeDor.P600
{
    public static class P600Module
    {
        public static int GetCode()
        {
            return "P600".GetHashCode();
        }
    }
}
