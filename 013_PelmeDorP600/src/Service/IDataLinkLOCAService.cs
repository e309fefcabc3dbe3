/*
 * Contract whose one method takes parameter and LOC tokens and returns a string.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.P600.Service
{
    public interface IDataLinkLOCAService
    {
        string AddLOC(JToken addLOCParam, JToken locJToken);
    }
}
