/*
 * Stores a list of GSD texts under one parent through the event server. AddTextList numbers the
 * texts by position and calls AddText for each. AddText copies ParentId, GSDId, GSDValue and
 * OrderNumber into a new object and sends it to /Project/GSD/AddText. The language service calls
 * AddTextList with a newly created language id as ParentId. Nothing is returned, and request
 * errors are only logged.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using NLog;
using Newtonsoft.Json.Linq;
using System;

namespace PelmeDor.Common.GSD.Project.Service.Impl {
    /// <summary>
    /// 项目的GSD文本基础业务接口实现
    /// </summary>
    [AppService(
        Name = "Project.DataLinkGSDTextAService",
        Type = typeof(IDataLinkGSDTextAService))]
    public class DataLinkGSDTextAServiceImpl : IDataLinkGSDTextAService {
        /// <summary>
        /// 日志工具
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 事件服务器客户端
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;


        public void AddTextList(JToken addTextListParam, JArray textJArray) {
            log.Debug("添加项目的GSD语言列表...");
            if (textJArray != null && textJArray.Count > 0) {
                int orderNumber = 0;
                foreach(JToken textJToken in textJArray) {
                    // This overwrites any incoming OrderNumber in the caller's tokens with the
                    // position, starting at 0.
                    textJToken["OrderNumber"] = orderNumber;
                    orderNumber = orderNumber + 1;
                    AddText(addTextListParam, textJToken);
                }
            }
            log.Debug("添加完成");
        }

        public void AddText(JToken addTextParam, JToken textJToken) {
            log.Debug("添加项目的GSD文本...");
            string parentId = addTextParam.Value<string>("ParentId");
            string gsdId = textJToken.Value<string>("GSDId");
            string gsdValue = textJToken.Value<string>("GSDValue");
            int orderNumber = textJToken.Value<int>("OrderNumber");
            log.Debug("调用数据库模块添加项目的GSD文本");
            // Only these four fields are sent, so any other keys on the text token are dropped.
            JToken param = new JObject();
            param["ParentId"] = parentId;
            param["GSDId"] = gsdId;
            param["GSDValue"] = gsdValue;
            param["OrderNumber"] = orderNumber;
            ServerClient
                .CreateRequest("/Project/GSD/AddText", param)
                .Success(delegate (object _) {
                    log.Debug("数据库模块成功添加项目的GSD文本");
                })
                .Error(delegate (Exception ex) {
                    log.Error(ex, "数据库模块未能成功添加项目的GSD文本");
                })
                .Request();
            log.Debug("添加完成");
        }
    }
}
