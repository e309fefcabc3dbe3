/*
 * Converts channel XML elements into JSON views and passes each channel's element children to the
 * injected variable reader. Each view carries Name, DataType, ChannelType, OPC and OrderNumber,
 * taken from the name, mode, type, opc and slot attributes. It also gets a VariableList when any
 * variables were read. ChannelGroupXmlReaderImpl calls it with a module's channel children, and
 * ChannelXmlWriterImpl reverses it.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using System.Xml;

namespace PelmeDor.P500.XML.Impl
{
    [AppService(Name = "ChannelXmlReader", Type = typeof(IChannelXmlReader))]
    public class ChannelXmlReaderImpl : IChannelXmlReader
    {
        #region 日志
        private static NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();
        #endregion

        /// <summary>
        /// 通道变量读取器
        /// </summary>
        [AppResource("ChannelVariableXmlReader")]
        public IChannelVariableXmlReader VariableXmlReader;
        /// <summary>
        /// 将通道节点列表转化为通道视图列表
        /// </summary>
        /// <param name="param">通道节点列表</param>
        /// <returns>通道视图列表</returns>
        public JArray ToView(XmlNodeList param)
        {
            log.Debug("将通道节点列表转化为通道视图列表...");
            JArray ret = new JArray();
            // param must not be null. An empty list, or one yielding no views, returns null, which
            // ChannelGroupXmlReaderImpl treats as no channels.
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
        /// 将通道节点转化为通道视图
        /// </summary>
        /// <param name="param">通道节点</param>
        /// <returns>通道视图</returns>
        public JToken ToView(XmlNode param)
        {
            log.Debug("将通道节点转化为通道视图...");
            JToken ret = new JObject();
            string name = null;
            // A missing text attribute is stored as a null value, so the key is still present in
            // the view.
            var nameAttr = param.Attributes["name"];
            if (nameAttr != null)
                name = nameAttr.Value;
            else
                log.Warn("无法获取通道节点的name属性");
            ret["Name"] = name;
            string dataType = null;
            var dataTypeAttr = param.Attributes["mode"];
            if (dataTypeAttr != null)
                dataType = dataTypeAttr.Value;
            else
                log.Warn("无法获取通道节点的mode属性");
            ret["DataType"] = dataType;
            string chrlType = null;
            var typeAttr = param.Attributes["type"];
            if (typeAttr != null)
                chrlType = typeAttr.Value;
            else
                log.Warn("无法获取通道节点的type属性");
            ret["ChannelType"] = chrlType;
            bool opc = false;
            var opcAttr = param.Attributes["opc"];
            if (opcAttr != null)
            {
                string strValue = opcAttr.Value;
                // An empty opc value is logged as a warning and stays false; any value other than
                // "1" is false.
                if (strValue != null && strValue.Length > 0)
                    opc = strValue == "1";
                else
                    log.Warn("无法获取通道节点的opc属性的值字符串");
            }
            else
                log.Warn("无法获取通道节点的opc属性");
            ret["OPC"] = opc;
            int orderNumber = 0;
            var orderNumberAttr = param.Attributes["slot"];
            if (orderNumberAttr != null)
            {
                string strValue = orderNumberAttr.Value;
                // slot is parsed with int.Parse and no catch, so slot="x" throws out of the whole
                // conversion. A missing or empty slot gives 0.
                if (strValue != null && strValue.Length > 0)
                    orderNumber = int.Parse(strValue);
                else
                    log.Warn("无法获取通道节点的slot属性的值字符串");
            }
            else
                log.Warn("无法获取通道节点的slot属性");
            ret["OrderNumber"] = orderNumber;
            // Only element children are passed on as variables; comments and text nodes have no
            // attributes.
            var childNodeList = param.SelectNodes("*");
            if (childNodeList != null && childNodeList.Count > 0)
            {
                var variableList = VariableXmlReader.ToView(childNodeList);
                // VariableList is added only when the variable reader returns at least one view.
                if (variableList != null && variableList.Count > 0)
                    ret["VariableList"] = variableList;
            }
            log.Debug("转化完成");
            return ret;
        }
    }
}
