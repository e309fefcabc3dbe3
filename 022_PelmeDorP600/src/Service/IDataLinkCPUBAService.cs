/*
 * Declares device deletion that takes a JSON token rather than a string.
 */
namespace PelmeDor.P600.Service
{
    using Newtonsoft.Json.Linq;

    public interface IDataLinkCPUBAService
    {
        void DeleteDevice(JToken param);
    }
}
