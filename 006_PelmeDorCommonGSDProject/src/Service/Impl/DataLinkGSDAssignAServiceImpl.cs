/*
 * Writes GSD option values (assigns) into the project store through the event server and links
 * each one to its text. AddAssignList numbers the items of a list by position and passes each item
 * to AddAssign. AddAssign sends one add request and takes the new assign Id from the success
 * callback. Only when an Id comes back does it register a text reference under that Id with the A
 * text reference service. The parent node's ParentId and FileId come in a separate token that
 * every item of the list shares.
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
    /// GSD选项值服务实现类A
    /// </summary>
    [AppService(Name = "Project.DataLinkGSDAssignAService",
        Type = typeof(IDataLinkGSDAssignAService))]
    public class DataLinkGSDAssignAServiceImpl : IDataLinkGSDAssignAService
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
        /// GSD文本引用A服务
        /// </summary>
        [AppResource("Project.DataLinkGSDTextReferenceAService")]
        public IDataLinkGSDTextReferenceAService TextReferenceService;

        /// <summary>
        /// 添加项目的GSD选项值列表
        /// (不对数据进行检查)
        /// </summary>
        /// <param name="addAssignListParam">添加选项值列表参数(本列表的父节点)</param>
        /// <param name="assignJArray">选项值列表(get转换)</param>
        /// <exception cref="ArgumentException">参数错误异常</exception>
        /// <exception cref="InvalidOperationException">调用失败异常</exception>
        public void AddAssignList(JToken addAssignListParam, JArray assignJArray)
        {
            log.Debug("添加项目的GSD选项值列表...");

            // A null or empty array adds nothing; only the two debug lines run.
            if (assignJArray != null && assignJArray.Count > 0)
            {
                int i = 0;
                foreach (JToken assignJToken in assignJArray)
                {
                    // Each item's OrderNumber is overwritten in place with its zero-based
                    // position, whatever value it carried. A list of three items gets 0, 1 and 2.
                    // The caller's tokens are changed by this.
                    assignJToken["OrderNumber"] = i;
                    i++;
                    // 给每一项添加文本引用
                    AddAssign(addAssignListParam, assignJToken);
                }
            }

            log.Debug("添加完成");
        }

        /// <summary>
        /// 添加项目的GSD选项值
        /// (不对数据进行检查)
        /// </summary>
        /// <param name="addAssignParam">添加选项值参数(本节点的父节点)</param>
        /// <param name="assignJToken">GSD选项值(get转换)</param>
        /// <exception cref="ArgumentException">参数错误异常</exception>
        /// <exception cref="InvalidOperationException">调用失败异常</exception>
        public void AddAssign(JToken addAssignParam, JToken assignJToken)
        {
            log.Debug("添加项目的GSD选项值...");
            {
                // 获取父节点Id
                string parentId = addAssignParam.Value<string>("ParentId");
                // 获取文件唯一标识
                string fileId = addAssignParam.Value<string>("FileId");
                // 从值中获取文本Id
                string reference = assignJToken.Value<string>("TextId");
                // 从值中获取内容
                string content = assignJToken.Value<string>("Content");
                // 从值中获取位置
                int orderNumber = assignJToken.Value<int>("OrderNumber");

                log.Debug("调用数据库模块添加项目的GSD选项值");
                // 定义选项Id
                string assignId = null;

                // 值服务参数
                JToken assignParam = new JObject();
                // 获取父节点Id
                assignParam["ParentId"] = parentId;
                // 获取文本Id
                assignParam["TextId"] = reference;
                // 添加内容
                assignParam["Content"] = content;
                // 添加位置
                assignParam["OrderNumber"] = orderNumber;
                // assignId is set inside the Success callback and read right after Request(), so
                // this code relies on the callbacks having run by the time Request() returns. The
                // Error callback only logs, which leaves assignId null.
                ServerClient.CreateRequest("/Project/GSD/AddAssign", assignParam)
                    .Success(assignIdObject =>
                    {
                        log.Debug("数据库模块成功添加项目的GSD选项值");
                        // 获取到的项目的GSD选项值
                        assignId = assignIdObject as string;
                    }).Error(ex =>
                    {
                        log.Error(ex, "数据库模块未能成功添加项目的GSD选项值");
                    }).Request();
                // An Id that is null, empty or not a string (the as cast then gives null) skips
                // the text reference. An assign whose add failed therefore gets no reference.
                if (string.IsNullOrEmpty(assignId))
                {
                    log.Error("无法添加GSD选项值");
                }
                else
                {
                    // The reference hangs off the new assign Id, not the list's ParentId. It
                    // reuses the assign's TextId and the parent's FileId.
                    log.Debug("添加项目的GSD文本引用");
                    // 构建参数
                    JToken refeneceParam = new JObject();
                    // 添加父节点Id
                    refeneceParam["ParentId"] = assignId;
                    // 添加文件唯一标识
                    refeneceParam["FileId"] = fileId;
                    // 添加文本Id
                    refeneceParam["TextId"] = reference;
                    // 添加文本引用
                    TextReferenceService.AddReference(refeneceParam);
                }
            }
            log.Debug("添加完成");
        }
    }
}
