/*
 * Declares one operation that deletes a variable identified by a string.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface IDataLinkMBSVariableDService
    {
        void DeleteVariable(string param);
    }
}
