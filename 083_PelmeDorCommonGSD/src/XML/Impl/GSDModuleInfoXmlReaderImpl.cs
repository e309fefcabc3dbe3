/*
 * Converts one GSD ModuleInfo element into a flat JSON object of strings. Two values come from
 * attributes of the element itself. The rest come from attributes of direct gsd child elements:
 * TextId of Name and InfoText, MainFamily and ProductFamily of Family, and Value of VendorName,
 * OrderNumber, HardwareRelease and SoftwareRelease. Every key is written on each call, with a null
 * value for any missing element or attribute, so consumers can rely on a fixed set of keys.
 */
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Xml;

namespace PelmeDor.Common.GSD.XML.Impl {
    /// <summary>
    /// GSD模块信息XML文件读取器实现
    /// </summary>
    [AppService(Name = "GSDModuleInfoXmlReader", Type = typeof(IGSDModuleInfoXmlReader))]
    public class GSDModuleInfoXmlReaderImpl : IGSDModuleInfoXmlReader {
        /// <summary>
        /// 日志对象
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 将模块信息节点转化为模块信息视图
        /// </summary>
        /// <param name="infoNode">模块信息节点</param>
        /// <param name="namespaceManager">命名空间管理器</param>
        /// <returns>模块信息视图</returns>
        public JToken ToView(XmlNode infoNode, XmlNamespaceManager namespaceManager) {
            log.Debug("将模块信息节点转化为模块信息视图...");
            JToken infoView = new JObject();
            //类目引用属性
            string categoryRef = null;
            // The XML attributes CategoryRef and SubCategory1Ref are stored under the longer keys
            // CategoryReference and SubCategory1Reference; consumers must read those names.
            XmlAttribute categoryRefAttr = infoNode.Attributes["CategoryRef"];
            if (categoryRefAttr != null) {
                categoryRef = categoryRefAttr.Value;
            }
            infoView["CategoryReference"] = categoryRef;
            //子类目1引用属性
            string subCategory1Ref = null;
            XmlAttribute subCategory1RefAttr = infoNode.Attributes["SubCategory1Ref"];
            if (subCategory1RefAttr != null) {
                subCategory1Ref = subCategory1RefAttr.Value;
            }
            infoView["SubCategory1Reference"] = subCategory1Ref;
            //名称节点文本编号标识文本属性
            string nameTextId = null;
            // Every child lookup here needs the gsd prefix registered in namespaceManager; an
            // unregistered prefix makes SelectSingleNode throw an XPathException.
            XmlNode nameNode = infoNode.SelectSingleNode("gsd:Name", namespaceManager);
            if (nameNode != null) {
                XmlAttribute textIdAttr = nameNode.Attributes["TextId"];
                if (textIdAttr != null) {
                    nameTextId = textIdAttr.Value;
                }
            }
            infoView["NameTextId"] = nameTextId;
            //信息文本节点文本编号标识文本属性
            string infoTextId = null;
            // InfoText is stored as InfoTextId, in the same way that Name becomes NameTextId.
            XmlNode infoTextNode = infoNode.SelectSingleNode("gsd:InfoText", namespaceManager);
            if (infoTextNode != null) {
                XmlAttribute textIdAttr = infoTextNode.Attributes["TextId"];
                if (textIdAttr != null) {
                    infoTextId = textIdAttr.Value;
                }
            }
            infoView["InfoTextId"] = infoTextId;
            //系列节点主系列属性
            string mainFamily = null;
            //系列节点产品系列属性
            string productFamily = null;
            // Both family values come from one gsd:Family element; each attribute is checked on
            // its own, so a Family with only MainFamily gives ProductFamily null.
            XmlNode familyNode = infoNode.SelectSingleNode("gsd:Family", namespaceManager);
            if (familyNode != null) {
                XmlAttribute mainFamilayAttr = familyNode.Attributes["MainFamily"];
                if(mainFamilayAttr != null) {
                    mainFamily = mainFamilayAttr.Value;
                }
                XmlAttribute productFamilyAttr = familyNode.Attributes["ProductFamily"];
                if (productFamilyAttr != null) {
                    productFamily = productFamilyAttr.Value;
                }
            }
            // Written after the lookup, so both keys exist even when gsd:Family is absent.
            infoView["MainFamily"] = mainFamily;
            infoView["ProductFamily"] = productFamily;
            //制造商名称节点值属性
            string vendorName = null;
            XmlNode vendorNameNode = infoNode.SelectSingleNode("gsd:VendorName", namespaceManager);
            if(vendorNameNode != null) {
                // VendorName, OrderNumber and the two release elements carry their text in a Value
                // attribute, not in element content, so any inner text is ignored.
                XmlAttribute valueAttr = vendorNameNode.Attributes["Value"];
                if (valueAttr != null) {
                    vendorName = valueAttr.Value;
                }
            }
            infoView["VendorName"] = vendorName;
            //订货号节点值属性
            string orderNumber = null;
            XmlNode orderNumberNode = infoNode.SelectSingleNode("gsd:OrderNumber", namespaceManager);
            if (orderNumberNode != null) {
                XmlAttribute valueAttr = orderNumberNode.Attributes["Value"];
                if (valueAttr != null) {
                    orderNumber = valueAttr.Value;
                }
            }
            infoView["OrderNumber"] = orderNumber;
            //硬件版本节点值属性
            string hardwareRelease = null;
            // Release strings are copied as they appear; no version parsing or comparison happens
            // here.
            XmlNode hardwareReleaseNode = infoNode.SelectSingleNode("gsd:HardwareRelease", namespaceManager);
            if(hardwareReleaseNode != null) {
                XmlAttribute valueAttr = hardwareReleaseNode.Attributes["Value"];
                if (valueAttr != null) {
                    hardwareRelease = valueAttr.Value;
                }
            }
            infoView["HardwareRelease"] = hardwareRelease;
            //软件版本节点值属性
            string softwareRelease = null;
            XmlNode softwareReleaseNode = infoNode.SelectSingleNode("gsd:SoftwareRelease", namespaceManager);
            if(softwareReleaseNode != null) {
                XmlAttribute valueAttr = softwareReleaseNode.Attributes["Value"];
                if(valueAttr != null) {
                    softwareRelease = valueAttr.Value;
                }
            }
            // An info element with no attributes and no children still yields all ten keys, each
            // null.
            infoView["SoftwareRelease"] = softwareRelease;
            log.Debug("转化完成");
            return infoView;
        }
    }
}
