/*
 * Declares two ways to add COM ports. AddPortList takes a JSON parameter plus an array of ports,
 * and AddPort takes a parameter plus a single port token and returns a string.
 */
namespace PelmeDor.P600.Service
{
    using Newtonsoft.Json.Linq;

    public interface IDataLinkCOMPortAService
    {
        void AddPortList(JToken addPortListParam, JArray portJArray);

        string AddPort(JToken addPortParam, JToken portJToken);
    }
}
