using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.CALVOMEX.Service
{
    /// <summary>
    /// Takes the raw JToken sent to "/CALVOMEX/UpdateAddress".
    /// </summary>
    public interface IDataLinkCALVOMEXGlobalVariableAddressService
    {
        void UpdateAddress(JToken param);
    }
}
