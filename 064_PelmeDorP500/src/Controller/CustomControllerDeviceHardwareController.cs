/*
 * Maps routes under /Hardware/ControllerDevice/Custom onto the custom controller device hardware
 * service. The routes cover listing, lookup by name, add, update, delete, duplicate checking, a
 * template, and the module list for a device IP. Each action forwards its parameter unchanged and
 * returns the service result as is, so all validation and storage rules live in the service.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.P500.Service;

namespace PelmeDor.P500.Controller
{
    /// <summary>
    /// 控制器自定义控制器设备实施控制类
    /// </summary>
    [AppControllerAttribute("/Hardware/ControllerDevice/Custom")]
    public class CustomControllerDeviceHardwareController
    {
        /// <summary>
        /// 自定义控制器设备实施服务接口
        /// </summary>
        [AppResource("CustomCIDeviceHardwareService")]
        public ICustomCIDeviceHardwareService DeviceService;

        /// <summary>
        /// 获取设备列表
        /// </summary>
        /// <returns>设备Json列表 [....]</returns>
        [AppUri("GetDeviceList")]
        public JArray GetDeviceList()
        {
            return DeviceService.GetDeviceList();
        }

        /// <summary>
        /// 获取设备
        /// </summary>
        /// <param name="param">参数：设备名称</param>
        /// <returns>设备Json {....}</returns>
        [AppUri("GetDeviceByName")]
        public JToken GetDeviceByName([AppParameter] string param)
        {
            // Lookup, delete and duplicate check all key devices by the same name string, so a
            // name is the identifier these routes share.
            return DeviceService.GetDeviceByName(param);
        }

        /// <summary>
        /// 添加设备
        /// </summary>
        /// <param name="param">参数</param>
        [AppUri("AddDevice")]
        public void AddDevice([AppParameter] JToken param)
        {
            // AddDevice does not call CheckRepeat here, so duplicate handling on add depends
            // entirely on the service.
            DeviceService.AddDevice(param);
        }

        /// <summary>
        /// 修改设备
        /// </summary>
        /// <param name="param">参数</param>
        [AppUri("UpdateDevice")]
        public void UpdateDevice([AppParameter] JToken param)
        {
            DeviceService.UpdateDevice(param);
        }

        /// <summary>
        /// 删除设备
        /// </summary>
        /// <param name="param">参数：设备名称</param>
        [AppUri("DeleteDevice")]
        public void DeleteDevice([AppParameter] string param)
        {
            DeviceService.DeleteDevice(param);
        }

        /// <summary>
        /// 检查重复
        /// </summary>
        /// <param name="param">参数：设备名称</param>
        /// <returns>是否重复</returns>
        [AppUri("CheckRepeat")]
        public bool CheckRepeat([AppParameter] string param)
        {
            // Lets a client test a name before adding a device, and returns the service's answer
            // unchanged.
            return DeviceService.CheckRepeat(param);
        }

        /// <summary>
        /// 获取模板
        /// </summary>
        /// <returns>数据</returns>
        [AppUri("GetDeviceTemplate")]
        public JToken GetDeviceTemplate()
        {
            // Takes no parameter, and the returned token comes straight from the service.
            return DeviceService.GetDeviceTemplate();
        }

        /// <summary>
        /// 获取可用的扩展单元列表
        /// </summary>
        /// <param name="param">参数：设备IP</param>
        /// <returns>设备Json列表 [....]</returns>
        [AppUri("GetModuleList")]
        public JArray GetModuleList([AppParameter] string param)
        {
            // Unlike the other routes, this one is keyed by a device IP string rather than a
            // device name.
            return DeviceService.GetModuleList(param);
        }
    }
}
