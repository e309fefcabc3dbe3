using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.CALVOMEX.Service
{
    /// <summary>
    /// Used only by the "/CALVOMEX/Unsafe" clear endpoint.
    /// </summary>
    public interface IDataLinkCALVOMEXGlobalGroupUnsafeService
    {
        void ClearGroupByDataId(string param);
    }
}
