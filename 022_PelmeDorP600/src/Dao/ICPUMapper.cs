/*
 * Declares CPU device persistence: a full update from JSON and an IP address update by device id,
 * both returning an int.
 */
namespace PelmeDor.P600.Dao
{
    using Newtonsoft.Json.Linq;

    public interface ICPUMapper
    {
        int UpdateDevice(JToken param);

        int UpdateIPAddress(string deviceId, string ipAddress);
    }
}
