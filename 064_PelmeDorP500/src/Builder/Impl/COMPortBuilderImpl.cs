/*
 * Builds the serial port tree under a parent ID. GetPortList fetches the raw port array from the
 * event server and passes each port through GetPort. GetPort copies the port and attaches the
 * devices that the P500 PLC device builder returns for that port's Id. Request errors are only
 * logged, and an empty or missing result is returned as null.
 */
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using PelmeDor.P500.Service;

namespace PelmeDor.P500.Builder.Impl
{
    /// <summary>
    /// COM端口编译器实现类
    /// </summary>
    [AppServiceAttribute(Name = "COMPortBuilder", Type = typeof(ICOMPortBuilder))]
    public class COMPortBuilderImpl : ICOMPortBuilder
    {
        /// <summary>
        /// 日志对象
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 后台服务客户端
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>
        /// P500PLC设备编译器
        /// </summary>
        [AppResource("P500PLCDeviceBuilder")]
        public IP500PLCDeviceBuilder DeviceService;

        /// <summary>
        /// 编译COM端口，根据父ID
        /// </summary>
        /// <param name="param">参数：父ID</param>
        /// <returns>可空JArray列表</returns>
        public JArray GetPortList(string param)
        {
            log.Debug("获取串行端口列表...");

            // resultJArray stays null unless at least one port came back, which lets the final
            // check turn both "no reply" and "no ports" into null.
            JArray resultJArray = null;
            JArray portJArray = null;

            #region 调用数据库模块获取端口列表
            log.Debug("调用数据库模块获取串行端口列表");
            ServerClient.CreateRequest("/COM/GetPortList", param).
                Success(delegate (object portListObject)
                {
                    log.Debug("数据库模块成功获取串行端口列表");
                    portJArray = portListObject as JArray;
                }).Error(delegate (Exception ex)
                {
                    log.Error(ex, "数据库模块未能成功获取串行端口列表");
                }).Request();
            #endregion

            if (portJArray != null && portJArray.Count > 0)
            {
                resultJArray = new JArray();
                // Each port is built independently from its own Id. GetPort as shown returns the
                // cloned token, so the null check keeps every port.
                foreach (JToken port in portJArray)
                {
                    JToken portJToken = GetPort(port);
                    if (portJToken != null)
                    {
                        resultJArray.Add(portJToken);
                    }
                }
            }

            log.Debug("获取完成");
            // The output has one entry per fetched port. For example, 2 ports from the server give
            // a 2-element array, each element possibly carrying a DeviceList.
            if (resultJArray != null && resultJArray.Count > 0)
            {
                return resultJArray;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// 编译COM端口，根据端口
        /// </summary>
        /// <param name="param">参数：端口</param>
        /// <returns>可空JToken</returns>
        public JToken GetPort(JToken param)
        {
            log.Debug("获取串行端口...");

            // Works on a deep copy, so adding DeviceList leaves the array returned by the server
            // request untouched.
            JToken portJToken = param.DeepClone();
            string portId = param.Value<string>("Id");

            #region 获取设备
            JArray deviceJArray = DeviceService.GetDeviceList(portId);
            // DeviceList is added only when devices exist. A port with no devices keeps only its
            // original fields, with no empty DeviceList key.
            if (deviceJArray != null && deviceJArray.Count > 0)
            {
                portJToken["DeviceList"] = deviceJArray;
            }
            #endregion

            log.Debug("获取完成");
            return portJToken;
        }
    }
}
