/*
 * Exposes add, update and delete endpoints for generic PLC devices under /Business/PLC, passing
 * each request unchanged to the device service. Add returns the string the service produces, while
 * update and delete return nothing.
 */
using System;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using NLog;
using Newtonsoft.Json.Linq;
using PelmeDor.Common.Service;

namespace PelmeDor.Common.Controller
{
    [AppController("/Business/PLC")]
    public class PLCDeviceBusinessController
    {

        #region 定义

        /// <summary>
        /// This field is not set anywhere in this class. It must be assigned before a request
        /// arrives, because every endpoint calls through it without checking for null.
        /// </summary>
        [AppResource("PLCDeviceBusinessService")]
        public IPLCDeviceBusinessService DeviceService;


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
            return DeviceService.AddDevice(param);
        }

        /// <summary>
        ///  更新
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        [AppUri("UpdateDevice")]
        public void UpdateDevice([AppParameter] JToken param)
        {
            DeviceService.UpdateDevice(param);
        }

        /// <summary>
        ///  删除
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        [AppUri("DeleteDevice")]
        public void DeleteDevice([AppParameter] String param)
        {
            DeviceService.DeleteDevice(param);
        }
        #endregion
    }

}
