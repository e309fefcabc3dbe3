/*
 * Declares a lookup that returns a JSON array of groups for a string parameter.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface IPresentationProfiNetVariableGroupCBusinessService
    {
        JArray GetGroupList(string param);
    }
}
