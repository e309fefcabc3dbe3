/*
 * Declares one operation that deletes a device identified by a string, with no result.
 */
namespace PelmeDor.P600.Actuator
{
    public interface IDataLinkCPUBBActuator
    {
        void DeleteDevice(string param);
    }
}
