/*
 * Deletes a project's GSD application relation found by its parent id. It fetches the relation
 * through ServerClient, removes the relation's timing properties through the timing-properties B
 * service, and then deletes the relation record itself. This runs the add path in reverse, where
 * the relation is created first and the properties are attached under its Id. A failure in any
 * request is logged rather than raised.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;

namespace PelmeDor.Common.GSD.Project.Service.Impl
{
    /// <summary>
    /// GSD应用的关系B程序服务实现
    /// </summary>
    [AppService(Name = "Project.DataLinkGSDApplicationRelationsBService", Type = typeof(IDataLinkGSDApplicationRelationsBService))]
    public class DataLinkGSDApplicationRelationsBServiceImpl: IDataLinkGSDApplicationRelationsBService
    {
        /// <summary>
        /// CSS交换件客户端接口
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>
        /// GSD时间属性B程序服务
        /// </summary>
        [AppResource("Project.DataLinkGSDTimingPropertiesBService")]
        public IDataLinkGSDTimingPropertiesBService TimingPropertiesService;

        /// <summary>
        /// 日志对象
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();

        #region IDataLinkGSDApplicationRelationsBService 成员

        /// <summary>
        /// 删除项目的GSD关系
        /// </summary>
        /// <param name="param">关系父编号</param>
        public void DeleteRelationsByParentId(string param)
        {
            log.Debug("删除项目的GSD应用关系...");

            //调用数据库模块获取需要删除的项目的GSD关系
            log.Debug("调用数据库模块获取需要删除的项目的GSD应用关系");
            JToken relationsJToken = null;
            this.ServerClient.CreateRequest("/Project/GSD/Application/GetRelationsByParentId", param).Success((relationsObject) =>
            {
                log.Debug("数据库模块成功获取需要删除的项目的GSD应用关系");
                relationsJToken = relationsObject as JToken;
            }).Error((ex) =>
            {
                log.Error(ex, "数据库模块未能成功获取需要删除的项目的GSD应用关系");
            }).Request();

            // A failed lookup or a non-JToken result leaves this null, and the method ends with
            // nothing deleted.
            if (relationsJToken == null)
            {
                log.Debug("删除完成");
                return;
            }

            // If the fetched object has no Id field, this is null, and both calls below still run
            // with that null.
            string relationsId = relationsJToken.Value<string>("Id");

            //调用GSD的时间属性服务删除需要删除的时间属性
            this.TimingPropertiesService.DeletePropertiesByParentId(relationsId);

            //调用数据库模块删除项目的GSD关系
            log.Debug("调用数据库模块删除项目的GSD应用关系");
            // The relation delete is sent once the timing-property deletion has returned, so the
            // properties are removed before the record they hang under.
            this.ServerClient.CreateRequest("/Project/GSD/Application/DeleteRelations", relationsId).Success((_) =>
            {
                log.Debug("数据库模块成功删除项目的GSD应用关系");
            }).Error((ex) =>
            {
                log.Error(ex, "数据库模块未能成功删除项目的GSD应用关系");
            }).Request();

            log.Debug("删除完成");
        }
        #endregion
    }
}
