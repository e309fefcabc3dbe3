/*
 * Routes add-device requests by their DeviceType. Only CI510 is forwarded to its remoter; any
 * other type is just logged.
 */
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.App.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using PelmeDor.P500.Remoter;

namespace PelmeDor.P500.Remoter.Impl
{
    [AppService(Names = new string[] { "SlaveDeviceRemoter" }, Types = new Type[] { typeof(ISlaveDeviceRemoter) })]
    public class SlaveDeviceRemoterImpl : ISlaveDeviceRemoter
    {
        private static Logger log = LogManager.GetCurrentClassLogger();
        [AppResource("CI510SlaveDeviceRemoter")]
        public ICI510SlaveDeviceRemoter CI510Remoter;

        public void AddDevice(JToken param)
        {
            // Value<string> yields null when the key is missing, so such a request falls to the
            // else branch.
            string deviceType = param.Value<string>("DeviceType");
            if (deviceType == "CI510")
            {
                CI510Remoter.AddDevice(param);
            }
            else
            {
                // Nothing is thrown and nothing is returned, so the caller gets no sign that the
                // device was not added.
                log.Error("错误：无法识别的从站设备类型：" + deviceType);
            }
        }
    }
}
