using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.CALVOMEX.Service
{
    /// <summary>
    /// 变量OPC服务
    /// </summary>
    public interface IGlobalVariableOPCService
    {
        /// <summary>
        /// 更新全局变量的OPC
        /// </summary>
        /// <param name="param">待更新的变量OPC</param>
        void UpdateOPC(JToken param);
    }
}
