using Newtonsoft.Json.Linq;

namespace PelmeDor.P500.Service
{
    /// <summary>
    /// Adds a data link variable through CALVOMEX.
    /// </summary>
    public interface IDataLinkChannelCALVOMEXHelper
    {
        void AddVariable(JToken param);
    }
}
