using Newtonsoft.Json.Linq;

namespace PelmeDor.P500.Service
{
    /// <summary>
    /// Adds a variable through the CALVOMEX helper.
    /// </summary>
    public interface IChannelVariableCALVOMEXHelper
    {
        void AddVariable(JToken param);
    }
}
