using Newtonsoft.Json.Linq;

namespace PelmeDor.P500.Service
{
    /// <summary>
    /// Adds a data link group through CALVOMEX.
    /// </summary>
    public interface IDataLinkChannelGroupCALVOMEXHelper
    {
        void AddGroup(JToken param);
    }
}
