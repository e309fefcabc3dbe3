/*
 * Deletes a P500 controller device, given its ID. DeleteCPU first asks each child service to
 * remove what it holds under that ID: system variables, the LOC hub, MQTT, then serial, Ethernet
 * and CAN ports. Only then does it delete the device record through the database module. Finally
 * it clears the global variable table with a null argument, so that step is not limited to this
 * device. Unlike the add path, database failures here raise exceptions in the Error callbacks
 * instead of only being logged.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using NLog;
using System;

namespace PelmeDor.P500.Service.Impl
{
    [AppService(Name = "DataLinkCPUBService", Type = typeof(IDataLinkCPUBService))]
    public class DataLinkCPUBServiceImpl : IDataLinkCPUBService
    {
        #region 全局日志对象
        private static Logger log = LogManager.GetCurrentClassLogger();
        #endregion

        #region 远程服务客户端

        [AppResource]
        public IEventServerClient ServerClient;

        #endregion

        #region 服务代理

        //系统变量代理
        [AppResource("SessionSystemVariableAService")]
        public PelmeDor.Common.Service.ISessionSystemVariableAService SystemVariableService;

        //MQTT代理
        [AppResource("DataLinkMQTTService")]
        public PelmeDor.Common.Service.IDataLinkMQTTService MQTTService;

        //网口服务代理
        [AppResource("DataLinkETHPortService")]
        public IDataLinkETHPortService ETHPortService;

        //CAN总线端口服务代理
        [AppResource("DataLinkCANPortService")]
        public IDataLinkCANPortService CANPortService;

        //串行端口服务代理
        [AppResource("DataLinkCOMPortService")]
        public IDataLinkCOMPortService COMPortService;

        //MBS服务代理
        [AppResource("DataLinkMBSAService")]
        public PelmeDor.Common.Service.IDataLinkMBSAService MBSService;

        //LOC服务
        [AppResource("DataLinkLOCHubService")]
        public IDataLinkLOCHubService LOCHubService;

        #endregion

        #region 业务方法

        /// <summary>
        /// 删除控制器设备
        /// </summary>
        /// <param name="param">控制器设备ID</param>
        public void DeleteCPU(string param)
        {
            // The ID is passed on as is; there is no null or empty check before the child services
            // are called.
            log.Debug("删除控制器设备...");

            #region 删除系统变量
            // Child records are removed while the device record they are parented to still exists.
            this.SystemVariableService.DeleteVariableList(param);
            #endregion

            #region 删除LOC
            this.LOCHubService.DeleteHubByParentId(param);
            #endregion

            #region 删除MQTT
            this.MQTTService.DeleteMQTTByParentId(param);
            #endregion

            #region 删除串行端口
            this.COMPortService.DeletePortList(param);
            #endregion

            #region 删除网口
            this.ETHPortService.DeletePortList(param);
            #endregion

            #region 删除CAN总线端口
            this.CANPortService.DeletePortList(param);
            #endregion

            #region 删除控制器设备
            log.Debug("调用数据库模块删除控制器设备");

            // The Error callback wraps the failure in a new Exception rather than logging it. The
            // table-clear request below does the same.
            ServerClient.CreateRequest("/CPU/DeleteCPU", param)
                        .Success((object _) => {
                            log.Debug("数据库模块成功删除控制器设备");
                        })
                        .Error((Exception ex) => {
                            throw new Exception("数据库模块未能成功删除控制器设备", ex);
                        })
                        .Request();

            #endregion

            #region 清空全局变量表
            log.Debug("清空全局变量表");
            // Sends no device ID, so the whole global variable table is cleared, not just this
            // device's entries.
            ServerClient.CreateRequest("/CALVOMEX/DeleteGroupList", null)
                      .Success((object _) => {
                          log.Debug("成功清空全局变量表");
                      })
                      .Error((Exception ex) => {
                          throw new Exception("无法清空全局变量表", ex);
                      })
                      .Request();

            #endregion

            log.Debug("删除完成");
        }

        #endregion

    }
}
