using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.CALVOMEX.Service
{
    /// <summary>
    /// 变量管理传输接口
    /// </summary>
    public interface ITransportCALVOMEXGlobalGroupService
    {
        /// <summary>
        /// 根据名称获取变量组
        /// </summary>
        /// <param name="param">名称</param>
        /// <returns></returns>
        JToken GetGroupByName(string param);
        /// <summary>
        /// 根据名称获取变量组列表
        /// </summary>
        /// <param name="param">不传时返回全部列表</param>
        /// <returns></returns>
        JArray GetGroupListByName(string param);
    }
}
