/*
 * Builds ETH XML elements from network-port JSON views. The list overload passes each entry to the
 * single-view overload and returns the nodes, or null when the array is null, empty or yields no
 * node. Each ETH element gets name, port, addr, enable and slot attributes from Name, Path,
 * IPAddress, Enable and OrderNumber. It has no child elements and is not attached to parentNode.
 */
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System.Collections.Generic;
using System.Xml;

namespace PelmeDor.P600.XML.Impl
{
    /// <summary>
    /// 通道控制器XML生成服务<br />
    /// 视图列表生成 网络端口节点
    /// </summary>
    [AppService(Name = "LOCETHProtocolXmlWriter", Type = typeof(ILOCETHProtocolXmlWriter))]
    public class LOCETHProtocolXmlWriterImpl : ILOCETHProtocolXmlWriter
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

		/// <summary>
		/// 将网络端口的JSON视图数组转化为网络端口节点列表
		/// </summary>
		/// <param name="doc"></param>
		/// <param name="parentNode"></param>
		/// <param name="ethJArray"></param>
		/// <returns></returns>
		public List<XmlNode> ToNode(XmlDocument doc, XmlNode parentNode, JArray ethJArray)
        {
            log.Debug("将通道控制的网络端口视图列表转化为网络端口节点列表...");
            // Stays null for a null or empty array, so callers receive null rather than an empty
            // list.
            List<XmlNode> ethNodeList = null;
            if (ethJArray != null && ethJArray.Count >= 1)
            {
                ethNodeList = new List<XmlNode>();
                foreach (JToken ethJToken in ethJArray)
                {
                    // The single-view overload always builds a new element, so each array entry
                    // adds one node unless it throws.
                    XmlNode ethNode = ToNode(doc, parentNode, ethJToken);
                    if (ethNode != null)
                    {
                        ethNodeList.Add(ethNode);
                    }
                }
            }
            log.Debug("转化完成");

            if (ethNodeList != null && ethNodeList.Count > 0)
            {
                return ethNodeList;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// 将网络端口的JSON视图转化为网络端口端节点
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="parentNode"></param>
        /// <param name="ethJToken"></param>
        /// <returns></returns>
        public XmlNode ToNode(XmlDocument doc, XmlNode parentNode, JToken ethJToken)
        {
            log.Debug("将通道控制器的网络端口视图转化为网络端口节点...");
            var ethElement = doc.CreateElement("ETH");

            string ethName = ethJToken.Value<string>("Name");
            XmlAttribute ethNameAttribute = doc.CreateAttribute("name");
            ethNameAttribute.Value = ethName;
            ethElement.Attributes.Append(ethNameAttribute);

            string ethPath = ethJToken.Value<string>("Path");
            // Path is written to the port attribute, as the COM writer does on its ARG element.
            XmlAttribute ethPathAttribute = doc.CreateAttribute("port");
            ethPathAttribute.Value = ethPath;
            ethElement.Attributes.Append(ethPathAttribute);

            string ethIP = ethJToken.Value<string>("IPAddress");
            XmlAttribute ethIPAttribute = doc.CreateAttribute("addr");
            // IPAddress is copied as text into addr; its format is not checked here.
            ethIPAttribute.Value = ethIP;
            ethElement.Attributes.Append(ethIPAttribute);

            bool enable = ethJToken.Value<bool>("Enable");
            XmlAttribute ethEnableAttribute = doc.CreateAttribute("enable");
            // Written as "1" or "0", the same encoding the COM writer uses for enable.
            ethEnableAttribute.Value = enable ? "1" : "0";
            ethElement.Attributes.Append(ethEnableAttribute);

            // OrderNumber is read as a string, so a numeric 2 becomes slot="2".
            string ethOrderNumber = ethJToken.Value<string>("OrderNumber");
            XmlAttribute ethOrderNumberAttribute = doc.CreateAttribute("slot");
            ethOrderNumberAttribute.Value = ethOrderNumber;
            ethElement.Attributes.Append(ethOrderNumberAttribute);

            log.Debug("转化完成");
            return ethElement;

        }


    }
}
