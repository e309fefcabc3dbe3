/*
 * Releases the runtime parts of one default MQTT variable, first its global variable entry and
 * then its memory variable, both found by the variable's database id. The database record itself
 * is left alone here.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using NLog;
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Name = "DataLinkDefaultMQTTVariableEService", Type = typeof(IDataLinkDefaultMQTTVariableEService))]
    public class DataLinkDefaultMQTTVariableEServiceImpl : IDataLinkDefaultMQTTVariableEService
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 默认MQTT变量的内存变量清理类，MQTT模块
        /// </summary>
        [AppResource("DataLinkDefaultMQTTVariableMemoryReleaser")]
        public IDataLinkDefaultMQTTVariableMemoryReleaser MemoryReleaser;

        /// <summary>
        /// 默认MQTT变量的全局变量清理类，MQTT模块
        /// </summary>
        [AppResource("DataLinkDefaultMQTTVariableCALVOMEXReleaser")]
        public IDataLinkDefaultMQTTVariableCALVOMEXReleaser CALVOMEXReleaser;

        /// <summary>
        /// 清理默认MQTT变量，MQTT模块
        /// </summary>
        /// <param name="param"></param>
        public void ClearVariable(JToken param)
        {
            log.Debug("清理默认MQTT变量...");
            // The record's Id is the DataId under which the A service registered both parts.
            string dataId = param.Value<string>("Id");
            // Neither release's return value is checked.
            CALVOMEXReleaser.DeleteVariableByDataId(dataId);
            MemoryReleaser.DeleteVariableByDataId(dataId);
            log.Debug("清理完成");
        }
    }
}
