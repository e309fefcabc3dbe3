/*
 * Turns the expansion-module elements under a controller node into JSON module views, one level of
 * the XML reading chain. Each element's tag becomes Category, and its type and name attributes
 * become ModuleType and ModuleTypeName. Its DO, DI, AO, AI and id attributes become integer counts
 * and an order number. Direct child channel elements go to the injected RemoteChannelXmlReader and
 * are attached as ChannelList. A missing attribute only logs a warning and leaves null or 0, but a
 * non-numeric count is not caught.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Xml;
using TorvoLin;

namespace PelmeDor.P500.Remoter.Impl
{
    [AppService(Names = new string[] { "RemoteChannelGroupXmlReader" }, Types = new Type[] { typeof(IChannelGroupXmlReader) })]
    public class ChannelGroupXmlReaderImpl : IChannelGroupXmlReader
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource("RemoteChannelXmlReader")]
        public IChannelXmlReader ChannelXmlReader = null;

        // Converts every node and keeps the non-null views; returns null rather than an empty
        // array when nothing was produced, so callers must check for null.
        public JArray ToView(XmlNodeList moduleNodeList)
        {
            JArray moduleList = new JArray();
            foreach (XmlNode node in moduleNodeList)
            {
                JToken module = ToView(node);
                if (module != null)
                    moduleList.Add(module);
            }
            if (moduleList.Count > 0)
                return moduleList;
            else
                return null;
        }

        // Always returns a new object; a node with no attributes gets all counts 0 and null type
        // fields.
        public JToken ToView(XmlNode param)
        {
            // 转化扩展模块的Json信息
            log.Debug("将扩展模块节点转化为扩展模块视图...");
            // 获取扩展模块分类
            JToken module = new JObject();
            // The element tag itself, not an attribute, is stored as the category.
            string category = param.Name;
            module["Category"] = category;

            string type = null;
            XmlAttribute typeAttribute = param.Attributes["type"];
            if (typeAttribute != null)
            {
                type = typeAttribute.Value;
            }
            else
            {
                log.Warn("无法获取扩展模块节点的type属性");
            }
            module["ModuleType"] = type;

            string typeName = null;
            XmlAttribute typeNameAttribute = param.Attributes["name"];
            if (typeNameAttribute != null)
            {
                typeName = typeNameAttribute.Value;
            }
            else
            {
                log.Warn("无法获取扩展模块节点的name属性");
            }
            module["ModuleTypeName"] = typeName;

            // 扩展模块数字输出数量
            int doNumber = 0;
            // 获取扩展模块节点的数字输出属性
            XmlAttribute doAttribute = param.Attributes["DO"];
            // Example: DO="8" gives DOCount 8; DO="" or no DO attribute gives 0 with a warning;
            // DO="x" makes int.Parse throw a FormatException that is not caught here.
            if (doAttribute != null)
            {
                string doString = doAttribute.Value;
                if (doString != null && doString.Length > 0)
                {
                    doNumber = int.Parse(doString);
                }
                else
                {
                    log.Warn("无法获取扩展模块节点的DO属性的值字符串");
                }
            }
            else
            {
                log.Warn("无法获取扩展模块节点的DO属性");
            }
            module["DOCount"] = doNumber;

            // 扩展模块数字输入数量
            int diNumber = 0;
            XmlAttribute diAttribute = param.Attributes["DI"];
            if (diAttribute != null)
            {
                string diString = diAttribute.Value;
                if (diString != null && diString.Length > 0)
                {
                    diNumber = int.Parse(diString);
                }
                else
                {
                    log.Warn("无法获取扩展模块节点的DI属性的值字符串");
                }
            }
            else
            {
                log.Warn("无法获取扩展模块节点的DI属性");
            }
            module["DICount"] = diNumber;

            // 扩展模块模拟输出数量
            int aoNumber = 0;
            XmlAttribute aoAttribute = param.Attributes["AO"];
            if (aoAttribute != null)
            {
                string aoString = aoAttribute.Value;
                if (aoString != null && aoString.Length > 0)
                {
                    aoNumber = int.Parse(aoString);
                }
                else
                {
                    log.Warn("无法获取扩展模块节点的AO属性的值字符串");
                }
            }
            else
            {
                log.Warn("无法获取扩展模块节点的AO属性");
            }
            module["AOCount"] = aoNumber;

            // 扩展模块模拟输入数量
            int aiNumber = 0;
            XmlAttribute aiAttribute = param.Attributes["AI"];
            if (aiAttribute != null)
            {
                string aiString = aiAttribute.Value;
                if (aiString != null && aiString.Length > 0)
                {
                    aiNumber = int.Parse(aiString);
                }
                else
                {
                    log.Warn("无法获取扩展模块节点的AI属性的值字符串");
                }
            }
            else
            {
                log.Warn("无法获取扩展模块节点的AI属性");
            }
            module["AICount"] = aiNumber;

            // 设备序号
            int orderNumber = 0;
            // The id attribute supplies the module's OrderNumber, parsed with the same rules as
            // the counts.
            XmlAttribute orderNumberAttribute = param.Attributes["id"];
            if (orderNumberAttribute != null)
            {
                string orderNumberString = orderNumberAttribute.Value;
                if (orderNumberString != null && orderNumberString.Length > 0)
                {
                    orderNumber = int.Parse(orderNumberString);
                }
                else
                {
                    log.Warn("无法获取扩展模块节点的id属性的值字符串");
                }
            }
            else
            {
                log.Warn("无法获取扩展模块节点的id属性");
            }
            module["OrderNumber"] = orderNumber;

            // 获取通道
            XmlNodeList channelNodeList = param.SelectNodes("channel");
            if (channelNodeList != null && channelNodeList.Count > 0)
            {
                JArray channelList = ChannelXmlReader.ToView(channelNodeList);
                // ChannelList is left out entirely when the channel reader yields nothing, rather
                // than being set to an empty array.
                if (channelList != null && channelList.Count > 0)
                {
                    module["ChannelList"] = channelList;
                }
            }
            else
            {
                log.Debug("无法获取通道节点列表");
            }

            log.Debug("转化完成");
            return module;
        }
    }
}
