using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    /// <summary>
    /// 存储数据区的配置信息服务的接口
    /// </summary>
    public interface IMitsubishiPLCDeviceBusinessService
    {
        /// <summary>  
        /// 添加一个
        /// </summary>
        /// <param name="param"></param> 
        /// <returns></returns>
        string AddDevice(JToken param);

        /// <summary>
        /// Updates the device described by the token. Add returns a string, while update and delete
        /// return nothing.
        /// </summary>
        void UpdateDevice(JToken param);

        /// <summary>  
        /// 根据参数值删除对应的PLCDevice
        /// </summary>
        /// <param name="param"></param>
        void DeleteDevice(string param);

    }
}
