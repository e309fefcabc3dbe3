/*
 * Builds a display copy of a PROFINET module by merging in details from its GSD entry. The
 * module's TGSDId selects a GSD record from the business project service. Six of that record's
 * fields are copied onto a deep clone of the input, and the clone is returned. If the GSD record
 * cannot be fetched, the method returns null instead.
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
    /// PROFINET模块A类型服务实现类
    /// </summary>
    [AppService(Name = "PresentationProfiNetModuleAService", Type = typeof(IPresentationProfiNetModuleAService))]
    public class PresentationProfiNetModuleAServiceImpl: IPresentationProfiNetModuleAService
    {
        /// <summary>
        /// 日志
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// CSS客户端
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>
        /// 获取PROFINET模块
        /// </summary>
        /// <param name="param">PROFINET模块</param>
        /// <returns>PROFINET模块</returns>
        public JToken GetModule(JToken param)
        {
            log.Debug("获取PROFINET模块...");
            JToken viewModuleJToken = null;
            do
            {
                // The key sent to the business service is the module's TGSDId field.
                var gsdId= param.Value<string>("TGSDId");

                //调用业务模块获取
                log.Debug("调用业务模块获取项目的GSD模块");
                JToken gsdJToken = null;
                ServerClient.CreateRequest("/Business/Project/GSD/GetModule", gsdId)
                    .Success(gsdObject =>
                    {
                        log.Debug("业务模块成功获取项目的GSD模块");
                        gsdJToken = gsdObject as JToken;
                    })
                    .Error(ex =>
                    {
                        log.Error(ex, "业务模块未能成功获取项目的GSD模块");
                    })
                    .Request();
                // A failed request and a reply that is not a JToken both end up here, and the
                // method returns null.
                if(gsdJToken == null)
                {
                    log.Error("无法获取项目的GSD模块");
                    break;
                }


                var interfaceName = gsdJToken.Value<string>("FileName");
                var serialNumber = gsdJToken.Value<string>("SerialNumber");
                var hardwareRelease = gsdJToken.Value<string>("HardwareRelease");
                var softwareRelease = gsdJToken.Value<string>("SoftwareRelease");
                var gsdName = gsdJToken.Value<string>("Name");
                var info = gsdJToken.Value<string>("Info");
                // Cloning leaves the caller's token unchanged. Only the copy gets the added
                // fields, so callers that reuse the input see no GSD data on it.
                viewModuleJToken = param.DeepClone();
                viewModuleJToken["FileName"] = interfaceName;
                viewModuleJToken["SerialNumber"] = serialNumber;
                viewModuleJToken["HardwareRelease"] = hardwareRelease;
                viewModuleJToken["SoftwareRelease"] = softwareRelease;
                // The GSD record's Name and Info are stored as GSDName and GSDInfo, which leaves
                // any Name or Info already on the module untouched.
                viewModuleJToken["GSDName"] = gsdName;
                viewModuleJToken["GSDInfo"] = info;
            } while (false);
            log.Debug("获取完成");
            return viewModuleJToken;
        }


    }
}
