/*
 * Resolves a GSD text in two lookups. The text reference service finds the reference for a parent
 * id and category. The FileId and TextId read from that reference then go to the text service,
 * whose string is returned. When no reference is found, the text service is not called and null is
 * returned.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using NLog;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;

namespace PelmeDor.Common.GSD.Service.Impl
{
    /// <summary>
    /// GSD文本数据传输B服务实现类
    /// </summary>
    [AppService(
            Name = "TransportGSDTextBService",
            Type = typeof(ITransportGSDTextBService)
        )]
    public class TransportGSDTextBServiceImpl : ITransportGSDTextBService
    {
        private readonly static Logger log = LogManager.GetCurrentClassLogger();

        #region 变量

        [AppResource("TransportGSDTextAService")]
        public ITransportGSDTextAService TextService;

        [AppResource("TransportGSDTextReferenceService")]
        public ITransportGSDTextReferenceService ReferenceService;

        #endregion

        #region ITransportGSDTextBService 成员

        /// <summary>
        /// 根据文本引用获取GSD文本
        /// </summary>
        /// <param name="param">文本引用的相关参数</param>
        /// <returns>GSD文本</returns>
        public string GetTextByReference(JToken param)
        {
            log.Debug("获取GSD文本...");

            string text = null;

            /** 获取文本引用的相关参数 **/
            string parentId = param.Value<string>("ParentId");
            string category = param.Value<string>("Category");

            log.Debug("获取GSD文本引用");
            var referenceParam = new JObject();
            referenceParam["ParentId"] = parentId;
            referenceParam["Category"] = category;
            var referenceJToken = ReferenceService.GetReferenceByCategory(param);
            if (referenceJToken == null)
            {
                log.Error("无法获取GSD文本引用");
            }
            else
            {
                // FileId and TextId come from the stored reference, not from param, so a parent id
                // and category resolve to whatever text that reference row points at.
                string fileId = referenceJToken.Value<string>("FileId");
                string textId = referenceJToken.Value<string>("TextId");

                var textParam = new JObject();
                textParam["FileId"] = fileId;
                textParam["TextId"] = textId;
                // A null from the text service is returned as is; this method logs an error only
                // when the reference is missing.
                text = TextService.GetText(textParam);
            }

            log.Debug("获取完成");
            return text;
        }

        #endregion
    }
}
