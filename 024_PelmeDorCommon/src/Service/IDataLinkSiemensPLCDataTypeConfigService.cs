using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    /// <summary>
    /// PLC数据表的配置信息服务的接口
    /// </summary>
    public interface IDataLinkSiemensPLCDataTypeConfigService
    {
        /// <summary>  
        /// 根据尺寸前缀查询数据类型列表
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        JArray GetDataTypeListBySizePrefix(JToken param);

        /// <summary>  
        /// 根据区名查询数据类型列表
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        JArray GetDataTypeListByAddressPrefix(string param);

        /// <summary>  
        /// 根据数据类型
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        JToken GetDataTypeBySizePrefix(JToken param);


        /// <summary>  
        /// 根据地址前缀查询数据类型
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        JToken GetDataTypeByAddressPrefix(JToken param);


    }
}
