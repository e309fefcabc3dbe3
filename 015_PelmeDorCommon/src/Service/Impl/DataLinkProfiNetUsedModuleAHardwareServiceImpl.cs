/*
 * Marks a GSD module record as used: it returns a deep copy with TGSDId set to the record's Id and
 * IsFixed set to false, leaving the input token unchanged. IsFixed is the only field set
 * differently from the fixed module A service.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;

namespace PelmeDor.Common.Service.Impl
{
    /// <summary>
    /// PROFINET数据链路已用模块A硬件服务实现
    /// </summary>
    [AppService(Name = "DataLinkProfiNetUsedModuleAHardwareService", Type = typeof(IDataLinkProfiNetUsedModuleAHardwareService))]
    public class DataLinkProfiNetUsedModuleAHardwareServiceImpl: IDataLinkProfiNetUsedModuleAHardwareService
    {
        /// <summary>
        /// 日志
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();

        #region 公有方法
        /// <summary>
        /// 业务：获取PROFINET已用模块
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        public JToken GetModule(JToken param)
        {
            log.Debug("获取PROFINET已用模块...");
            string parentId = param.Value<string>("Id");
            JToken parentJToken = param.DeepClone();
            parentJToken["TGSDId"] = parentId;
            parentJToken["IsFixed"] = false;

            log.Debug("获取完成");

            return parentJToken;
        }
        #endregion
    }
}
