/*
 * Declares a lookup that returns a JSON array of groups for a string parameter.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface ITransportProfiNetArgumentGroupBBusinessService
    {
        JArray GetGroupList(string param);
    }
}
