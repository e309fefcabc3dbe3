/*
 * Builds the view of one project GSD module by copying its database record and adding details
 * found by lookups. The record's Id serves as ParentId for the device info, for the Name and Info
 * text references and for the Input and Output data lengths. Its ParentId is used as the file id
 * to find the file name. Each text or info detail is added only when its lookup returns something,
 * while both lengths are always written.
 */
using Mimevan.Tools.App.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using Mimevan.Tools.Bus.Local;

namespace PelmeDor.Common.GSD.Project.Service.Impl
{
    [AppService(Name = "Project.TransportGSDModuleAService", Type = typeof(ITransportGSDModuleAService))]
    public class TransportGSDModuleAServiceImpl : ITransportGSDModuleAService
    {
        // 日志文件
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource("Project.TransportGSDFileCService")]
        public ITransportGSDFileCService FileService;

        [AppResource("Project.TransportGSDModuleInfoService")]
        public ITransportGSDModuleInfoService ModuleInfoService;

        [AppResource("Project.TransportGSDTextBService")]
        public ITransportGSDTextBService TextService;

        [AppResource("Project.TransportGSDDataLengthReferenceBService")]
        public ITransportGSDDataLengthReferenceBService DataLengthReferenceService;

        /// <summary>
        /// 获取项目的GSD子模块
        /// </summary>
        /// <param name="param"></param>
        public JToken GetModule(JToken param)
        {
            log.Debug("获取项目的GSD子模块...");

            // 创建值对象
            JToken moduleJToken = param.DeepClone();

            /** 获取传入的参数 */
            string moduleId = param.Value<string>("Id");
            // In this record ParentId holds the id of the GSD file, which is passed to
            // FileService.
            string fileId = param.Value<string>("ParentId");

            /** 获取文件名称 */
            string fileName = this.FileService.GetFileName(fileId);

            // A null or empty file name leaves the FileName key out entirely rather than writing a
            // null.
            if (!string.IsNullOrEmpty(fileName))
            {
                moduleJToken["FileName"] = fileName;
            }

            /** 获取模块设备信息 */
            JToken moduleInfoJToken = this.ModuleInfoService.GetInfoByParentId(moduleId);

            // The info's OrderNumber is stored under the key SerialNumber. Fields missing from the
            // info become null values in the view.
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
            // Category picks which text reference of the module to read, so Name and Info are two
            // separate lookups with the same ParentId.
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

            /** 获取输入数据长度 */
            int inputLength = 0;

            // 创建参数对象
            JToken inputParamJToken = new JObject();

            inputParamJToken["ParentId"] = moduleId;
            inputParamJToken["Category"] = "Input";

            // 获取长度
            inputLength = this.DataLengthReferenceService.GetLengthByCategory(inputParamJToken);

            // The lengths are written unconditionally, so the view always contains InputLength and
            // OutputLength, even when a lookup returns 0.
            moduleJToken["InputLength"] = inputLength;

            /** 获取输出数据长度 */
            int outputLength = 0;

            // 创建参数对象
            JToken outputParamJToken = new JObject();

            outputParamJToken["ParentId"] = moduleId;
            outputParamJToken["Category"] = "Output";

            // 获取长度
            outputLength = this.DataLengthReferenceService.GetLengthByCategory(outputParamJToken);

            moduleJToken["OutputLength"] = outputLength;

            log.Debug("获取完成");

            return moduleJToken;
        }
    }
}
