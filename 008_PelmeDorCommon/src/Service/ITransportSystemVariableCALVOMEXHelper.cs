/*
 * Declares another void UpdateOPC(JToken) contract, named as a helper rather than a service.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface ITransportSystemVariableCALVOMEXHelper
    {
        void UpdateOPC(JToken param);
    }
}
