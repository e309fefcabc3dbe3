using Newtonsoft.Json.Linq;

namespace PelmeDor.P700.Service
{
    /// <summary>
    /// 网络配置服务接口
    /// </summary>
    public interface IIOCProtocolService
    {
        /// <summary>
        /// 添加IOC网络配置
        /// </summary>
        /// <param name="param">IOC网络配置JSON</param>
        void AddProtocol(JToken param);

        /// <summary>
        /// 根据指定的父节点ID获取IOC网络配置
        /// </summary> 
        /// <param name="param">父节点ID</param>
        /// <returns>IOC网络配置</returns>
        JToken GetProtocolByParentId(string param);
    }
}
