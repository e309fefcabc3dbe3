/*
 * Declares finding a device access point item by GSD id from a JToken.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.GSD.Project.Service
{
    public interface ITransportGSDDeviceAccessPointItemBService
    {
        JToken GetDeviceByGSDId(JToken param);
    }
}
