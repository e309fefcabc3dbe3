/*
 * Builds the JSON view of a single F parameter record data item. It copies five attributes of the
 * item element, then passes each of twelve known gsd child elements to its own injected reader and
 * stores each returned object under a matching key. The record data list reader calls it only when
 * a list contains gsd:F_ParameterRecordDataItem. Attribute keys are always written, while a child
 * key appears only when that child exists and its reader returns a value.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Xml;
using PelmeDor.Common.GSD.XML;

namespace PelmeDor.Common.GSD.XML.Impl
{
    [AppService(Name = "GSDFParameterRecordDataItemXmlReader", Type = typeof(IGSDFParameterRecordDataItemXmlReader))]
    public class GSDFParameterRecordDataItemXmlReaderImpl : IGSDFParameterRecordDataItemXmlReader
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// The framework fills each public field from the service registered under the quoted name;
        /// for example GSDFSILXmlReader is the name the SIL reader class declares. A field left
        /// unset throws NullReferenceException only when its child element is actually present.
        /// </summary>
        [AppResource("GSDFCheckiParXmlReader")]
        public IGSDFCheckiParXmlReader CheckiParXmlReader;

        [AppResource("GSDFSILXmlReader")]
        public IGSDFSILXmlReader SILXmlReader;

        [AppResource("GSDFCRCLengthXmlReader")]
        public IGSDFCRCLengthXmlReader CRCLengthXmlReader;

        [AppResource("GSDFCRCSeedXmlReader")]
        public IGSDFCRCSeedXmlReader CRCSeedXmlReader;

        [AppResource("GSDFPassivationXmlReader")]
        public IGSDFPassivationXmlReader PassivationXmlReader;

        [AppResource("GSDFBlockIDXmlReader")]
        public IGSDFBlockIDXmlReader BlockIDXmlReader;

        [AppResource("GSDFParVersionXmlReader")]
        public IGSDFParVersionXmlReader ParVersionXmlReader;

        [AppResource("GSDFSourceAddXmlReader")]
        public IGSDFSourceAddXmlReader SourceAddXmlReader;

        [AppResource("GSDFDestAddXmlReader")]
        public IGSDFDestAddXmlReader DestAddXmlReader;

        [AppResource("GSDFWDTimeXmlReader")]
        public IGSDFWDTimeXmlReader WDTimeXmlReader;

        [AppResource("GSDFParCRCXmlReader")]
        public IGSDFParCRCXmlReader ParCRCXmlReader;

        [AppResource("GSDFiParCRCXmlReader")]
        public IGSDFiParCRCXmlReader iParCRCXmlReader;

        /// <summary>
        /// The namespace manager must map the gsd prefix, because every child lookup below uses it;
        /// XPath evaluation throws for an undefined prefix.
        /// </summary>
        public JToken ToView(XmlNode itemNode, XmlNamespaceManager namespaceManager)
        {
            log.Debug("将参数记录数据项2节点转化为参数记录数据项2视图...");
            JToken item = new JObject();

            // An absent attribute is stored as a JSON null rather than being left out, so
            // FParamDescCRC and FSupportedParameters keys are always present.
            String fParamDescCRC = null;
            XmlAttribute gsdfParamDescCRCAtt = itemNode.Attributes["F_ParamDescCRC"];
            if (gsdfParamDescCRCAtt != null)
            {
                fParamDescCRC = gsdfParamDescCRCAtt.Value;
            }
            item["FParamDescCRC"] = fParamDescCRC;

            String fSupportedParameters = null;
            XmlAttribute gsdfSupportedParamAtt = itemNode.Attributes["F_SupportedParameters"];
            if (gsdfSupportedParamAtt != null)
            {
                fSupportedParameters = gsdfSupportedParamAtt.Value;
            }
            item["FSupportedParameters"] = fSupportedParameters;

            // A missing or empty Index skips parsing and stays 0. Text that Int32.Parse rejects,
            // such as x1 or the overflowing 4294967296, is logged and also leaves 0. A stored 0
            // therefore cannot be told apart from a real index of 0.
            int gsdIndex = 0;
            XmlAttribute gsdIndexAtt = itemNode.Attributes["Index"];
            if (gsdIndexAtt != null)
            {
                String strIndex = gsdIndexAtt.Value;
                if (!String.IsNullOrEmpty(strIndex))
                {
                    try
                    {
                        gsdIndex = Int32.Parse(strIndex);
                    }
                    catch (System.Exception e)
                    {
                        log.Error(e, "无法将字符串转化为数字");
                    }
                }
            }
            item["GSDIndex"] = gsdIndex;

            // Parsed by the same rules as Index: missing, empty, malformed or out-of-range text
            // all yield 0, and only the last two are logged.
            int transferSequence = 0;
            XmlAttribute transferSequenceAtt = itemNode.Attributes["TransferSequence"];
            if (transferSequenceAtt != null)
            {
                String strTransferSequence = transferSequenceAtt.Value;
                if (!String.IsNullOrEmpty(strTransferSequence))
                {
                    try
                    {
                        transferSequence = Int32.Parse(strTransferSequence);
                    }
                    catch (System.Exception e)
                    {
                        log.Error(e, "无法将字符串转化为数字");
                    }
                }
            }
            item["TransferSequence"] = transferSequence;

            // Only exact lowercase true sets this flag; any other text, including True, keeps it
            // false.
            bool changeableWithBump = false;
            XmlAttribute changeableWithBumpAtt = itemNode.Attributes["ChangeableWithBump"];
            if (changeableWithBumpAtt != null)
            {
                String strChangeableWithBump = changeableWithBumpAtt.Value;
                if (strChangeableWithBump == "true")
                {
                    changeableWithBump = true;
                }
            }
            item["ChangeableWithBump"] = changeableWithBump;

            
            // Each lookup takes only the first matching child. When the child is absent or its
            // reader returns null, the key is omitted entirely, unlike the attribute keys above.
            XmlNode fCheckiParNode = itemNode.SelectSingleNode("gsd:F_Check_iPar", namespaceManager);
            if (fCheckiParNode != null)
            {
                JToken fCheckiPar = CheckiParXmlReader.ToView(fCheckiParNode, namespaceManager);
                if (fCheckiPar != null)
                {
                    item["FCheckiPar"] = fCheckiPar;
                }
            }

            XmlNode fSILNode = itemNode.SelectSingleNode("gsd:F_SIL", namespaceManager);
            if (fSILNode != null)
            {
                JToken fSIL = SILXmlReader.ToView(fSILNode, namespaceManager);
                if (fSIL != null)
                {
                    item["FSIL"] = fSIL;
                }
            }

            XmlNode fCRCLengthNode = itemNode.SelectSingleNode("gsd:F_CRC_Length", namespaceManager);
            if (fCRCLengthNode != null)
            {
                JToken fCRCLength = CRCLengthXmlReader.ToView(fCRCLengthNode, namespaceManager);
                if (fCRCLength != null)
                {
                    item["FCRCLength"] = fCRCLength;
                }
            }

            XmlNode fCRCSeedNode = itemNode.SelectSingleNode("gsd:F_CRC_Seed", namespaceManager);
            if (fCRCSeedNode != null)
            {
                JToken fCRCSeed = CRCSeedXmlReader.ToView(fCRCSeedNode, namespaceManager);
                if (fCRCSeed != null)
                {
                    item["FCRCSeed"] = fCRCSeed;
                }
            }

            XmlNode fPassivationNode = itemNode.SelectSingleNode("gsd:F_Passivation", namespaceManager);
            if (fPassivationNode != null)
            {
                JToken fPassivation = PassivationXmlReader.ToView(fPassivationNode, namespaceManager);
                if (fPassivation != null)
                {
                    item["FPassivation"] = fPassivation;
                }
            }

            XmlNode fBlockIDNode = itemNode.SelectSingleNode("gsd:F_Block_ID", namespaceManager);
            if (fBlockIDNode != null)
            {
                JToken fBlockID = BlockIDXmlReader.ToView(fBlockIDNode, namespaceManager);
                if (fBlockID != null)
                {
                    item["FBlockID"] = fBlockID;
                }
            }

            // The reader behind this field fills DefaultValue and AllowedValues with 1 when the
            // element omits them, so an empty F_ParVersion element still yields a complete object.
            XmlNode fParVersionNode = itemNode.SelectSingleNode("gsd:F_ParVersion", namespaceManager);
            if (fParVersionNode != null)
            {
                JToken fParVersion = ParVersionXmlReader.ToView(fParVersionNode, namespaceManager);
                if (fParVersion != null)
                {
                    item["FParVersion"] = fParVersion;
                }
            }

            XmlNode fSourceAddNode = itemNode.SelectSingleNode("gsd:F_Source_Add", namespaceManager);
            if (fSourceAddNode != null)
            {
                JToken fSourceAdd = SourceAddXmlReader.ToView(fSourceAddNode, namespaceManager);
                if (fSourceAdd != null)
                {
                    item["FSourceAdd"] = fSourceAdd;
                }
            }

            XmlNode fDestAddNode = itemNode.SelectSingleNode("gsd:F_Dest_Add", namespaceManager);
            if (fDestAddNode != null)
            {
                JToken fDestAdd = DestAddXmlReader.ToView(fDestAddNode, namespaceManager);
                if (fDestAdd != null)
                {
                    item["FDestAdd"] = fDestAdd;
                }
            }

            XmlNode fWDTimeNode = itemNode.SelectSingleNode("gsd:F_WD_Time", namespaceManager);
            if (fWDTimeNode != null)
            {
                JToken fWDTime = WDTimeXmlReader.ToView(fWDTimeNode, namespaceManager);
                if (fWDTime != null)
                {
                    item["FWDTime"] = fWDTime;
                }
            }

            XmlNode fParCRCNode = itemNode.SelectSingleNode("gsd:F_Par_CRC", namespaceManager);
            if (fParCRCNode != null)
            {
                // Delegates to the CRC reader, which substitutes its own defaults for any missing
                // attribute, so FParCRC always carries all four keys when the element exists.
                JToken fParCRC = ParCRCXmlReader.ToView(fParCRCNode, namespaceManager);
                if (fParCRC != null)
                {
                    item["FParCRC"] = fParCRC;
                }
            }

            XmlNode fiParCRCNode = itemNode.SelectSingleNode("gsd:F_iPar_CRC", namespaceManager);
            if (fiParCRCNode != null)
            {
                JToken fiParCRC = iParCRCXmlReader.ToView(fiParCRCNode, namespaceManager);
                if (fiParCRC != null)
                {
                    item["FiParCRC"] = fiParCRC;
                }
            }

            log.Debug("转化完成");
            // Never null: a node with no attributes and no known children still yields an object
            // with the five attribute keys.
            return item;
        }
    }
}
