/*
 * Exposes add, update and delete endpoints for Siemens PLC devices under /Business/PLC/Siemens,
 * each a one-line hand-off to the device service. The controller holds no state of its own and
 * returns only what the service returns.
 */
using System;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using NLog;
using Newtonsoft.Json.Linq;
using PelmeDor.Common.Service;

namespace PelmeDor.Common.Controller
{
    [AppController("/Business/PLC/Siemens")]
    public class SiemensPLCDeviceBusinessController
    {

        #region 定义

        /// <summary>
        /// This field is never assigned in this class, so it must be set before the first request;
        /// otherwise each endpoint fails with NullReferenceException.
        /// </summary>
        [AppResource("SiemensPLCDeviceBusinessService")]
        public ISiemensPLCDeviceBusinessService DeviceSerivce;


        #endregion

        #region 设备
        /// <summary>
        ///  添加
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        [AppUri("AddDevice")]
        public String AddDevice([AppParameter] JToken param)
        {
            return DeviceSerivce.AddDevice(param);
        }

        /// <summary>
        ///  更新
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        [AppUri("UpdateDevice")]
        public void UpdateDevice([AppParameter] JToken param)
        {
            DeviceSerivce.UpdateDevice(param);
        }

        /// <summary>
        ///  删除
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        [AppUri("DeleteDevice")]
        public void DeleteDevice([AppParameter] String param)
        {
            // The device key comes in as a bare string rather than a JSON object and is forwarded
            // unchanged.
            DeviceSerivce.DeleteDevice(param);
        }
        #endregion
    }

}
