/*
 * Declares two ways to add Ethernet ports. AddPortList takes a JSON parameter plus a port array,
 * and AddPort takes a parameter plus a single port token and returns a string.
 */
namespace PelmeDor.P600.Service
{
    using Newtonsoft.Json.Linq;

    public interface IDataLinkETHPortAService
    {
        void AddPortList(JToken addPortListParam, JArray portJArray);

        string AddPort(JToken addPortParam, JToken portJToken);
    }
}
