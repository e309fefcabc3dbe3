/*
 * Reads an interface XML node into a new JSON object. The pn_id, pn_name, name and description
 * attributes become PNId, PNName, Name and Description. A missing attribute never makes the read
 * fail: the first three keys are always created and hold JSON null when their attribute is absent,
 * while Description is added only if its attribute exists. The attribute names match the ones
 * ProfiNetSlaveInterfaceAXmlWriterImpl writes.
 */
using System;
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
	/// PROFINET从站接口XML读取器实现
	/// </summary>
    [AppService(Name = "ProfiNetSlaveInterfaceAXmlReader", Type = typeof(PelmeDor.Common.XML.IProfiNetSlaveInterfaceAXmlReader))]
    public class ProfiNetSlaveInterfaceAXmlReaderImpl : PelmeDor.Common.XML.IProfiNetSlaveInterfaceAXmlReader
    {
        /// <summary>
		/// 将PROFINET从站接口节点转化为PROFINET从站接口视图
		/// </summary>
		/// <param name="interfaceNode">PROFINET从站接口节点</param>
		/// <returns>PROFINET从站接口视图</returns>
        public Newtonsoft.Json.Linq.JToken ToView(XmlNode interfaceNode)
        {
            //日志
            log.Debug("将PROFINET从站接口节点转化为PROFINET从站接口视图...");



            //PROFINET从站接口对象
            JToken interfaceObj = new JObject();



            //读取PROFINET从站接口标识该属性,值可能为null
            string pnIdStr = null;
            // The attribute indexer returns null for an absent name. The check below turns that
            // into a JSON null stored under PNId, not a missing key.
            XmlAttribute pnIdAttr = interfaceNode.Attributes["pn_id"];
            if (pnIdAttr != null)
            {
                pnIdStr = pnIdAttr.Value;
            }
            interfaceObj["PNId"] = pnIdStr;



            //读取PROFINET从站接口名称该属性,值可能为null
            string pnNameStr = null;
            XmlAttribute pnNameAttr = interfaceNode.Attributes["pn_name"];
            if (pnNameAttr != null)
            {
                pnNameStr = pnNameAttr.Value;
            }
            interfaceObj["PNName"] = pnNameStr;



            //读取PROFINET从站接口名称该属性,值可能为null
            string devNameStr = null;
            XmlAttribute devNameAttr = interfaceNode.Attributes["name"];
            if (devNameAttr != null)
            {
                devNameStr = devNameAttr.Value;
            }
            interfaceObj["Name"] = devNameStr;



            //读取PROFINET从站接口描述该属性,存在时才写入
            XmlAttribute descAttr = interfaceNode.Attributes["description"];
            // Unlike the three keys above, Description is left out entirely when its attribute is
            // absent, so consumers must handle a missing key.
            if (descAttr != null)
            {
                interfaceObj["Description"] = descAttr.Value;
            }



            //日志
            log.Debug("转化完成");



            //返回PROFINET从站接口对象
            return interfaceObj;
        }

        /// <summary>
        /// 日志
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();
    }
}
