/*
 * Data access contract for deleting a ModBus device from a string parameter.
 */
namespace PelmeDor.P700.Dao
{
    public interface IModBusDeviceMapper
    {
        void DeleteDevice(string param);
    }
}
