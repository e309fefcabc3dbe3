using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.P500.Service;

namespace PelmeDor.P500.Controller
{
    /// <summary>
    /// 从站设备服务控制类 
    /// </summary>
    [AppControllerAttribute("/Slave")]
    public class SlaveDeviceController
    {
        /// <summary>
        /// 从站设备服务接口
        /// </summary>
        [AppResource("SlaveDeviceService")]
        public ISlaveDeviceService DeviceService;

        /// <summary>
        /// 添加设备
        /// </summary>
        /// <param name="param">参数</param>
        /// <returns>设备 ID</returns>
        [AppUri("AddDevice")]
        public string AddDevice([AppParameter] JToken param)
        {
            // Returns the new device id, which later calls use for update and delete.
            return DeviceService.AddDevice(param);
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
        /// 修改IP基地址
        /// </summary>
        /// <param name="param">参数</param>
        [AppUri("UpdateIPAddress")]
        public void UpdateIPAddress([AppParameter] JToken param)
        {
            // Changes only the device's base IP address, apart from the full update.
            DeviceService.UpdateIPAddress(param);
        }

        /// <summary>
        /// 删除设备
        /// </summary>
        /// <param name="param">参数：设备 Id</param>
        [AppUri("DeleteDevice")]
        public void DeleteDevice([AppParameter] string param)
        {
            // Delete by device id; cascade behaviour is up to the service.
            DeviceService.DeleteDevice(param);
        }

        /// <summary>
        /// 获取设备
        /// </summary>
        /// <param name="param">参数：设备 Id</param>
        [AppUri("GetDevice")]
        public JToken GetDevice([AppParameter] string param)
        {
            // Raw device record by id; the read-only view routes are served by another controller.
            return DeviceService.GetDevice(param);
        }
    }
}
