/*
 * Builds a DecentralDeviceInterface element from a JSON interface view. The interface id becomes
 * an InterfaceRefID attribute, and Name and Description go on a General child. If present, the ETH
 * sub-view goes to the injected port writer and the SystemSubModuleHub sub-view to the injected
 * hub writer, and each result is appended in that order. devNode is passed as the parent to both
 * writers, but the returned nodes are attached here, not by the writers.
 */
using System;
using System.Linq;
using System.Xml;

using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using NLog;

namespace PelmeDor.Common.XML.Impl
{
    /// <summary>
	/// PROFINET从站接口XML写入器实现
	/// </summary>
    [AppService(Name = "ProfiNetSlaveInterfaceBXmlWriter", Type = typeof(PelmeDor.Common.XML.IProfiNetSlaveInterfaceBXmlWriter))]
    public class ProfiNetSlaveInterfaceBXmlWriterImpl : PelmeDor.Common.XML.IProfiNetSlaveInterfaceBXmlWriter
    {
        /// <summary>
		/// PROFINET从站网络端口XML写入器
		/// </summary>
        [AppResource("ProfiNetSlaveETHPortBXmlWriter")]
        public PelmeDor.Common.XML.IProfiNetSlaveETHPortBXmlWriter ETHPortXMlWriter;

        /// <summary>
		/// PROFINET系统子模块集线器XML写入器
		/// </summary>
        [AppResource("ProfiNetSystemSubModuleHubBXmlWriter")]
        public IProfiNetSystemSubModuleHubBXmlWriter SystemSubModuleHubXmlWriter;

        /// <summary>
		/// 将PROFINET从站接口视图转化为PROFINET从站接口节点
		/// </summary>
		/// <param name="doc">XML文档</param>
		/// <param name="parentNode">父节点</param>
		/// <param name="interfaceJToken">PROFINET从站接口视图</param>
		/// <returns>PROFINET从站接口节点</returns>
        public XmlNode ToNode(XmlDocument doc, XmlNode parentNode, Newtonsoft.Json.Linq.JToken interfaceJToken)
        {
            
            //日志
            log.Debug("将PROFINET从站接口视图转化为PROFINET从站接口节点...");



            //PROFINET从站接口节点
            XmlNode devNode = doc.CreateElement("DecentralDeviceInterface");

            //PROFINET从站接口标识
            String pnIdStr = interfaceJToken.Value<String>("PNId");
            // PNId maps to InterfaceRefID here. The A interface writer uses pn_id and the C writer
            // uses InterfaceID for the same key.
            XmlAttribute pnIdAttr = doc.CreateAttribute("InterfaceRefID");
            pnIdAttr.Value = pnIdStr;
            devNode.Attributes.Append(pnIdAttr);



            //General节点
            XmlNode genNode = doc.CreateElement("General");

            //PROFINET从站接口名称
            String nameStr = interfaceJToken.Value<String>("Name");
            XmlAttribute nameAttr = doc.CreateAttribute("Name");
            nameAttr.Value = nameStr;
            genNode.Attributes.Append(nameAttr);

            //PROFINET从站接口描述
            String descStr = interfaceJToken.Value<String>("Description");
            XmlAttribute descAttr = doc.CreateAttribute("Comment");
            descAttr.Value = descStr;
            genNode.Attributes.Append(descAttr);

            //将General节点增加到PROFINET从站接口节点内
            devNode.AppendChild(genNode);



            //PROFINET从站网络端口节点
            JToken ethObj = interfaceJToken["ETH"];
            // The JSON indexer returns null only when the ETH key is absent. A key present with a
            // JSON null value is still a token and is passed on to the port writer.
            if (ethObj != null)
            {
                XmlNode ethNode = this.ETHPortXMlWriter.ToNode(doc, devNode, ethObj);
                if (ethNode != null)
                {
                    // General was appended first, so the port element follows it. Sibling order is
                    // fixed by the order of these appends.
                    devNode.AppendChild(ethNode);
                }
            }



            //系统子模块集线器节点
            JToken systemSubModuleHubObj = interfaceJToken["SystemSubModuleHub"];
            // The same presence rule as ETH applies. With both present, the children are General,
            // then EthernetAddresses from the port writer, then the hub writer's element.
            if (systemSubModuleHubObj != null)
            {
                XmlNode systemSubModuleHubNode = SystemSubModuleHubXmlWriter.ToNode(doc, devNode, systemSubModuleHubObj); 
                if (systemSubModuleHubNode != null)
                {
                    // A null result from the hub writer adds nothing to the output.
                    devNode.AppendChild(systemSubModuleHubNode);
                }
            }



            //日志
            log.Debug("转化完成");
            
            return devNode;
        }

        /// <summary>
        /// 日志
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();

    }
}
