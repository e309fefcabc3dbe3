using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    /// <summary>
    /// 存储数据区的配置信息服务的接口
    /// </summary>
    public interface IDataLinkSiemensPLCStorageAreaConfigService
    {
        /// <summary>
        /// Returns every storage area. A single area is looked up by name.
        /// </summary>
        JArray GetAreaList();

        /// <summary>
        /// 根据区名查询存储区
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        JToken GetAreaByName(string param);

    }



}
