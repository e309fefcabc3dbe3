/*
 * Exposes add, update and delete endpoints for Mitsubishi PLC devices under the
 * /Business/PLC/Mitsubishi route. Each request goes straight to the device service held in one
 * field, and the controller keeps no state and does no checking of its own.
 */
using System;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using NLog;
using Newtonsoft.Json.Linq;
using PelmeDor.Common.Service;

namespace PelmeDor.Common.Controller
{
    [AppController("/Business/PLC/Mitsubishi")]
    public class MitsubishiPLCDeviceBusinessController
    {

        #region 定义

        /// <summary>
        /// Nothing in this class assigns this field, so it must be set before any endpoint runs;
        /// otherwise every call throws NullReferenceException.
        /// </summary>
        [AppResource("MitsubishiPLCDeviceBusinessService")]
        public IMitsubishiPLCDeviceBusinessService DeviceSerivce;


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
            DeviceSerivce.DeleteDevice(param);
        }
        #endregion
    }

}
