/*
 * Declares one operation that adds a device identified by a single string and returns a string.
 */
namespace PelmeDor.P600.Actuator
{
    public interface IDataLinkCPUABActuator
    {
        string AddDeviceByName(string param);
    }
}
