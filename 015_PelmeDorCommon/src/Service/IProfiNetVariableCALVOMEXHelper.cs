/*
 * Declares a void operation that adds a variable described by a JSON token.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface IProfiNetVariableCALVOMEXHelper
    {
        void AddVariable(JToken param);
    }
}
