/*
 * AddLOCByName takes parameters and a name string and returns a string.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.P500.Service
{
    public interface IDataLinkLOCEService
    {
        string AddLOCByName(JToken addLOCParam, string locName);
    }
}
