/*
 * Writes a detached Interface element. Its pn_id, pn_name, name and description attributes are
 * copied from the PNId, PNName, Name and Description keys of the JSON view.
 * ProfiNetSlaveInterfaceAXmlReaderImpl reads back these same four attribute names. The attributes
 * are appended in that fixed order, and no child elements are created.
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
    [AppService(Name = "ProfiNetSlaveInterfaceAXmlWriter", Type = typeof(PelmeDor.Common.XML.IProfiNetSlaveInterfaceAXmlWriter))]
    public class ProfiNetSlaveInterfaceAXmlWriterImpl : PelmeDor.Common.XML.IProfiNetSlaveInterfaceAXmlWriter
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
            // Value<String> turns a non-string JSON value into text, so a numeric PNId of 5 is
            // written as "5".
            XmlAttribute pnIdAttr = doc.CreateAttribute("pn_id");
            pnIdAttr.Value = pnIdStr;
            devNode.Attributes.Append(pnIdAttr);

            //PROFINET从站接口名称
            String pnNameStr = interfaceJToken.Value<String>("PNName");
            XmlAttribute pnNameAttr = doc.CreateAttribute("pn_name");
            pnNameAttr.Value = pnNameStr;
            devNode.Attributes.Append(pnNameAttr);

            //PROFINET从站接口名称
            String nameStr = interfaceJToken.Value<String>("Name");
            // PNName and Name are separate keys written to separate attributes (pn_name and name),
            // and the reader keeps them apart in the same way.
            XmlAttribute nameAttr = doc.CreateAttribute("name");
            nameAttr.Value = nameStr;
            devNode.Attributes.Append(nameAttr);

            //PROFINET从站接口描述
            String descStr = interfaceJToken.Value<String>("Description");
            // Description is the one field the reader treats as optional; it adds the Description
            // key only when this attribute is present on the node.
            XmlAttribute descAttr = doc.CreateAttribute("description");
            descAttr.Value = descStr;
            devNode.Attributes.Append(descAttr);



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
