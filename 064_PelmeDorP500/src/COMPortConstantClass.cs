/*
 * Static holder for one shared compile-time integer constant, MAX_DEVICE, equal to 32.
 */
namespace PelmeDor.P500
{
    public static class COMPortConstantClass
    {
        public const int MAX_DEVICE = 32;
    }
}
