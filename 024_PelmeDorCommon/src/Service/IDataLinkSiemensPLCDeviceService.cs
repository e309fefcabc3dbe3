using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    /// <summary>
    /// Serial设备受管对象的配置信息服务的接口
    /// </summary>
    public interface IDataLinkSiemensPLCDeviceService
    {
        /// <summary>  
        /// 添加列表
        /// </summary>
        /// <param name="addDeviceListParam"></param>
        /// <param name="deviceJArray"></param> 
        /// <returns></returns>
        void AddDeviceList(JToken addDeviceListParam, JArray deviceJArray);

        /// <summary>  
        /// 添加
        /// </summary>
        /// <param name="addDeviceParam"></param> 
        /// <param name="deviceJToken"></param>
        /// <returns></returns>
        string AddDevice(JToken addDeviceParam, JToken deviceJToken);

        /// <summary>
        /// 修改Device
        /// </summary>
        /// <param name="param">修改的Device信息</param>
        void UpdateDevice(JToken param);

        /// <summary>
        /// 删除deviceList
        /// </summary>
        /// <param name="param"></param>
        void DeleteDeviceList(string param);

        /// <summary>
        /// 删除deviceList
        /// </summary>
        /// <param name="param"></param>
        void DeleteDevice(string param);

        /// <summary> 
        /// 根据DeviceName删除Device
        /// </summary>
        /// <param name="param"></param>
        void DeleteDeviceNM(JToken param);

        /// <summary>
        /// 删除Device
        /// </summary>
        /// <param name="param">删除的Device信息</param>
        void DeleteDevice(JToken param);
        
    }



}
