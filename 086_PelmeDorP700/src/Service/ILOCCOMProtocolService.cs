using Newtonsoft.Json.Linq;

namespace PelmeDor.P700.Service
{
    /// <summary>
    /// 网络配置服务接口
    /// </summary>
    public interface ILOCCOMProtocolService
    {
        /// <summary>
        /// 添加LOC串行端口网络配置
        /// </summary>
        /// <param name="param">LOC串行端口网络配置JSON</param>
        void AddProtocol(JToken param);

        /// <summary>
        /// 根据指定的父节点ID获取LOC网络配置列表
        /// </summary>
        /// <param name="param">父节点ID</param>
        /// <returns>LOC网络配置列表</returns>
        JArray GetProtocolList(string param);

    }
}
