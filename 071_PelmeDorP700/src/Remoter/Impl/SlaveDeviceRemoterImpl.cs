/*
 * Routes an add-slave-device request to one of three device-specific remoters, chosen by the
 * DeviceType string in the parameter, and passes the whole parameter on unchanged.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.DataBase;
using Mimevan.Tools.UI.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Windows.Forms;
using PelmeDor.P700.Service;
using TorvoLin;
using TorvoLin.Common.TATK;

namespace PelmeDor.P700.Remoter.Impl
{
    /// <summary>
    /// CI710Remoter, CM710Remoter and CM720Remoter are never assigned in this class, so they must
    /// be set before AddDevice runs.
    /// </summary>
    [AppService(Names = new string[] { "SlaveDeviceRemoter" }, Types = new Type[] { typeof(ISlaveDeviceRemoter) })]
    public class SlaveDeviceRemoterImpl : ISlaveDeviceRemoter
    {
        // LOG工具
        static Logger log = LogManager.GetCurrentClassLogger();

        // ci710 device remote
        [AppResource("CI710SlaveDeviceRemoter")]
        public ICI710SlaveDeviceRemoter CI710Remoter;

        // cm710 device remote
        [AppResource("CM710SlaveDeviceRemoter")]
        public ICM710SlaveDeviceRemoter CM710Remoter;

        // cm720 device remote
        [AppResource("CM720SlaveDeviceRemoter")]
        public ICM720SlaveDeviceRemoter CM720Remoter;

        // add remote device
        public void AddDevice(JToken param)
        {
            // device type
            String deviceType = param.Value<String>("DeviceType");
            // The match is exact and case-sensitive, so "ci710" or a missing DeviceType falls to
            // the last branch, which only logs the value and adds nothing.
            if (deviceType == "CI710")
            {
                // add ci710
                CI710Remoter.AddDevice(param);
            }
            else if (deviceType == "CM710")
            {
                // add cm 710
                CM710Remoter.AddDevice(param);
            }
            else if (deviceType == "CM720")
            {
                // add cm 720
                CM720Remoter.AddDevice(param);
            }
            else
            {
                // log
                SlaveDeviceRemoterImpl.log.Error("错误：无法识别的从站设备类型：" + deviceType);
            }
        } 
    }
}
