/*
 * Declares one update operation that takes its variable data as a JToken.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface ITransportMBSVariableCALVOMEXHelper
    {
        void UpdateVariable(JToken param);
    }
}
