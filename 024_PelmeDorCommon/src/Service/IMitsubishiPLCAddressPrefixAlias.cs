using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    /// <summary>
    /// 存储数据区的配置信息服务的接口
    /// </summary>
    public interface IMitsubishiPLCAddressPrefixAlias
    {

        /// <summary>  
        /// 根据参数值
        /// </summary>
        /// <returns></returns>
        JArray GetAllAliasList();

        /// <summary>  
        /// 根据参数值
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        JArray GetAliasList(string param);

        /// <summary>  
        /// 根据PLC地址前缀获取别名列表
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        string GetAddressPrefixByAlias(string param);
    }
}
