/*
 * Declares one operation that deletes a variable described by a JToken.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface IDataLinkMBSVariableBService
    {
        void DeleteVariable(JToken param);
    }
}
