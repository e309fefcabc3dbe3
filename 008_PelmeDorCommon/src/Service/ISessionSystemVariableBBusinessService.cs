/*
 * Declares a string-returning AddVariable from JSON and a void DeleteVariableByName that also
 * takes JSON.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface ISessionSystemVariableBBusinessService
    {
        string AddVariable(JToken param);
        void DeleteVariableByName(JToken param);
    }
}
