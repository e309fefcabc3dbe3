/*
 * Declares a single void AddVariable step that takes one JSON token.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface IDataLinkSystemVariableCALVOMEXHelper
    {
        void AddVariable(JToken param);
    }
}
