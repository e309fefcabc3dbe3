/*
 * Creates one GSD application relation under a parent. If the input also carries TimingProperties,
 * it then hands them to the timing-properties A service under the new relation's Id. The database
 * write goes through ServerClient to /Project/GSD/Application/AddRelations, and its Success
 * callback stores the returned Id in a local that the method reads once Request() returns. A
 * rejected request is only logged, and the method then returns without touching timing properties.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;

namespace PelmeDor.Common.GSD.Project.Service.Impl
{
    /// <summary>
    /// GSD应用的关系A程序服务实现
    /// </summary>
    [AppService(Name = "Project.DataLinkGSDApplicationRelationsAService", Type = typeof(IDataLinkGSDApplicationRelationsAService))]
    public class DataLinkGSDApplicationRelationsAServiceImpl: IDataLinkGSDApplicationRelationsAService
    {
        /// <summary>
        /// CSS交换件客户端接口
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>
        /// GSD时间属性A程序服务
        /// </summary>
        [AppResource("Project.DataLinkGSDTimingPropertiesAService")]
        public IDataLinkGSDTimingPropertiesAService TimingPropertiesService;

        /// <summary>
        /// 日志对象
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();

        #region IDataLinkGSDApplicationRelationsAService 成员

        /// <summary>
        /// 添加项目的GSD应用关系
        /// </summary>
        /// <param name="addRelationsParam">关系父编号</param>
        /// <param name="relationsJToken">GSD应用关系</param>
        public void AddRelations(JToken addRelationsParam, JToken relationsJToken)
        {

            log.Debug("添加项目的GSD应用关系...");

            // Value<string> yields null when ParentId is absent, and that null is sent on
            // unchanged.
            string parentId = addRelationsParam.Value<string>("ParentId");
            JToken timingProperties = relationsJToken["TimingProperties"];

            //调用数据库模块添加项目的GSD应用关系
            log.Debug("调用数据库模块添加项目的GSD应用关系");
            string relationsId = null;
            JToken relationsParam = new JObject();
            relationsParam["ParentId"] = parentId;
            this.ServerClient.CreateRequest("/Project/GSD/Application/AddRelations", relationsParam).Success((relationsIdObject) =>
            {
                log.Debug("数据库模块成功添加项目的GSD应用关系");
                // The as-cast turns any non-string result into null, which the check below treats
                // the same as a failed request.
                relationsId = relationsIdObject as string;
            }).Error((ex) =>
            {
                log.Error(ex, "数据库模块未能成功添加项目的GSD应用关系");
            }).Request();

            // Without an Id there is no parent for the timing properties, so the method stops
            // here.
            if (string.IsNullOrEmpty(relationsId))
            {
                log.Error("无法添加项目的GSD应用关系");
                log.Debug("添加完成");
                return;
            }

            //调用GSD的时间属性服务添加时间属性
            if (timingProperties != null)
            {
                JToken timingPropertiesParam = new JObject();
                // The new relation's Id becomes the parent of the timing properties, which ties
                // the two records together.
                timingPropertiesParam["ParentId"] = relationsId;
                this.TimingPropertiesService.AddProperties(timingPropertiesParam, timingProperties);
            }

            log.Debug("添加完成");
        }
        #endregion
    }
}
