/*
 * Converts controller XML elements into JSON views that include their extension modules, channels
 * and variables. Each view takes LOCType, LOCTypeName and Protocol from the type, name and
 * interface attributes. It parses integer counts and an order number from DO, DI, AO, AI and id,
 * and stores the inner XML of an ARG child as Argument. Every child element with an id attribute
 * is treated as a module and passed to the injected ChannelGroupXmlReader, which reads channels
 * through ChannelXmlReader and variables through ChannelVariableXmlReader.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using System.Xml;

namespace PelmeDor.P500.XML.Impl
{
    [AppService(Name = "LOCXmlReader", Type = typeof(ILOCXmlReader))]
    public class LOCXmlReaderImpl : ILOCXmlReader
    {
        #region 日志
        private static NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();
        #endregion

        /// <summary>
        /// 扩展模块读取器
        /// </summary>
        [AppResource("ChannelGroupXmlReader")]
        public IChannelGroupXmlReader ModuleReader;
        /// <summary>
        /// 将通道控制器节点列表转化为通道控制器视图列表
        /// </summary>
        /// <param name="param">通道控制器节点列表</param>
        /// <returns>通道控制器视图列表</returns>
        public JArray ToView(XmlNodeList param)
        {
            log.Debug("将通道控制器节点列表转化为通道控制器视图列表...");
            JArray ret = new JArray();
            // param must not be null, and an empty list or one yielding no views returns null.
            foreach (XmlNode node in param)
            {
                var view = ToView(node);
                if (view != null)
                    ret.Add(view);
            }
            log.Debug("转化完成");
            if (ret.Count > 0)
                return ret;
            return null;
        }

        /// <summary>
        /// 将通道控制器节点转化为通道控制器视图
        /// </summary>
        /// <param name="param">通道控制器节点</param>
        /// <returns>通道控制器视图</returns>
        public JToken ToView(XmlNode param)
        {
            log.Debug("将通道控制器节点转化为通道控制器视图...");
            JToken view = new JObject();
            string locType = null;
            // A missing text attribute is stored as null with a warning, so the keys LOCType,
            // LOCTypeName and Protocol are always present.
            var typeAttr = param.Attributes["type"];
            if (typeAttr != null)
                locType = typeAttr.Value;
            else
                log.Warn("无法获取通道控制器节点的type属性");
            view["LOCType"] = locType;
            string locName = null;
            var nameAttr = param.Attributes["name"];
            if (nameAttr != null)
                locName = nameAttr.Value;
            else
                log.Warn("无法获取通道控制器节点的name属性");
            view["LOCTypeName"] = locName;
            string protocol = null;
            var protocolAttr = param.Attributes["interface"];
            if (protocolAttr != null)
                protocol = protocolAttr.Value;
            else
                log.Warn("无法获取通道控制器节点的interface属性");
            view["Protocol"] = protocol;
            // Each count falls back to 0 when its attribute is missing or empty. A non-numeric
            // value makes int.Parse throw out of the whole list conversion. For example AI="16"
            // gives AICount 16.
            int dOCount = 0;
            var dOCountAttr = param.Attributes["DO"];
            if (dOCountAttr != null)
            {
                string strValue = dOCountAttr.Value;
                if (strValue != null && strValue.Length > 0)
                    dOCount = int.Parse(strValue);
                else
                    log.Warn("无法获取通道控制器节点的DO属性的值字符串");
            }
            else
                log.Warn("无法获取通道控制器节点的DO属性");
            view["DOCount"] = dOCount;
            int dICount = 0;
            var dICountAttr = param.Attributes["DI"];
            if (dICountAttr != null)
            {
                string strValue = dICountAttr.Value;
                if (strValue != null && strValue.Length > 0)
                    dICount = int.Parse(strValue);
                else
                    log.Warn("无法获取通道控制器节点的DI属性的值字符串");
            }
            else
                log.Warn("无法获取通道控制器节点的DI属性");
            view["DICount"] = dICount;
            int aOCount = 0;
            var aOCountAttr = param.Attributes["AO"];
            if (aOCountAttr != null)
            {
                string strValue = aOCountAttr.Value;
                if (strValue != null && strValue.Length > 0)
                    aOCount = int.Parse(strValue);
                else
                    log.Warn("无法获取通道控制器节点的AO属性的值字符串");
            }
            else
                log.Warn("无法获取通道控制器节点的AO属性");
            view["AOCount"] = aOCount;
            int aICount = 0;
            var aICountAttr = param.Attributes["AI"];
            if (aICountAttr != null)
            {
                string strValue = aICountAttr.Value;
                if (strValue != null && strValue.Length > 0)
                    aICount = int.Parse(strValue);
                else
                    log.Warn("无法获取通道控制器节点的AI属性的值字符串");
            }
            else
                log.Warn("无法获取通道控制器节点的AI属性");
            view["AICount"] = aICount;
            int orderNumber = 0;
            var orderNumberAttr = param.Attributes["id"];
            if (orderNumberAttr != null)
            {
                string strValue = orderNumberAttr.Value;
                if (strValue != null && strValue.Length > 0)
                    orderNumber = int.Parse(strValue);
                else
                    log.Warn("无法获取通道控制器节点的id属性的值字符串");
            }
            else
                log.Warn("无法获取通道控制器节点的id属性");
            view["OrderNumber"] = orderNumber;
            string argument = null;
            // Only the first ARG child is used, and its inner markup is kept as text rather than
            // parsed. Without ARG, Argument is null; with an empty ARG it is an empty string.
            var argNode = param.SelectSingleNode("ARG");
            if (argNode != null)
            {
                argument = argNode.InnerXml;
                if (argument != null && argument.Length > 0)
                {
                    // Every double quote becomes the three characters %16, so an inner text of <p
                    // v="1"/> is stored as <p v=%161%16/>.
                    argument = argument.Replace("\"", "%16");
                }
            }
            view["Argument"] = argument;
            //扩展模块列表
            var moduleNodeList = param.SelectNodes("*[@id]");
            if (moduleNodeList != null && moduleNodeList.Count > 0)
            {
                var moduleList = ModuleReader.ToView(moduleNodeList);
                if (moduleList != null && moduleList.Count > 0)
                    view["ModuleList"] = moduleList;
            }
            else
                log.Debug("未能获取到通道控制器节点的子节点列表");
            log.Debug("转化完成");
            return view;
        }
    }
}
