using Newtonsoft.Json.Linq;

namespace PelmeDor.P500.Service
{
    /// <summary>
    /// Updates the OPC setting through CALVOMEX.
    /// </summary>
    public interface ITransportChannelCALVOMEXHelper
    {
        void UpdateOPC(JToken param);
    }
}
