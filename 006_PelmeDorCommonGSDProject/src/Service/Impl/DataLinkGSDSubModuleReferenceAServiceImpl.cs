/*
 * Stores a project's GSD submodule references through the event server client. AddReferenceList
 * numbers the reference tokens by their position in the array and hands each one to AddReference.
 * AddReference copies the parent and file ids and the slot fields into a new request object, then
 * returns the id the server reports, or null.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;

namespace PelmeDor.Common.GSD.Project.Service.Impl
{
    /// <summary>
    /// 项目的GSD子模块引用数据连接相关服务A的实现。
    /// </summary>
    [AppService(
        Name = "Project.DataLinkGSDSubModuleReferenceAService",
        Type = typeof(IDataLinkGSDSubModuleReferenceAService)
    )]
    public class DataLinkGSDSubModuleReferenceAServiceImpl : IDataLinkGSDSubModuleReferenceAService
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
        #endregion

        #region 功能方法
        /// <summary>
        /// 添加一个引用列表。
        /// </summary>
        /// <param name="addReferenceListParam">模块列表父码信息。</param>
        /// <param name="referenceJArray">模块JSON数组。</param>
        public void AddReferenceList(JToken addReferenceListParam, JArray referenceJArray)
        {
            log.Debug("添加项目的GSD子模块引用列表...");
            // A null or empty array adds nothing.
            if (referenceJArray != null)
            {
                if (referenceJArray.Count > 0)
                {
                    // Each token is numbered in place, so the caller's array ends up with
                    // OrderNumber 0, 1, 2 in order. Any earlier values are replaced.
                    int orderNumber = 0;
                    foreach (JToken refrenceJToken in referenceJArray)
                    {
                        refrenceJToken["OrderNumber"] = orderNumber;
                        orderNumber++;
                        // The returned id is discarded here, so a failed add does not stop the
                        // remaining references from being sent.
                        this.AddReference(addReferenceListParam, refrenceJToken);
                    }
                }
            }
            log.Debug("添加完成");
        }
        /// <summary>
        /// 添加一个引用。
        /// </summary>
        /// <param name="addReferenceParam">引用父码信息。</param>
        /// <param name="referenceJToken">引用的JSON标志，包含有其它必要的信息。</param>
        /// <returns>
        /// 添加的引用的ID。
        /// </returns>
        public string AddReference(JToken addReferenceParam, JToken referenceJToken)
        {
            log.Debug("添加项目的GSD子模块引用...");
            // Only a string result from the Success callback sets this. After an Error callback or
            // a non-string result, the caller receives null.
            string referenceId = null;
            string parentId = addReferenceParam.Value<string>("ParentId");
            string fileId = addReferenceParam.Value<string>("FileId");
            string subModuleItemTarget = referenceJToken.Value<string>("SubModuleItemTarget");
            string allowedInSubSlots = referenceJToken.Value<string>("AllowedInSubSlots");
            string usedInSubSlots = referenceJToken.Value<string>("UsedInSubSlots");
            string fixedInSubSlots = referenceJToken.Value<string>("FixedInSubSlots");
            int orderNumber = referenceJToken.Value<int>("OrderNumber");
            log.Debug("调用数据库模块添加项目的GSD子模块引用");
            // Unlike the submodule row, a reference row carries FileId as well as ParentId.
            JToken param = new JObject();
            param["ParentId"] = parentId;
            param["FileId"] = fileId;
            param["SubModuleItemTarget"] = subModuleItemTarget;
            param["AllowedInSubSlots"] = allowedInSubSlots;
            param["UsedInSubSlots"] = usedInSubSlots;
            param["FixedInSubSlots"] = fixedInSubSlots;
            param["OrderNumber"] = orderNumber;
            this.ServerClient
                .CreateRequest("/Project/GSD/Sub/Module/AddReference", param)
                .Success((referenceIdObject) =>
                {
                    log.Debug("数据库模块成功添加项目的GSD子模块引用");
                    referenceId = referenceIdObject as string;
                })
                .Error((ex) =>
                {
                    log.Error(ex, "数据库模块未能成功添加项目的GSD子模块引用");
                })
                .Request();
            log.Debug("添加完成");
            return referenceId;
        }
        #endregion
    }
}
