/*
 * Declares importing a variable list from a JToken; the result is a JArray.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface IImportMBSVariableBusinessService
    {
        JArray ImportVariableList(JToken param);
    }
}
