/*
 * Writes GSD values into the project store and then their children. AddValueList passes each value
 * to AddValue with the same parent token. AddValue sends one add request carrying ParentId, GSDId
 * and HelpTextId, and takes the new value Id from the success callback. Only with that Id does it
 * register a help text reference through the A text reference service and pass the value's
 * AssignList to the A assign service. Both child calls use the new value Id as ParentId along with
 * the parent's FileId, so the tree is built top-down in that order.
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
    /// GSD值服务实现类A
    /// </summary>
    [AppService(Name = "Project.DataLinkGSDValueAService",
        Type = typeof(IDataLinkGSDValueAService))]
    public class DataLinkGSDValueAServiceImpl : IDataLinkGSDValueAService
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
        /// GSD选项值A服务
        /// </summary>
        [AppResource("Project.DataLinkGSDAssignAService")]
        public IDataLinkGSDAssignAService AssignService;

        /// <summary>
        /// GSD文本引用A服务
        /// </summary>
        [AppResource("Project.DataLinkGSDTextReferenceAService")]
        public IDataLinkGSDTextReferenceAService TextReferenceService;

        /// <summary>
        /// 添加项目的GSD值列表
        /// (不对数据进行检查)
        /// </summary>
        /// <param name="addValueListParam">添加值列表参数(本列表的父节点)</param>
        /// <param name="valueJArray">GSD值列表(get转换)</param>
        /// <exception cref="ArgumentException">参数错误异常</exception>
        /// <exception cref="InvalidOperationException">调用失败异常</exception>
        public void AddValueList(JToken addValueListParam, JArray valueJArray)
        {
            log.Debug("添加项目的GSD值列表...");

            // Unlike assigns, values get no OrderNumber here and are passed on as they stand. A
            // null or empty array adds nothing.
            if (valueJArray != null && valueJArray.Count > 0)
            {
                foreach (JToken valueJToken in valueJArray)
                {
                    // 逐个添加GSD值
                    AddValue(addValueListParam, valueJToken);
                }
            }

            log.Debug("转化完成");
        }

        /// <summary>
        /// 添加项目的GSD值
        /// (不对数据进行检查)
        /// </summary>
        /// <param name="addValueParam">添加值参数(本节点的父节点)</param>
        /// <param name="valueJToken">GSD值(get转换)</param>
        /// <exception cref="ArgumentException">参数错误异常</exception>
        /// <exception cref="InvalidOperationException">调用失败异常</exception>
        public void AddValue(JToken addValueParam, JToken valueJToken)
        {
            log.Debug("添加项目的GSD值...");
            {
                // 获取父节点Id
                string parentId = addValueParam.Value<string>("ParentId");
                // 获取文件唯一标识
                string fileId = addValueParam.Value<string>("FileId");
                // 从值中获取GSD关键词
                string gsdId = valueJToken.Value<string>("GSDId");
                // 从值中获取帮助文本
                string helpTextId = valueJToken.Value<string>("HelpTextId");
                // 从值中获取选项值列表
                JArray assignJArray = (valueJToken["AssignList"] as JArray);

                // AssignList is read before the request. A missing key or a non-array value gives
                // null, and the assign step is then skipped.
                log.Debug("调用数据库模块添加项目的GSD值");
                // 定义值Id
                string valueId = null;

                // 值参数
                JToken valueParam = new JObject();
                // 获取父节点Id
                valueParam["ParentId"] = parentId;
                // 获取GSD关键词
                valueParam["GSDId"] = gsdId;
                // 添加帮助文本
                valueParam["HelpTextId"] = helpTextId;
                // valueId is filled in the Success callback and tested right after Request(), so
                // this relies on the callbacks having run by then. On error it stays null.
                ServerClient.CreateRequest("/Project/GSD/AddValue", valueParam)
                    .Success(valueIdObject =>
                    {
                        log.Debug("数据库模块成功添加项目的GSD值");
                        // 获取到的项目的GSD值
                        valueId = valueIdObject as string;
                    }).Error(ex =>
                    {
                        log.Error(ex, "数据库模块未能成功添加项目的GSD值");
                    }).Request();
                // Without a usable Id nothing below runs. The value gets no help text reference
                // and no assigns, so the children of a failed value are never written.
                if (string.IsNullOrEmpty(valueId))
                {
                    log.Error("无法添加项目的项目的GSD值");
                }
                else
                {
                    // A value with no HelpTextId gets no reference but can still have its assigns
                    // added.
                    if (!string.IsNullOrEmpty(helpTextId))
                    {
                        log.Debug("添加项目的GSD值的帮助文本引用");
                        // 构建参数
                        JToken refeneceParam = new JObject();
                        // 添加父节点Id
                        refeneceParam["ParentId"] = valueId;
                        // 添加文件唯一标识
                        refeneceParam["FileId"] = fileId;
                        // 添加文本Id
                        refeneceParam["TextId"] = helpTextId;
                        TextReferenceService.AddReference(refeneceParam);
                    }

                    // The assign list token carries the new value Id and FileId. AddAssign reads
                    // these as ParentId and FileId for each assign and for its text reference.
                    if (assignJArray != null && assignJArray.Count > 0)
                    {
                        // 构建参数
                        JToken assignListParam = new JObject();
                        // 添加父节点Id
                        assignListParam["ParentId"] = valueId;
                        // 添加文件唯一标识
                        assignListParam["FileId"] = fileId;
                        // 添加选项值列表
                        AssignService.AddAssignList(assignListParam, assignJArray);
                    }
                }
            }
            log.Debug("添加完成");
        }
    }
}
