using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    /// <summary>
    /// 存储数据区的配置信息服务的接口
    /// </summary>
    public interface IDataLinkMitsubishiPLCStorageAreaService
    {
        /// <summary>
        /// Adds several areas from one token. AddArea takes the request and the area separately.
        /// </summary>
        void AddAreaList(JToken param);

        /// <summary>  
        /// 添加一个
        /// </summary>
        /// <param name="addAreaParam"></param>
        /// <param name="areaJToken"></param>
        /// <returns></returns>
        void AddArea(JToken addAreaParam, JToken areaJToken);

        /// <summary>  
        /// 根据参数值删除对应的AreaList
        /// </summary>
        /// <param name="param">数据区的名称</param>
        void DeleteAreaList(string param);

    }



}
