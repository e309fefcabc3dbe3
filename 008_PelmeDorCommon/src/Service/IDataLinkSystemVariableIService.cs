/*
 * Declares one void DeleteVariableByName that receives its input as a JSON token.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface IDataLinkSystemVariableIService
    {
        void DeleteVariableByName(JToken param);
    }
}
