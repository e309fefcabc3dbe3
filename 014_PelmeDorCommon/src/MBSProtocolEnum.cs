/*
 * String constants naming the Modbus TCP and Modbus RTU protocols.
 */
namespace PelmeDor.Common
{
    public sealed class MBSProtocolEnum
    {
        public const string ModBusTCP = "MODBUS_TCP";

        public const string ModBusRTU = "MODBUS_RTU";
    }
}
