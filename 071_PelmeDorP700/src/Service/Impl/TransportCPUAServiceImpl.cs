/*
 * Updates a stored controller device. It reads the current record from /CPU/GetCPU, overwrites
 * Name, Redundance, OPCUAEnable and Description with values from param, and sends the whole record
 * back to /CPU/UpdateCPU. Other fields keep their stored values, and Id is used only for the
 * lookup.
 */
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.App.Local;
using Newtonsoft.Json.Linq;
using System;
using NLog;

namespace PelmeDor.P700.Service.Impl
{
    [AppService(Name = "TransportCPUAService", Type = typeof(ITransportCPUAService))]
    public class TransportCPUAServiceImpl : ITransportCPUAService
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource]
        public IEventServerClient ServerClient;

        public void UpdateCPU(JToken param)
        {
            log.Debug("修改控制器设备...");

            string id = param.Value<string>("Id");
            string name = param.Value<string>("Name");
            // A missing Redundance or OPCUAEnable key reads as false and overwrites the stored
            // flag. A missing Name or Description reads as null.
            bool redundance = param.Value<bool>("Redundance");
            bool opcuaEnable = param.Value<bool>("OPCUAEnable");
            string description = param.Value<string>("Description");

            log.Debug("调用数据库模块获取需要修改的控制器设备");
            JToken deviceJToken = null;
            ServerClient.CreateRequest("/CPU/GetCPU", id)
                .Success(deviceObject =>
                {
                    log.Debug("数据库模块成功获取需要修改的控制器设备");
                    deviceJToken = deviceObject as JToken;
                })
                .Error(ex => { throw new Exception("数据库模块未能成功获取需要修改的控制器设备", ex); })
                .Request();
            
            log.Debug("调用数据库模块修改控制器设备");
            // The fetched token is edited in place and sent back whole. It is non-null here only
            // when the Success callback set it before Request returned.
            deviceJToken["Name"] = name;
            deviceJToken["Redundance"] = redundance;
            deviceJToken["OPCUAEnable"] = opcuaEnable;
            deviceJToken["Description"] = description;
            ServerClient.CreateRequest("/CPU/UpdateCPU", deviceJToken)
                .Success(_ => { log.Debug("调用数据库模块成功修改控制器设备"); })
                .Error(ex => { throw new Exception("调用数据库模块未能成功修改控制器设备", ex); })
                .Request();
            
            log.Debug("修改完成");
        }
    }
}
