using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.CALVOMEX.Service
{
    /// <summary>
    /// 变量地址服务
    /// </summary>
    public interface IGlobalVariableAddressService
    {
        /// <summary>
        /// 更新全局变量的地址
        /// </summary>
        /// <param name="param">待更新的变量地址</param>
        void UpdateAddress(JToken param);
    }
}
