/*
 * Stores a device's GSD IO configuration. It copies seven length and flag values from the data
 * token, plus ParentId from the parameter, into a new object and sends it to the IO config AddData
 * route on the event bus. The outcome is only logged and nothing is returned.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;

namespace PelmeDor.Common.GSD.Project.Service.Impl
{
    /// <summary>
    /// 项目的数据接入GSD读写配置数据A服务实现
    /// </summary>
    [AppService(Name = "Project.DataLinkGSDIOConfigDataAService", Type = typeof(IDataLinkGSDIOConfigDataAService))]
    public class DataLinkGSDIOConfigDataAServiceImpl : IDataLinkGSDIOConfigDataAService
    {
        /// <summary>
        /// 日志器
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// 获取接口客户端
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>
        /// 添加数据
        /// </summary>
        /// <param name="addDataParam">添加数据的参数</param>
        /// <param name="dataJToken">包含数据的Json令牌</param>
        public void AddData(JToken addDataParam, JToken dataJToken)
        {
            log.Debug("添加项目的GSD读写配置数据...");

            // ParentId is the id of the owning device; the device access point service passes here
            // the id returned by its own insert.
            string parentId = addDataParam.Value<string>("ParentId");
            // Each value is read through Value<T>, which converts it to the stated type. Because
            // the payload is rebuilt, any other property of dataJToken is not sent.
            int maxInputLength = dataJToken.Value<int>("MaxInputLength");
            int maxOutputLength = dataJToken.Value<int>("MaxOutputLength");
            int maxDataLength = dataJToken.Value<int>("MaxDataLength");
            bool applicationLengthIncludesIOxS = dataJToken.Value<bool>("ApplicationLengthIncludesIOxS");
            int maxApplicationInputLength = dataJToken.Value<int>("MaxApplicationInputLength");
            int maxApplicationOutputLength = dataJToken.Value<int>("MaxApplicationOutputLength");
            int maxApplicationDataLength = dataJToken.Value<int>("MaxApplicationDataLength");

            log.Debug("调用数据库模块添加项目的GSD读写配置数据");

            // The payload's keys match the source keys one for one, so the stored record uses the
            // same field names as the incoming GSD data.
            JToken addIOConfigDataParam = new JObject();
            addIOConfigDataParam["ParentId"] = parentId;
            addIOConfigDataParam["MaxInputLength"] = maxInputLength;
            addIOConfigDataParam["MaxOutputLength"] = maxOutputLength;
            addIOConfigDataParam["MaxDataLength"] = maxDataLength;
            addIOConfigDataParam["ApplicationLengthIncludesIOxS"] = applicationLengthIncludesIOxS;
            addIOConfigDataParam["MaxApplicationInputLength"] = maxApplicationInputLength;
            addIOConfigDataParam["MaxApplicationOutputLength"] = maxApplicationOutputLength;
            addIOConfigDataParam["MaxApplicationDataLength"] = maxApplicationDataLength;

            // A failed insert is only logged. The caller gets no return value and carries on as if
            // the data were stored.
            ServerClient.CreateRequest("/Project/GSD/IO/Config/AddData", addIOConfigDataParam)
                .Success(_ =>
                {
                    log.Debug("数据库模块成功添加项目的GSD读写配置数据");
                })
                .Error(ex =>
                {
                    log.Error(ex, "数据库模块未能成功添加项目的GSD读写配置数据");
                }).Request();

            log.Debug("添加完成");
        }
    }
}
