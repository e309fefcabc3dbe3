/*
 * Brand names as string constants; GetDevice compares Brand with Modbus.
 */
namespace PelmeDor.P500
{
    public class P500PLCDeviceBrandEnum
    {
        public const string Siemens = "Siemens";
        public const string Mitsubishi = "Mitsubishi";
        public const string Modbus = "Modbus";
    }
}
