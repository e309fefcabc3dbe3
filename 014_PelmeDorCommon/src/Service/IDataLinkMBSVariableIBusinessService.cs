/*
 * Declares adding one variable from a JToken; the result is a string.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface IDataLinkMBSVariableIBusinessService
    {
        string AddVariable(JToken param);
    }
}
