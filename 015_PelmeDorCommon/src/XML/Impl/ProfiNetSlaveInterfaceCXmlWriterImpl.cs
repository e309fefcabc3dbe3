/*
 * Writes a minimal detached Interface element with two attributes: InterfaceID from the view's
 * PNId and InterfaceName from its PNName. The Name and Description keys used by the A and B
 * interface writers are not read, and no child nodes are added.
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
    [AppService(Name = "ProfiNetSlaveInterfaceCXmlWriter", Type = typeof(PelmeDor.Common.XML.IProfiNetSlaveInterfaceCXmlWriter))]
    public class ProfiNetSlaveInterfaceCXmlWriterImpl : PelmeDor.Common.XML.IProfiNetSlaveInterfaceCXmlWriter
    {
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
            XmlNode devNode = doc.CreateElement("Interface");

            //PROFINET从站接口标识
            String pnIdStr = interfaceJToken.Value<String>("PNId");
            // The element name Interface is the same one the A writer uses, but the attribute
            // names differ. ProfiNetSlaveInterfaceAXmlReaderImpl, which looks for pn_id and
            // pn_name, would find neither on this element and would store nulls.
            XmlAttribute pnIdAttr = doc.CreateAttribute("InterfaceID");
            pnIdAttr.Value = pnIdStr;
            devNode.Attributes.Append(pnIdAttr);

            //PROFINET从站接口名称
            String pnNameStr = interfaceJToken.Value<String>("PNName");
            XmlAttribute pnNameAttr = doc.CreateAttribute("InterfaceName");
            pnNameAttr.Value = pnNameStr;
            devNode.Attributes.Append(pnNameAttr);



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
