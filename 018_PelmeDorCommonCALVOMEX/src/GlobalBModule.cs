/*
 * Returns a module code computed by hashing a fixed string literal.
 */
namespace PelmeDor.Common.CALVOMEX
{
    public static class GlobalBModule
    {
        public static int GetCode()
        {
            return ("PelmeDor.Common.Global.B").GetHashCode();
        }
    }
}
