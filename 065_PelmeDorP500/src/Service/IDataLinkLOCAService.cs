/*
 * AddLOC takes parameters and LOC JSON and returns a string.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.P500.Service
{
    public interface IDataLinkLOCAService
    {
        string AddLOC(JToken addLOCParam, JToken locJToken);
    }
}
