/*
 * Contract with two methods, each mapping a JSON token to a string result.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.P600.Service
{
    public interface IDataLinkLOCHubCMemoryHelper
    {
        string AddGroup(JToken param);

        string AddPointer(JToken param);
    }
}
