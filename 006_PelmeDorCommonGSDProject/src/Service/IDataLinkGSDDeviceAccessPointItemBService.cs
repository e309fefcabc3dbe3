using System;
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.GSD.Project.Service
{
    /// <summary>
    /// Deletes the list by parent id, or a single device as JSON.
    /// </summary>
    public interface IDataLinkGSDDeviceAccessPointItemBService
    {
        /// <summary>
        /// 删除来自父对象id设备接入点列表(根据id)
        /// </summary>
        /// <param name="param"></param>
        void DeleteDeviceList(String param);

        /// <summary>
        /// 删除来自父对象的设备接入点(根据id)
        /// </summary>
        /// <param name="param"></param>
        void DeleteDevice(JToken param);
    }
}
