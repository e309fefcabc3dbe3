/*
 * Routes /Hardware/Slave requests to the slave device hardware reader. It returns either the full
 * device list or a single device found by name, with no processing in between.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.P500.Service;

namespace PelmeDor.P500.Controller
{
    /// <summary>
    /// 控制器从站设备实施读取器控制类
    /// </summary>
    [AppControllerAttribute("/Hardware/Slave")]
    public class SlaveDeviceHardwareReaderController
    {
        /// <summary>
        /// 从站设备实施读取器服务接口
        /// </summary>
        [AppResource("SlaveDeviceHardwareReader")]
        public ISlaveDeviceHardwareReader HardwareReader;

        /// <summary>
        /// 获取设备列表
        /// </summary>
        /// <returns>设备Json列表 [....]</returns>
        [AppUri("GetDeviceList")]
        public JArray GetDeviceList()
        {
            // Returns the reader's array unchanged, including whatever it returns when no devices
            // exist.
            return HardwareReader.GetDeviceList();
        }

        /// <summary>
        /// 获取设备
        /// </summary>
        /// <param name="param">参数：设备名称</param>
        /// <returns>设备Json {....}</returns>
        [AppUri("GetDeviceByName")]
        public JToken GetDeviceByName([AppParameter] string param)
        {
            // The name string passes straight to the reader, and any not-found result is whatever
            // the reader returns.
            return HardwareReader.GetDeviceByName(param);
        }
    }
}
