/*
 * Declares a void operation that adds a group described by a JSON token.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface IProfiNetVariableGroupHubCALVOMEXHelper
    {
        void AddGroup(JToken param);
    }
}
