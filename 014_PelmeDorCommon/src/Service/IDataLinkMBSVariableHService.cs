/*
 * Declares adding a variable list from one JToken; the result is a JArray.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface IDataLinkMBSVariableHService
    {
        JArray AddVariableList(JToken param);
    }
}
