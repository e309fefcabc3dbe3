/*
 * AddLOCByName takes a JSON token and returns a string.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.P500.Service
{
    public interface IDataLinkLOCBusinessService
    {
        string AddLOCByName(JToken param);
    }
}
