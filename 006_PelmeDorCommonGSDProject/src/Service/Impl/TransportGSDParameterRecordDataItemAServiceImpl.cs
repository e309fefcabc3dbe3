/*
 * Completes one parameter record data item by copying its token and adding the name text looked up
 * through the text service. The copy is returned whether or not a name was found.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;

namespace PelmeDor.Common.GSD.Project.Service.Impl
{
    /// <summary>
    /// 项目的GSD参数记录数据项传递相关服务的实现。
    /// </summary>
    [AppService(
        Name = "Project.TransportGSDParameterRecordDataItemAService",
        Type = typeof(ITransportGSDParameterRecordDataItemAService)
    )]
    public class TransportGSDParameterRecordDataItemAServiceImpl : ITransportGSDParameterRecordDataItemAService
    {
        #region 日志组件
        /// <summary>
        /// 类型的静态日志记录器。
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();
        #endregion

        #region 应用资源
        /// <summary>
        /// 项目的GSD文本传递相关服务。
        /// </summary>
        [AppResource("Project.TransportGSDTextBService")]
        public ITransportGSDTextBService TextService;
        #endregion

        #region 功能方法
        /// <summary>
        /// 获取一个参数记录数据项。
        /// </summary>
        /// <param name="param">数据项信息。</param>
        /// <returns>
        /// 获取到的数据项或为空表示无法获取。
        /// </returns>
        public JToken GetItem(JToken param)
        {
            log.Debug("获取项目的GSD参数记录数据项...");
            // DeepClone keeps the caller's token unchanged when Name is written below.
            JToken itemJToken = param.DeepClone();
            string id = param.Value<string>("Id");
            log.Debug("获取项目的GSD参考的名称文本");
            JToken textParam = new JObject();
            // The item's own Id serves as the ParentId for the text lookup.
            textParam["ParentId"] = id;
            string name = TextService.GetTextByReference(textParam);
            // A null or empty text leaves whatever Name the copied token already had.
            if (!String.IsNullOrEmpty(name))
            {
                itemJToken["Name"] = name;
            }
            log.Debug("获取完成");
            return itemJToken;
        }
        #endregion
    }
}
