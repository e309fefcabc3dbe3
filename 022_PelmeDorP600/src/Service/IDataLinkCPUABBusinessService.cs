/*
 * Declares one operation that adds a device identified by a string and returns a string.
 */
namespace PelmeDor.P600.Service
{
    public interface IDataLinkCPUABBusinessService
    {
        string AddDeviceByName(string param);
    }
}
