/*
 * Builds the view of a project GSD port submodule from its database record. A deep clone of the
 * record receives the hardware release, the software release and the order number from the module
 * info. It also receives the Name and Info texts, and every lookup uses the record's Id as
 * ParentId. Missing info leaves out those three keys, and an empty text leaves out Name or Info.
 */
using Mimevan.Tools.App.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using Mimevan.Tools.Bus.Local;

namespace PelmeDor.Common.GSD.Project.Service.Impl
{
    [AppService(Name = "Project.TransportGSDPortSubModuleAService", Type = typeof(ITransportGSDPortSubModuleAService))]
    public class TransportGSDPortSubModuleAServiceImpl : ITransportGSDPortSubModuleAService
    {
        // 日志文件
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource("Project.TransportGSDModuleInfoService")]
        public ITransportGSDModuleInfoService ModuleInfoService;

        [AppResource("Project.TransportGSDTextBService")]
        public ITransportGSDTextBService TextService;

        /// <summary>
        /// 获取项目的GSD端口子模块
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        public JToken GetModule(JToken param)
        {
            log.Debug("获取项目的GSD端口子模块...");

            // 创建值对象
            JToken moduleJToken = param.DeepClone();

            /** 获取传入的参数 */
            string moduleId = param.Value<string>("Id");

            /** 获取模块设备信息 */
            JToken moduleInfoJToken = this.ModuleInfoService.GetInfoByParentId(moduleId);

            // The info's OrderNumber is stored under the key SerialNumber. Fields missing from the
            // info are written as null values.
            if (moduleInfoJToken != null)
            {
                // 硬件版本
                string hardwareRelease = moduleInfoJToken.Value<string>("HardwareRelease");

                // 软件版本
                string softwareRelease = moduleInfoJToken.Value<string>("SoftwareRelease");

                // 订货号
                string orderNumber = moduleInfoJToken.Value<string>("OrderNumber");

                moduleJToken["HardwareRelease"] = hardwareRelease;
                moduleJToken["SoftwareRelease"] = softwareRelease;
                moduleJToken["SerialNumber"] = orderNumber;
            }

            /** 获取名称 */
            // 创建参数
            JToken nameParamJToken = new JObject();

            nameParamJToken["ParentId"] = moduleId;
            // The same Id is queried twice, once for each Category value, Name and Info.
            nameParamJToken["Category"] = "Name";

            // 获取文本
            string nameText = this.TextService.GetTextByReference(nameParamJToken);

            if (!string.IsNullOrEmpty(nameText))
            {
                moduleJToken["Name"] = nameText;
            }

            /** 获取信息 */
            // 创建参数
            JToken infoParamJToken = new JObject();

            infoParamJToken["ParentId"] = moduleId;
            infoParamJToken["Category"] = "Info";

            // 获取文本
            string infoText = this.TextService.GetTextByReference(infoParamJToken);

            if (!string.IsNullOrEmpty(infoText))
            {
                moduleJToken["Info"] = infoText;
            }

            log.Debug("获取完成");

            return moduleJToken;
        }
    }
}
