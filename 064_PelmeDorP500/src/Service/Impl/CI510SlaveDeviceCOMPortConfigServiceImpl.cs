/*
 * Lists the serial ports under a given parent that are of type RS485 or RS232. It asks the
 * database module for them through the event-server client. The constructor fills the type-name
 * filter once, and each GetPortList call sends that filter with the parent ID, then returns the
 * array handed to the Success callback. ServerClient is never assigned in this class, so it must
 * be set before GetPortList runs.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using NLog;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;

namespace PelmeDor.P500.Service.Impl
{
    [AppService(Name = "CI510SlaveDeviceCOMPortConfigService", Type = typeof(ICI510SlaveDeviceCOMPortConfigService))]
    public class CI510SlaveDeviceCOMPortConfigServiceImpl : ICI510SlaveDeviceCOMPortConfigService
    {
        #region 全局日志对象
        private static Logger log = LogManager.GetCurrentClassLogger();
        #endregion

        #region 远程服务客户端

        [AppResource]
        public IEventServerClient ServerClient;

        #endregion

        #region 成员

        /// <summary>
        /// Port type names sent as the filter. The list is filled only in the constructor, so it
        /// holds exactly RS485 and RS232 for the life of the instance.
        /// </summary>
        private List<string> PortTypeNameList = new List<string>();

        #endregion

        #region 业务方法

        public JArray GetPortList(string param)
        {
            log.Debug("获取串行端口列表...");

            JArray portJArray = null;

            log.Debug("调用数据库模块获取串行端口列表");

            JToken portProjoJToken = new JObject();
            portProjoJToken["ParentId"] = param;
            JArray portNameJArray = JArray.FromObject(PortTypeNameList);
            portProjoJToken["PortTypeNameList"] = portNameJArray;

            // The Error callback only logs and returns, so a failed request leaves portJArray null
            // and the method returns null instead of throwing.
            ServerClient.CreateRequest("/View/CI510/COM/GetPortListByPortTypeName", portProjoJToken)
                         .Success((object portListObject) => {
                             log.Debug("数据库模块成功获取串行端口列表");
                             portJArray = portListObject as JArray;
                         })
                         .Error((Exception ex) => {
                             log.Error(ex, "数据库模块未能成功获取串行端口列表");
                             return;
                         })
                         .Request();

            log.Debug("获取完成");

            // An empty array is turned into null, so callers get the same result for no matching
            // ports and for a failed request. A result that is not a JArray also ends as null
            // because of the as-cast.
            if (null != portJArray && portJArray.Count > 0)
            {
                return portJArray;
            }

            return null;
        }

        #endregion

        #region 构造函数

        public CI510SlaveDeviceCOMPortConfigServiceImpl()
        {
            InitPortTypeNameList();
        }

        #endregion

        #region 内部方法

        /// <summary>
        /// 初始化类型名称列表
        /// </summary>
        private void InitPortTypeNameList()
        {
            this.PortTypeNameList.Add("RS485");
            this.PortTypeNameList.Add("RS232");
        }

        #endregion
    }
}
