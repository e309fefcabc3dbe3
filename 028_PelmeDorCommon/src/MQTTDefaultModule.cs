/*
 * Gives the default MQTT module an integer code, taken as the hash code of a fixed string.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using NLog;

namespace PelmeDor.Common
{
    public static class MQTTDefaultModule
    {
        public static int GetCode()
        {
            return "MQTTDefault".GetHashCode();
        }
    }
}
