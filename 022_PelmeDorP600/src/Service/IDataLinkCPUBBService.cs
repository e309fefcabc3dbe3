/*
 * Declares one operation that deletes a device identified by a string.
 */
namespace PelmeDor.P600.Service
{
    public interface IDataLinkCPUBBService
    {
        void DeleteDevice(string param);
    }
}
