/*
 * Turns extension-module XML elements into JSON views. Each module element becomes a JObject whose
 * Category is the element name. Its text fields come from the type and name attributes, and its
 * counts and order number are parsed from DO, DI, AO, AI and id. Its channel children go to the
 * injected channel reader, which passes variables on to the variable reader, so one call converts
 * a whole module subtree. ChannelGroupXmlWriterImpl writes the same keys back to the same
 * attributes.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using System.Xml;

namespace PelmeDor.P500.XML.Impl
{
    [AppService(Name = "ChannelGroupXmlReader", Type = typeof(IChannelGroupXmlReader))]
    public class ChannelGroupXmlReaderImpl : IChannelGroupXmlReader
    {
        #region 日志
        private static NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();
        #endregion

        /// <summary>
        /// 通道读取器
        /// </summary>
        [AppResource("ChannelXmlReader")]
        public IChannelXmlReader ChannelReader;
        /// <summary>
        /// 将扩展模块节点列表转化为扩展模块视图列表
        /// </summary>
        /// <param name="param">扩展模块节点列表</param>
        /// <returns>扩展模块视图列表</returns>
        public JArray ToView(XmlNodeList param)
        {
            log.Debug("将扩展模块节点视图转化为扩展模块视图列表...");
            JArray ret = new JArray();
            // param must not be null, because the foreach over it would throw. Views that come
            // back null are skipped.
            foreach (XmlNode node in param)
            {
                var view = ToView(node);
                if (view != null)
                    ret.Add(view);
            }
            log.Debug("转化完成");
            // An empty result is reported as null rather than as an empty array, so callers must
            // check for null.
            if (ret.Count > 0)
                return ret;
            return null;
        }

        /// <summary>
        /// 将扩展模块节点转化为扩展模块视图
        /// </summary>
        /// <param name="param">扩展模块节点</param>
        /// <returns>扩展模块视图</returns>
        public JToken ToView(XmlNode param)
        {
            log.Debug("将扩展模块节点转化为扩展模块视图...");
            JToken view = new JObject();
            string tabName = param.Name;
            // The element name is kept so the writer can recreate an element with the same tag.
            view["Category"] = tabName;
            string moduleType = null;
            var nameAttr = param.Attributes["type"];
            if (nameAttr != null)
                moduleType = nameAttr.Value;
            else
                log.Warn("无法获取扩展模块节点的type属性");
            view["ModuleType"] = moduleType;
            string moduleTypeName = null;
            var idAttr = param.Attributes["name"];
            if (idAttr != null)
                moduleTypeName = idAttr.Value;
            else
                log.Warn("无法获取扩展模块节点的name属性");
            view["ModuleTypeName"] = moduleTypeName;
            // Each count stays 0 with a warning when its attribute is missing or empty. A
            // non-numeric value makes int.Parse throw; that is not caught here and aborts the
            // conversion of the whole list. For example DO="8" gives DOCount 8, and DO="" gives 0.
            int dOCount = 0;
            var dOCountAttr = param.Attributes["DO"];
            if (dOCountAttr != null)
            {
                string strValue = dOCountAttr.Value;
                if (strValue != null && strValue.Length > 0)
                    dOCount = int.Parse(strValue);
                else
                    log.Warn("无法获取扩展模块节点的DO属性的值字符串");
            }
            else
                log.Warn("无法获取扩展模块节点的DO属性");
            view["DOCount"] = dOCount;
            int dICount = 0;
            var dICountAttr = param.Attributes["DI"];
            if (dICountAttr != null)
            {
                string strValue = dICountAttr.Value;
                if (strValue != null && strValue.Length > 0)
                    dICount = int.Parse(strValue);
                else
                    log.Warn("无法获取扩展模块节点的DI属性的值字符串");
            }
            else
                log.Warn("无法获取扩展模块节点的DI属性");
            view["DICount"] = dICount;
            int aOCount = 0;
            var aOCountAttr = param.Attributes["AO"];
            if (aOCountAttr != null)
            {
                string strValue = aOCountAttr.Value;
                if (strValue != null && strValue.Length > 0)
                    aOCount = int.Parse(strValue);
                else
                    log.Warn("无法获取扩展模块节点的AO属性的值字符串");
            }
            else
                log.Warn("无法获取扩展模块节点的AO属性");
            view["AOCount"] = aOCount;
            int aICount = 0;
            var aICountAttr = param.Attributes["AI"];
            if (aICountAttr != null)
            {
                string strValue = aICountAttr.Value;
                if (strValue != null && strValue.Length > 0)
                    aICount = int.Parse(strValue);
                else
                    log.Warn("无法获取扩展模块节点的AI属性的值字符串");
            }
            else
                log.Warn("无法获取扩展模块节点的AI属性");
            view["AICount"] = aICount;
            int orderNumber = 0;
            // The id attribute supplies OrderNumber, and the writer puts OrderNumber back into id;
            // the name attribute supplies ModuleTypeName above.
            var orderNumberAttr = param.Attributes["id"];
            if (orderNumberAttr != null)
            {
                string strValue = orderNumberAttr.Value;
                if (strValue != null && strValue.Length > 0)
                    orderNumber = int.Parse(strValue);
                else
                    log.Warn("无法获取扩展模块节点的id属性的值字符串");
            }
            else
                log.Warn("无法获取扩展模块节点的id属性");
            view["OrderNumber"] = orderNumber;
            // Only direct children named channel are read. ChannelList is added only when the
            // channel reader returns at least one view, so a module without channels has no
            // ChannelList key at all.
            var channelNodeList = param.SelectNodes("channel");
            if (channelNodeList != null && channelNodeList.Count > 0)
            {
                var channelList = ChannelReader.ToView(channelNodeList);
                if (channelList != null && channelList.Count > 0)
                    view["ChannelList"] = channelList;
            }
            else
                log.Debug("无法获取通道节点列表");
            log.Debug("转化完成");
            return view;
        }
    }
}
