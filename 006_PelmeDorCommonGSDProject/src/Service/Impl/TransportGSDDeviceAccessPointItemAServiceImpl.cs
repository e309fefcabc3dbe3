/*
 * Builds a display view of one GSD device access point. It deep-copies the stored device token,
 * then adds the file name from the file service, release and number fields from the module info
 * service, and name and info texts from the text service. The GSD-identifier and string lookup
 * services hand their bus results here.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using NLog;

namespace PelmeDor.Common.GSD.Project.Service.Impl
{
    /// <summary>
    /// 项目的传输GSD设备接入点项A服务实现
    /// </summary>
    [AppService(Name = "Project.TransportGSDDeviceAccessPointItemAService", Type = typeof(ITransportGSDDeviceAccessPointItemAService))]
    public class TransportGSDDeviceAccessPointItemAServiceImpl : ITransportGSDDeviceAccessPointItemAService
    {
        /// <summary>
        /// 日志器
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// 传输GSD文件C服务
        /// </summary>
        [AppResource("Project.TransportGSDFileCService")]
        public ITransportGSDFileCService FileService;
        /// <summary>
        /// 传输GSD模块信息服务
        /// </summary>
        [AppResource("Project.TransportGSDModuleInfoService")]
        public ITransportGSDModuleInfoService ModuleInfoService;
        /// <summary>
        /// 传输GSD文本B服务
        /// </summary>
        [AppResource("Project.TransportGSDTextBService")]
        public ITransportGSDTextBService TextService;

        /// <summary>
        /// 获取设备
        /// </summary>
        /// <param name="param">参数</param>
        /// <returns>操作的结果</returns>
        public JToken GetDevice(JToken param)
        {
            log.Debug("获取项目的GSD设备接口点项...");

            // Working on a deep copy leaves the caller's token unchanged. Fields already in param
            // stay unless a lookup below replaces them.
            JToken result = param.DeepClone();

            string id = param.Value<string>("Id");
            string parentId = param.Value<string>("ParentId");

            #region 文件名称

            // The file name is found through the device's ParentId, while the module info and
            // texts below are found through the device's own Id.
            string fileName = FileService.GetFileName(parentId);

            if (!string.IsNullOrEmpty(fileName))
            {
                result["FileName"] = fileName;
            }

            #endregion

            #region 模块信息

            JToken moduleInfoJToken = ModuleInfoService.GetInfoByParentId(id);

            // Once module info exists, all three fields are written as read, even when some are
            // missing. The text fields are different: they are set only when non-empty.
            if (moduleInfoJToken != null)
            {
                string hardwareRelease = moduleInfoJToken.Value<string>("HardwareRelease");
                string softwareRelease = moduleInfoJToken.Value<string>("SoftwareRelease");
                string orderNumber = moduleInfoJToken.Value<string>("OrderNumber");

                result["HardwareRelease"] = hardwareRelease;
                result["SoftwareRelease"] = softwareRelease;
                // The module info's OrderNumber is exposed under the key SerialNumber.
                result["SerialNumber"] = orderNumber;
            }

            #endregion

            #region 名称

            JToken getNameParam = new JObject();
            getNameParam["ParentId"] = id;
            // Texts are picked by the Category value, "Name" here and "Info" below, each with the
            // device Id as ParentId.
            getNameParam["Category"] = "Name";

            string nameString = TextService.GetTextByReference(getNameParam);

            if (!string.IsNullOrEmpty(nameString))
            {
                result["Name"] = nameString;
            }

            #endregion

            #region 附加信息

            JToken getInfoParam = new JObject();
            getInfoParam["ParentId"] = id;
            getInfoParam["Category"] = "Info";

            string infoString = TextService.GetTextByReference(getInfoParam);

            if (!string.IsNullOrEmpty(infoString))
            {
                result["Info"] = infoString;
            }

            #endregion

            log.Debug("获取完成");

            return result;
        }
    }
}
