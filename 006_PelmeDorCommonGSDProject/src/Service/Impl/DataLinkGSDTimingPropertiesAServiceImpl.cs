/*
 * Writes a GSD timing-properties record under a parent Id. It builds a new request object and
 * sends it through ServerClient to /Project/GSD/Timing/AddProperties. Failures are logged rather
 * than thrown, and nothing is returned.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;

namespace PelmeDor.Common.GSD.Project.Service.Impl
{
    /// <summary>
    /// GSD时间属性A程序服务实现
    /// </summary>
    [AppService(Name = "Project.DataLinkGSDTimingPropertiesAService", Type = typeof(IDataLinkGSDTimingPropertiesAService))]
    public class DataLinkGSDTimingPropertiesAServiceImpl: IDataLinkGSDTimingPropertiesAService
    {
        /// <summary>
        /// CSS交换件客户端接口
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>
        /// 日志对象
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();

        #region IDataLinkGSDTimingPropertiesAService 成员

        /// <summary>
        /// 添加项目的GSD时间属性
        /// </summary>
        /// <param name="addPropertiesParam">关系父编号</param>
        /// <param name="propertiesJToken">GSD时间属性</param>
        public void AddProperties(JToken addPropertiesParam, JToken propertiesJToken)
        {
            log.Debug("添加项目的GSD时间属性...");

            // ParentId comes from the first argument, and the properties themselves come from the
            // second.
            string parentId = addPropertiesParam.Value<string>("ParentId");
            // Only ReductionRatio is taken from the properties token, and any other fields in it
            // are not sent. A missing field yields null, which is sent as is.
            string reductionRatio = propertiesJToken.Value<string>("ReductionRatio");

            //调用数据库模块添加项目的GSD时间属性
            log.Debug("调用数据库模块添加项目的GSD时间属性");
            // A new JObject is built rather than reusing the inputs, so the request carries
            // exactly these two fields.
            JToken addparam = new JObject();
            addparam["ParentId"] = parentId;
            addparam["ReductionRatio"] = reductionRatio;
            this.ServerClient.CreateRequest("/Project/GSD/Timing/AddProperties", addparam).Success((_) =>
            {
                log.Debug("数据库模块成功添加项目的GSD时间属性");
            }).Error((ex) =>
            {
                log.Error(ex, "数据库模块未能成功添加项目的GSD时间属性");
            }).Request();

            log.Debug("添加完成");
        }
        #endregion
    }
}
