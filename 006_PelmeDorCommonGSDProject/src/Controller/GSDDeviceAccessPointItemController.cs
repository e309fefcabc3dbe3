/*
 * Relays device access point item operations to the DeviceService field: adding a device, listing
 * devices, reading one by device id or by GSD id, and deleting. The route prefix /Project/GSD is
 * also declared by several other controllers in this namespace, and the endpoint names here differ
 * from theirs. Each method is a single call with no checks; the field must be set first, or every
 * call throws NullReferenceException.
 */
using Mimevan.Tools.CSS;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.App.Local;
using Newtonsoft.Json.Linq;
using System;
using PelmeDor.Common.GSD.Project.Service;

namespace PelmeDor.Common.GSD.Project.Controller
{
    /// <summary>
    /// GSD设备接入点项控制器
    /// </summary>
    [AppController("/Project/GSD", Description = "GSD设备接入点项控制器")]
    public class GSDDeviceAccessPointItemController
    {
        /// <summary>
        /// GSD设备接入点项服务
        /// </summary>
        [AppResource("Project.GSDDeviceAccessPointItemService", Description ="GSD设备接入点项服务")]
        public IGSDDeviceAccessPointItemService DeviceService;

        /// <summary>
        /// 新增GSD设备
        /// </summary>
        /// <param name="param">GSD设备传输参数</param>
        /// <returns>设备ID或空</returns>
        [AppUri("AddDevice", Description = "新增GSD设备")]
        public String AddDevice([AppParameter] JToken param)
        {
            return DeviceService.AddDevice(param);
        }

        /// <summary>
        /// 获取GSD接口列表
        /// </summary>
        /// <param name="param">通用参数，项目ID</param>
        /// <returns>GSD接口列表</returns>
        [AppUri("GetDeviceList", Description = "获取GSD接口列表")]
        public JArray GetDeviceList([AppParameter]string param)
        {
            // GetDeviceList returns a JArray while GetDevice and GetDeviceByGSDId return a JToken;
            // the array type comes straight from the service signature.
            return DeviceService.GetDeviceList(param);
        }

        /// <summary>
        /// 获取GSD设备
        /// </summary>
        /// <param name="param">通用参数，设备ID</param>
        /// <returns>设备对象</returns>
        [AppUri("GetDevice", Description = "获取GSD设备")]
        public JToken GetDevice([AppParameter()]string param)
        {
            return DeviceService.GetDevice(param);
        }

        /// <summary>
        /// 获取GSD设备信息通过GSD接口的id
        /// </summary>
        /// <param name="param">通用参数，格式{"Id":"String","ProjectId":"String"}</param>
        /// <returns>GSD设备信息</returns>
        [AppUri("GetDeviceByGSDId", Description = "获取GSD设备信息通过GSD接口的id")]
        public JToken GetDeviceByGSDId([AppParameter] JToken param)
        {
            return DeviceService.GetDeviceByGSDId(param);
        }

        /// <summary>
        /// 删除GSD设备列表
        /// </summary>
        /// <param name="param">通用参数，格式[接口ID]</param>
        [AppUri("DeleteDevice", Description = "删除GSD设备列表")]
        public void DeleteDevice([AppParameter()] string param)
        {
            // Although the method name is singular, the doc comment gives the argument as a list
            // of interface ids in one string; parsing it is left to the service.
            DeviceService.DeleteDevice(param);
        }

    }
}
