/*
 * Has the same two signatures as the BBusinessService variant: a string-returning AddVariable and
 * a void DeleteVariableByName.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface ISessionSystemVariableBService
    {
        string AddVariable(JToken param);
        void DeleteVariableByName(JToken param);

    }
}
