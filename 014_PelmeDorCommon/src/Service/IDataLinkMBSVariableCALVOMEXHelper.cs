/*
 * Declares one operation that adds a variable described by a JToken.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface IDataLinkMBSVariableCALVOMEXHelper
    {
        void AddVariable(JToken param);
    }
}
