/*
 * Provides a module code computed from the hash of a fixed name string.
 */
namespace PelmeDor.Common
{
    public static class MQTTIntegrationModule
    {
        public static int GetCode()
        {
            return "MQTTIntegration".GetHashCode();
        }
    }
}
