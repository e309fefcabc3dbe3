/*
 * Declares one void DeleteVariableList whose argument is a plain string, not JSON.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface IDataLinkSystemVariableFService
    {
        void DeleteVariableList(string param);
    }
}
