/*
 * Declares a variable add taking a JSON token, with no result.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.P600.Service
{
    public interface IDataLinkChannelATGVMHelper
    {
        void AddVariable(JToken param);
    }
}
