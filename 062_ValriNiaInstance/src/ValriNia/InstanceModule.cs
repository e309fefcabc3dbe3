/*
 * Its type locates this assembly for scanning; GetCode returns a fixed string's hash code.
 */
namespace ValriNia
{
    public static class InstanceModule
    {
        public static int GetCode()
        {
            return "AlvaTec.Instance".GetHashCode();
        }
    }
}
