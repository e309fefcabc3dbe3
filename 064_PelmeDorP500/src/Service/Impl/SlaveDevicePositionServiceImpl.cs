/*
 * Asks the database module for the free position resources of category Slave under a given parent
 * ID. GetPositionList checks the ID, sends it together with Category Slave, and returns the array
 * handed to the Success callback. ServerClient is never set in this class and must be assigned
 * before the call.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using NLog;
using Newtonsoft.Json.Linq;
using System;

namespace PelmeDor.P500.Service.Impl
{
    [AppService(Name = "SlaveDevicePositionService", Type = typeof(ISlaveDevicePositionService))]
    public class SlaveDevicePositionServiceImpl : ISlaveDevicePositionService
    {
        #region 全局日志对象
        private static Logger log = LogManager.GetCurrentClassLogger();
        #endregion

        #region 远程服务客户端

        [AppResource]
        public IEventServerClient ServerClient;

        #endregion

        #region 业务方法

        /// <summary>
        /// 获取位置资源列表
        /// </summary>
        /// <param name="param">资源父项ID</param>
        public JArray GetPositionList(string param)
        {
            // A null or empty parent ID throws ArgumentNullException before any request is made.
            if (null == param || param.Length < 1)
            {
                throw new ArgumentNullException("无法获取需要查询的资源的父项ID");
            }

            log.Debug("获取位置资源列表...");

            log.Debug("调用数据库模块获取位置资源列表");

            JArray positionJArray = null;

            JToken positionParamJToken = new JObject();
            positionParamJToken["ParentId"] = param;
            positionParamJToken["Category"] = "Slave";
            ServerClient.CreateRequest("/Position/GetFreeResourceList", positionParamJToken)
                      .Success((object positionListObject) => {
                          log.Debug("数据库模块成功获取位置资源列表");
                          positionJArray = positionListObject as JArray;
                      })
                      .Error((Exception ex) => {
                          // Failures are only logged, which leaves positionJArray null.
                          log.Error(ex, "数据库模块未能成功获取位置资源列表");
                          return;
                      })
                      .Request();

            log.Debug("获取完成");

            // An empty list, a failed request and a result that is not a JArray all give null, so
            // callers cannot tell them apart.
            if (null != positionJArray && positionJArray.Count > 0)
            {
                return positionJArray;
            }

            return null;

        }

        #endregion

        #region 构造函数

        /// <summary>
        /// There is nothing to initialize; the only state this class uses is the ServerClient
        /// field.
        /// </summary>
        public SlaveDevicePositionServiceImpl()
        {
        }

        #endregion
    }
}
