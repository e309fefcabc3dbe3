/*
 * Deletes a project's GSD values along with everything under them. DeleteValueList fetches the
 * values under a parent Id from the event server and calls DeleteValue on each. DeleteValue first
 * removes the value's assigns through the B assign service, which also removes each assign's text
 * references. It then removes the value's own text references and finally sends the delete for the
 * value. Every request only logs on failure.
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
    /// GSD值服务实现类B
    /// </summary>
    [AppService(Name = "Project.DataLinkGSDValueBService",
        Type = typeof(IDataLinkGSDValueBService))]
    public class DataLinkGSDValueBServiceImpl : IDataLinkGSDValueBService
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
        /// GSD选项值B服务
        /// </summary>
        [AppResource("Project.DataLinkGSDAssignBService")]
        public IDataLinkGSDAssignBService AssignService;

        /// <summary>
        /// GSD文本引用B服务
        /// </summary>
        [AppResource("Project.DataLinkGSDTextReferenceBService")]
        public IDataLinkGSDTextReferenceBService TextReferenceService;

        /// <summary>
        /// 根据父级Id删除项目的GSD值列表
        /// </summary>
        /// <param name="param">父级Id</param>
        /// <exception cref="ArgumentException">参数错误异常</exception>
        /// <exception cref="InvalidOperationException">调用失败异常</exception>
        public void DeleteValueList(string param)
        {
            log.Debug("删除项目的GSD值列表...");

            // 定义变量-值列表
            JArray valueJArray = null;
            {
                log.Debug("调用数据库模块获取需要删除的项目的GSD值列表");
                // A failed lookup, or a result that is not a JArray, leaves valueJArray null, so
                // nothing is deleted.
                ServerClient.CreateRequest("/Project/GSD/GetValueList", param)
                    .Success(valueListObject =>
                    {
                        log.Debug("数据库模块成功获取需要删除的项目的GSD值列表");
                        // 获取到的项目的GSD值列表
                        valueJArray = valueListObject as JArray;
                    }).Error(ex =>
                    {
                        log.Error(ex, "数据库模块未能成功获取需要删除的项目的GSD值列表");
                    }).Request();
            }

            if (valueJArray != null && valueJArray.Count > 0)
            {
                foreach (JToken valueJToken in valueJArray)
                {
                    // 删除GSD值
                    DeleteValue(valueJToken);
                }
            }

            log.Debug("删除完成");
        }

        /// <summary>
        /// 删除项目的GSD值
        /// </summary>
        /// <param name="param">选项Id或选项</param>
        /// <exception cref="ArgumentException">参数错误异常</exception>
        /// <exception cref="InvalidOperationException">调用失败异常</exception>
        public void DeleteValue(JToken param)
        {
            // Children are deleted first: the assigns (fetched with this value's Id as parent),
            // then the references, then the value row. The value's delete is sent whatever the
            // earlier steps logged.
            log.Debug("删除项目的GSD值...");

            // 获取GSD值Id
            string id = param.Value<string>("Id");
            // 删除GSD值选项列表
            AssignService.DeleteAssignList(id);
            // 删除GSD值文本引用
            TextReferenceService.DeleteReferenceByParentId(id);

            log.Debug("调用数据库模块删除项目的GSD值");
            // A token without an Id passes null to all three steps.
            ServerClient.CreateRequest("/Project/GSD/DeleteValue", id)
                .Success(_ =>
                {
                    log.Debug("数据库模块成功删除项目的GSD值");
                }).Error(ex =>
                {
                    log.Error(ex, "数据库模块未能成功删除项目的GSD值");
                }).Request();

            log.Debug("删除完成");
        }
    }
}
