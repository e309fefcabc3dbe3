using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.GSD.Project.Service
{
    /// <summary>
    /// Neither add returns an id, so callers cannot get back the keys of what was added.
    /// </summary>
    public interface IDataLinkGSDDeviceAccessPointItemAService
    {
        /// <summary>
        /// 使用数组参数添加设备接入点
        /// </summary>
        /// <param name="addDeviceListParam"></param>
        /// <param name="deviceJArray"></param>
        void AddDeviceList(JToken addDeviceListParam, JArray deviceJArray);

        /// <summary>
        /// 使用对象参数添加设备接入点
        /// </summary>
        /// <param name="addDeviceParam"></param>
        /// <param name="deviceJToken"></param>
        void AddDevice(JToken addDeviceParam, JToken deviceJToken);
    }
}
