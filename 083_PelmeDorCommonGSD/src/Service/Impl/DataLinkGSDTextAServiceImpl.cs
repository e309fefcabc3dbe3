/*
 * Writes a list of GSD text entries through the event server, one request per entry. AddTextList
 * stamps each entry with its zero-based position under "OrderNumber" and hands it to AddText.
 * AddText combines ParentId from the shared parameters with the entry's GSDId, GSDValue and order
 * number into a "/GSD/AddText" request. Results are only logged; neither method returns the new
 * ids.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using NLog;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;

namespace PelmeDor.Common.GSD.Service.Impl
{
    /// <summary>
    /// GSD文本数据链接A服务实现类
    /// </summary>
    [AppService(
            Name = "DataLinkGSDTextAService",
            Type = typeof(IDataLinkGSDTextAService)
        )]
    public class DataLinkGSDTextAServiceImpl : IDataLinkGSDTextAService
    {
        private readonly static Logger log = LogManager.GetCurrentClassLogger();

        #region 变量

        [AppResource]
        public IEventServerClient ServerClient;

        #endregion

        #region IDataLinkGSDTextAService 成员

        /// <summary>
        /// 添加GSD文本列表
        /// </summary>
        /// <param name="addTextListParam">添加列表的相关参数</param>
        /// <param name="textJArray">文本列表（Json数组格式）</param>
        public void AddTextList(JToken addTextListParam, JArray textJArray)
        {
            log.Debug("添加GSD语言列表...");

            /** 校验数据 **/
            if (textJArray != null)
            {
                // A null or empty array adds nothing and still logs completion.
                int textCount = textJArray.Count;
                if (textCount >= 1)
                {
                    // Positions start at zero and follow array order; for example, three entries
                    // get 0, 1 and 2. Any OrderNumber already on an entry is overwritten, so the
                    // caller's tokens are changed in place.
                    int orderNumber = 0;
                    foreach (var textJToken in textJArray)
                    {
                        /** 设置顺序号 **/
                        textJToken["OrderNumber"] = orderNumber;
                        orderNumber++;

                        /** 添加文本 **/
                        AddText(addTextListParam, textJToken);
                    }
                }
            }

            log.Debug("添加完成");
        }

        /// <summary>
        /// 添加GSD文本
        /// </summary>
        /// <param name="addTextParam">添加的相关参数</param>
        /// <param name="textJToken">文本（Json格式）</param>
        public void AddText(JToken addTextParam, JToken textJToken)
        {
            log.Debug("添加GSD文本...");

            /** 获取添加的相关参数 **/
            string parentId = addTextParam.Value<string>("ParentId");

            /** 获取GSD文本数据 **/
            string gsdId = textJToken.Value<string>("GSDId");
            string gsdValue = textJToken.Value<string>("GSDValue");
            // When AddTextList is the caller, this reads the position it just set; a direct call
            // uses whatever OrderNumber the entry carries.
            int orderNumber = textJToken.Value<int>("OrderNumber");

            log.Debug("调用数据库模块添加GSD文本");
            // Set only from a string reply in the Success callback; otherwise it stays null.
            string textId = null;
            JToken addTextParamJToken = new JObject();
            addTextParamJToken["ParentId"] = parentId;
            addTextParamJToken["GSDId"] = gsdId;
            addTextParamJToken["GSDValue"] = gsdValue;
            addTextParamJToken["OrderNumber"] = orderNumber;
            ServerClient.CreateRequest("/GSD/AddText", addTextParamJToken)
                    .Success(textIdObject =>
                    {
                        log.Debug("数据库模块成功添加GSD文本");
                        textId = textIdObject as string;
                    })
                    .Error(ex =>
                    {
                        log.Error(ex, "数据库模块未能成功添加GSD文本");
                    })
                    .Request();
            // An empty id is only logged as an error. No exception is raised, and the loop in
            // AddTextList moves on to the next entry.
            if (string.IsNullOrEmpty(textId))
            {
                log.Error("无法获取新添加的GSD文本的ID");
            }

            log.Debug("添加完成");
        }

        #endregion
    }
}
