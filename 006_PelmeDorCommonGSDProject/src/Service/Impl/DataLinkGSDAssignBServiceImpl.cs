/*
 * Deletes a project's GSD option values (assigns) together with their text references.
 * DeleteAssignList asks the event server for every assign under a parent Id and calls DeleteAssign
 * on each one. DeleteAssign first removes, through the B text reference service, the references
 * whose parent is the assign's Id. It then sends the request that deletes the assign itself.
 * Failed requests are only logged, so a failed lookup deletes nothing and the loop goes on past a
 * failed delete.
 */
using System;
using NLog;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.App.Local;
using Newtonsoft.Json.Linq;
using Mimevan.Tools.CSS.Local;

namespace PelmeDor.Common.GSD.Project.Service.Impl
{
    /// <summary>
    /// GSD选项值服务实现类B
    /// </summary>
    [AppService(Name = "Project.DataLinkGSDAssignBService",
        Type = typeof(IDataLinkGSDAssignBService))]
    public class DataLinkGSDAssignBServiceImpl : IDataLinkGSDAssignBService
    {
        /// <summary>
        /// 全局日志
        /// </summary>
        static private Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// (公共部分)事件服务端客户端
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>
        /// GSD文本引用B服务
        /// </summary>
        [AppResource("Project.DataLinkGSDTextReferenceBService")]
        public IDataLinkGSDTextReferenceBService TextReferenceService;

        /// <summary>
        /// 根据父级Id删除项目的GSD值选项列表
        /// </summary>
        /// <param name="param">父级Id</param>
        /// <exception cref="ArgumentException">参数错误异常</exception>
        /// <exception cref="InvalidOperationException">调用失败异常</exception>
        public void DeleteAssignList(string param)
        {
            log.Debug("删除项目的GSD选项值列表...");

            // 定义变量-选项值列表
            JArray assignJArray = null;
            {
                log.Debug("调用数据库模块获取需要删除的项目的GSD值选项列表");
                // A failed request, or a result that is not a JArray, leaves assignJArray null.
                // The check below treats that like an empty list.
                ServerClient.CreateRequest("/Project/GSD/GetAssignList", param)
                    .Success(assignListObject =>
                    {
                        log.Debug("数据库模块成功获取需要删除的项目的GSD值选项列表");
                        // 获取到的项目的GSD值选项列表
                        assignJArray = assignListObject as JArray;
                    }).Error(ex =>
                    {
                        log.Error(ex, "数据库模块未能成功获取需要删除的项目的GSD值选项列表");
                    }).Request();
            }

            if (assignJArray != null && assignJArray.Count > 0)
            {
                foreach (JToken assignJToken in assignJArray)
                {
                    // 删除GSD值选项
                    DeleteAssign(assignJToken);
                }
            }

            log.Debug("删除完成");

        }

        /// <summary>
        /// 删除项目的GSD值选项
        /// </summary>
        /// <param name="param">选项Id或选项</param>
        /// <exception cref="ArgumentException">参数错误异常</exception>
        /// <exception cref="InvalidOperationException">调用失败异常</exception>
        public void DeleteAssign(JToken param)
        {
            // Only the Id field of the token is read. That one Id is the parent key for the
            // references and the key for the delete request.
            log.Debug("删除项目的GSD值选项...");

            // 获取GSD值选项Id
            string id = param.Value<string>("Id");
            // 删除GSD值选项文本引用
            TextReferenceService.DeleteReferenceByParentId(id);

            // The text references go first and the assign row second. The assign's delete is sent
            // once the reference call returns, whatever that call logged.
            log.Debug("调用数据库模块删除项目的GSD值选项");
            ServerClient.CreateRequest("/Project/GSD/DeleteAssign", id)
                .Success(_ =>
                {
                    log.Debug("数据库模块成功删除项目的GSD值选项");
                }).Error(ex =>
                {
                    log.Error(ex, "数据库模块未能成功删除项目的GSD值选项");
                }).Request();

            log.Debug("删除完成");
        }
    }
}
