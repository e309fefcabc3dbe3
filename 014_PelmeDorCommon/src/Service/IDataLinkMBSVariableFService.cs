/*
 * Declares one operation that deletes a variable list identified by a string.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface IDataLinkMBSVariableFService
    {
        void DeleteVariableList(string param);
    }
}
