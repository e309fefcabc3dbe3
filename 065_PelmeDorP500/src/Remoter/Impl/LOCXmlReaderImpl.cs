/*
 * Converts controller elements from XML into JSON controller views, the top of a reading chain
 * that runs controller, expansion module, channel, channel variable. Each controller element's
 * type, name and interface attributes become LOCType, LOCTypeName and Protocol. Its DO, DI, AO, AI
 * and id attributes become counts and an order number. Child elements that carry an id go through
 * the injected RemoteChannelGroupXmlReader, the resulting module list is passed to the injected
 * RemoteChannelGroupAdapter, and the adapter's result is stored as ModuleList.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Xml;

namespace PelmeDor.P500.Remoter.Impl
{
    [AppService(Name = "RemoteLOCXmlReader", Type = typeof(ILOCXmlReader))]
    public class LOCXmlReaderImpl : ILOCXmlReader
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource("RemoteChannelGroupXmlReader")]
        public IChannelGroupXmlReader ModuleReader = null;

        [AppResource("RemoteChannelGroupAdapter")]
        public IChannelGroupAdapter GroupAdapter = null;

        /// <summary>
        /// Keeps only non-null controller views and returns null instead of an empty array when
        /// none remain.
        /// </summary>
        public JArray ToView(XmlNodeList param)
        {
            log.Debug("将通道控制器节点列表转化为通道控制器视图列表...");
            JArray locs = new JArray();
            foreach (XmlNode node in param)
            {
                JToken loc = ToView(node);
                if (loc != null)
                    locs.Add(loc);
            }
            log.Debug("转化完成");
            if (locs.Count > 0)
                return locs;
            else
                return null;
        }

        /// <summary>
        /// Always returns a new object; missing attributes leave null text fields or 0 counts with
        /// a warning.
        /// </summary>
        public JToken ToView(XmlNode param)
        {
            // 转化通道控制器节点
            log.Debug("将通道控制器节点转化为通道控制器视图...");
            JToken loc = new JObject();
            // 获取通道控制器类型
            string type = null;
            XmlAttribute typeAttribute = param.Attributes["type"];
            if (typeAttribute != null)
            {
                type = typeAttribute.Value;
            }
            else
            {
                log.Warn("无法获取通道控制器节点的type属性");
            }
            loc["LOCType"] = type;

            string typeName = null;
            XmlAttribute typeNameAttribute = param.Attributes["name"];
            if (typeNameAttribute != null)
            {
                typeName = typeNameAttribute.Value;
            }
            else
            {
                log.Warn("无法获取通道控制器节点的name属性");
            }
            loc["LOCTypeName"] = typeName;

            // 获取通道控制器协议
            string protocol = null;
            // The interface attribute is stored under the key Protocol.
            XmlAttribute protocolXmlAttribute = param.Attributes["interface"];
            if (protocolXmlAttribute != null)
            {
                protocol = protocolXmlAttribute.Value;
            }
            else
            {
                log.Warn("无法获取通道控制器节点的interface属性");
            }
            loc["Protocol"] = protocol;

            // 通道控制器数字输出数量
            int doNumber = 0;
            // 获取通道控制器节点的数字输出属性
            XmlAttribute doAttribute = param.Attributes["DO"];
            // Example: DO="16" gives DOCount 16, and an empty or missing DO gives 0. Non-numeric
            // text makes int.Parse throw out of this method; DI, AO, AI and id below follow the
            // same rules.
            if (doAttribute != null)
            {
                string doString = doAttribute.Value;
                if (doString != null && doString.Length > 0)
                {
                    doNumber = int.Parse(doString);
                }
                else
                {
                    log.Warn("无法获取通道控制器节点的DO属性的值字符串");
                }
            }
            else
            {
                log.Warn("无法获取通道控制器节点的DO属性");
            }
            loc["DOCount"] = doNumber;

            // 通道控制器数字输入数量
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
                    log.Warn("无法获取通道控制器节点的DI属性的值字符串");
                }
            }
            else
            {
                log.Warn("无法获取通道控制器节点的DI属性");
            }
            loc["DICount"] = diNumber;

            // 通道控制器模拟输出数量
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
                    log.Warn("无法获取通道控制器节点的AO属性的值字符串");
                }
            }
            else
            {
                log.Warn("无法获取通道控制器节点的AO属性");
            }
            loc["AOCount"] = aoNumber;

            // 通道控制器模拟输入数量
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
                    log.Warn("无法获取通道控制器节点的AI属性的值字符串");
                }
            }
            else
            {
                log.Warn("无法获取通道控制器节点的AI属性");
            }
            loc["AICount"] = aiNumber;

            // 通道控制器序号
            int orderNumber = 0;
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
                    log.Warn("无法获取通道控制器节点的id属性的值字符串");
                }
            }
            else
            {
                log.Warn("无法获取通道控制器节点的id属性");
            }
            loc["OrderNumber"] = orderNumber;

            // 获取通道控制器的子节点列表
            XmlNodeList childNodes = param.SelectNodes("*[@id]");
            if (childNodes != null && childNodes.Count > 0)
            {
                // The module reader returns null when no module view was produced, and that null
                // is passed on to the adapter as is.
                JArray moduleList = ModuleReader.ToView(childNodes);
                // ModuleList comes from the adapter's result, not directly from the module views,
                // and is left out when that result is null or empty.
                JArray groupList = GroupAdapter.GetModuleList(moduleList);
                if (groupList != null && groupList.Count > 0)
                {
                    loc["ModuleList"] = groupList;
                }
            }
            else
            {
                // With no id-bearing children the controller view has no ModuleList key at all.
                log.Debug("未能获取到通道控制器节点的子节点列表");
            }
            log.Debug("转化完成");
            return loc;
        }
    }
}
