/*
 * Converts channel variable XML elements into JSON views and tolerates null input and a malformed
 * slot. Each element becomes a JObject with its tag as TabName, the name and mode attributes as
 * Name and DataType, opc as a boolean and slot as an integer OrderNumber. ChannelXmlReaderImpl
 * calls the list overload with a channel's element children.
 */
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using System.Xml;

namespace PelmeDor.P500.XML.Impl
{
    [AppService(Name = "ChannelVariableXmlReader", Type = typeof(IChannelVariableXmlReader))]
    public class ChannelVariableXmlReaderImpl : IChannelVariableXmlReader
    {
        #region 日志
        private static NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();
        #endregion

        /// <summary>
        /// 将通道变量节点列表转化为通道变量视图列表
        /// </summary>
        /// <param name="param">通道变量节点列表</param>
        /// <returns>通道变量视图列表</returns>
        public JArray ToView(XmlNodeList param)
        {
            log.Debug("将通道变量节点列表转化为通道变量视图列表...");
            JArray ret = null;
            // Null or empty input returns null, and so does a list whose items yield no views.
            if (param != null && param.Count > 0)
            {
                ret = new JArray();
                foreach (XmlNode node in param)
                {
                    var view = ToView(node);
                    if (view != null)
                        ret.Add(view);
                }
            }
            log.Debug("转化完成");
            if (ret != null && ret.Count > 0)
                return ret;
            return null;
        }

        /// <summary>
        /// 将通道变量节点转化为通道变量视图
        /// </summary>
        /// <param name="param">通道变量节点</param>
        /// <returns>通道变量视图</returns>
        public JToken ToView(XmlNode param)
        {
            log.Debug("将通道变量节点转化为通道变量视图...");
            JToken ret = null;
            if (param != null)
            {
                var tabName = param.Name;
                string name = null;
                var nameAttr = param.Attributes["name"];
                if (nameAttr != null)
                    name = nameAttr.Value;
                else
                    log.Warn("无法获取通道变量的名称属性");
                string dataType = null;
                var dataTypeAttr = param.Attributes["mode"];
                if (dataTypeAttr != null)
                    dataType = dataTypeAttr.Value;
                else
                    log.Warn("无法获取通道变量的数据类型属性");
                bool opc = false;
                var opcAttr = param.Attributes["opc"];
                if (opcAttr != null)
                {
                    string opcValue = opcAttr.Value;
                    // Only the exact string "1" counts as true; "0", "true" or an empty value all
                    // give false.
                    opc = opcValue == "1";
                }
                else
                    log.Warn("无法获取通道变量的OPC属性");
                int orderNumber = 0;
                var orderNumberAttr = param.Attributes["slot"];
                if (orderNumberAttr != null)
                {
                    string orderNumberValue = orderNumberAttr.Value;
                    if (string.IsNullOrEmpty(orderNumberValue))
                        log.Warn("无法获取通道变量的顺序的字符串");
                    else
                    {
                        // A bad slot value is caught here: slot="x" logs an error and leaves
                        // OrderNumber at 0 instead of stopping the conversion.
                        try
                        {
                            orderNumber = int.Parse(orderNumberValue);
                        }
                        catch (System.Exception ex)
                        {
                            log.Error(ex, "无法将字符串转化为数字");
                        }
                    }
                }
                else
                    log.Warn("无法获取通道变量的顺序属性");
                // The view is built only after every attribute is read. Missing attributes
                // therefore appear as null, false or 0 values rather than as absent keys.
                ret = new JObject();
                ret["TabName"] = tabName;
                ret["Name"] = name;
                ret["DataType"] = dataType;
                ret["OPC"] = opc;
                ret["OrderNumber"] = orderNumber;
            }
            log.Debug("转化完成");
            return ret;
        }
    }
}
