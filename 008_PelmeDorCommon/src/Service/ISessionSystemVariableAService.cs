/*
 * Declares adding a variable list from one JSON token and deleting a list by a string.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface ISessionSystemVariableAService
    {
        void AddVariableList(JToken param);

        void DeleteVariableList(string param);
    }
}
