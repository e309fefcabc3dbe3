/*
 * Writes a SIM card view object back as one "SIM_CARD" element with signal, name, type, iccid and
 * imei attributes, the inverse of the SIM reader's mapping. Every attribute is appended even when
 * the view lacks its key. The element is created by doc but returned unattached.
 */
using System;
using System.Xml;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using NLog;

namespace ValriNia.P500.XML.Impl
{
    /// <summary>
    /// SIM卡XML写入器实现类
    /// </summary>
    [AppService(Name = "SIMXmlWriter", Type = typeof(ISIMXmlWriter))]
    public class SIMXmlWriterImpl : ISIMXmlWriter
    {
        private static Logger log = LogManager.GetCurrentClassLogger();
        
        #region Public Methods
        /// <summary>
        /// Unlike the port writers, this has no array overload, so each SIM card view is converted
        /// on its own.
        /// </summary>
        public XmlNode ToNode(XmlDocument doc, XmlNode parentNode, JToken simJToken)
        {
            log.Debug("将SIM卡视图转化为SIM卡节点...");

            // 创建SIM卡节点
            XmlNode simNode = doc.CreateElement("SIM_CARD");

            // 设置信号属性
            string signalVal = simJToken.Value<string>("Signal");
            // Value<string> gives null for a missing key or a JSON null, such as the one the
            // reader stores for a missing attribute.
            XmlAttribute signalAttr = doc.CreateAttribute("signal"); 
            signalAttr.Value = signalVal;
            simNode.Attributes.Append(signalAttr);

            // 设置名称属性
            string nameVal = simJToken.Value<string>("Name");
            XmlAttribute nameAttr = doc.CreateAttribute("name");
            nameAttr.Value = nameVal;
            simNode.Attributes.Append(nameAttr);

            // 设置类型属性
            string typeVal = simJToken.Value<string>("Type");
            XmlAttribute typeAttr = doc.CreateAttribute("type");
            typeAttr.Value = typeVal;
            simNode.Attributes.Append(typeAttr);

            // 设置手机卡号属性
            string iccidVal = simJToken.Value<string>("ICCId");
            XmlAttribute iccidAttr = doc.CreateAttribute("iccid");
            iccidAttr.Value = iccidVal;
            simNode.Attributes.Append(iccidAttr);

            // 设置IMEI属性
            string imeiVal = simJToken.Value<string>("IMEI");
            XmlAttribute imeiAttr = doc.CreateAttribute("imei");                
            imeiAttr.Value = imeiVal;
            simNode.Attributes.Append(imeiAttr);

            log.Debug("转化完成");
            return simNode;
        }
        #endregion
    }
}
