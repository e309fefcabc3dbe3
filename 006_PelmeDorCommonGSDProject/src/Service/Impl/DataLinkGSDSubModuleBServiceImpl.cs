/*
 * Removes a project's stored GSD submodules together with the records linked to them.
 * DeleteModuleList fetches the submodule list for a parent code through the event server client
 * and passes each entry to DeleteModule. DeleteModule removes the I/O data, parameter record data
 * items, module info and data length references tied to the submodule's Id. It then asks the
 * server to delete the submodule row itself, so the child records go before the row they hang off.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;

namespace PelmeDor.Common.GSD.Project.Service.Impl
{
    /// <summary>
    /// 项目的GSD子模块数据连接相关服务B的实现。
    /// </summary>
    [AppService(
        Name = "Project.DataLinkGSDSubModuleBService",
        Type = typeof(IDataLinkGSDSubModuleBService)
    )]
    public class DataLinkGSDSubModuleBServiceImpl : IDataLinkGSDSubModuleBService
    {
        #region 日志组件
        /// <summary>
        /// 类型的静态日志记录器。
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();
        #endregion

        #region 应用资源
        /// <summary>
        /// 事件服务端客户端。
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;
        /// <summary>
        /// 项目的GSD模块信息数据连接相关服务B。
        /// </summary>
        [AppResource("Project.DataLinkGSDModuleInfoBService")]
        public IDataLinkGSDModuleInfoBService InfoService;
        /// <summary>
        /// 项目的GSD输入输出数据数据连接相关服务B。
        /// </summary>
        [AppResource("Project.DataLinkGSDIODataBService")]
        public IDataLinkGSDIODataBService IODataService;
        /// <summary>
        /// 项目的GSD参数记录数据项数据连接相关服务B。
        /// </summary>
        [AppResource("Project.DataLinkGSDParameterRecordDataItemBService")]
        public IDataLinkGSDParameterRecordDataItemBService ParameterRecordDataItemService;
        /// <summary>
        /// 项目的GSD数据长度引用数据连接相关服务B。
        /// </summary>
        [AppResource("Project.DataLinkGSDDataLengthReferenceBService")]
        public IDataLinkGSDDataLengthReferenceBService DataLengthReferenceService;
        #endregion

        #region 功能方法
        /// <summary>
        /// 删除一个模块列表。
        /// </summary>
        /// <param name="param">模块列表父码。</param>
        public void DeleteModuleList(string param)
        {
            log.Debug("删除项目的GSD子模块列表...");
            log.Debug("调用数据库模块获取需要删除的项目的GSD子模块列表");
            // This stays null if the request fails or returns anything other than a JArray. In
            // that case nothing is deleted.
            JArray moduleJArray = null;
            this.ServerClient
                .CreateRequest("/Project/GSD/Sub/GetModuleList", param)
                .Success((moduleListObject) =>
                {
                    log.Debug("数据库模块成功获取需要删除的项目的GSD子模块列表");
                    moduleJArray = moduleListObject as JArray;
                })
                .Error((ex) =>
                {
                    log.Error(ex, "数据库模块未能成功获取需要删除的项目的GSD子模块列表");
                })
                .Request();
            // A null or empty list deletes nothing; only logging happens.
            if (moduleJArray != null)
            {
                if (moduleJArray.Count > 0)
                {
                    foreach (JToken moduleJToken in moduleJArray)
                    {
                        this.DeleteModule(moduleJToken);
                    }
                }
            }
            log.Debug("删除完成");
        }
        /// <summary>
        /// 删除一个模块。
        /// </summary>
        /// <param name="param">模块父码。</param>
        public void DeleteModule(JToken param)
        {
            log.Debug("删除项目的GSD子模块...");
            // The entry's Id is the submodule id. It is used as the parent code for the child
            // services and, through DeleteReferenceByDataId, matches the DataId that the add path
            // gives each length reference.
            string parentId = param.Value<string>("Id");
            this.IODataService.DeleteDataByParentId(parentId);
            this.ParameterRecordDataItemService.DeleteItemList(parentId);
            this.InfoService.DeleteInfoByParentId(parentId);
            this.DataLengthReferenceService.DeleteReferenceByDataId(parentId);
            log.Debug("调用数据库模块删除项目的GSD子模块");
            // A failure here is only logged. The child records deleted above stay deleted.
            this.ServerClient
                .CreateRequest("/Project/GSD/Sub/DeleteModule", parentId)
                .Success((_) =>
                {
                    log.Debug("数据库模块成功删除项目的GSD子模块");
                })
                .Error((ex) =>
                {
                    log.Error(ex, "数据库模块未能成功删除项目的GSD子模块");
                })
                .Request();
            log.Debug("删除完成");
        }
        #endregion
    }
}
