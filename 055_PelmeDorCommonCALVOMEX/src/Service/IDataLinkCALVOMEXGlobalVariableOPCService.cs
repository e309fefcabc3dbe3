using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.CALVOMEX.Service
{
    /// <summary>
    /// Takes the raw JToken sent to "/CALVOMEX/UpdateOPC".
    /// </summary>
    public interface IDataLinkCALVOMEXGlobalVariableOPCService
    {
        void UpdateOPC(JToken param);
    }
}
