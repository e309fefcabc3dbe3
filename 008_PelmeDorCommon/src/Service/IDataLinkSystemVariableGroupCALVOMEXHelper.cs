/*
 * Declares one void AddGroup step that takes a single JSON token.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface IDataLinkSystemVariableGroupCALVOMEXHelper
    {
        void AddGroup(JToken param);
    }
}
