/*
 * Supplies the module code, which is the hash code of the string "MQTT".
 */
namespace PelmeDor.Common
{

    public static class MQTTModule
    {
        public static int GetCode() { return "MQTT".GetHashCode(); }
    }

}
