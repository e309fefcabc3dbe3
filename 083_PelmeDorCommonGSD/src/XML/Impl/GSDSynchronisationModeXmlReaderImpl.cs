/*
 * Converts a synchronisation mode XML element into a JSON object of five string keys, one per
 * attribute. SupportedRole and T_PLL_MAX take fixed defaults when missing, while the others become
 * null. It always returns a new JObject and reads no child elements.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Xml;
using PelmeDor.Common.GSD;
using PelmeDor.Common.GSD.XML;

namespace PelmeDor.Common.GSD.XML.Impl
{
    /// <summary>
    /// Registered as GSDSynchronisationModeXmlReader, the name
    /// GSDInterfaceSubmoduleItemXmlReaderImpl asks for in its SynchronisationModeXmlReader field.
    /// </summary>
    [AppService(Name = "GSDSynchronisationModeXmlReader", Type = typeof(IGSDSynchronisationModeXmlReader))]
    public class GSDSynchronisationModeXmlReaderImpl : IGSDSynchronisationModeXmlReader
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// A non-element node throws NullReferenceException on the first attribute lookup, because
        /// its Attributes is null.
        /// </summary>
        public JToken ToView(XmlNode modeNode, XmlNamespaceManager namespaceManager)
        {
            log.Debug("将同步模式节点转化为同步模式视图...");

            JToken modeView = new JObject();

            // Only a missing attribute takes SyncSlave; an empty value is stored as an empty
            // string.
            string supportedRoleValue = "SyncSlave"; // 默认值
            XmlAttribute? supportedRoleAttribute = modeNode.Attributes["SupportedRole"];
            if (supportedRoleAttribute != null)
            {
                supportedRoleValue = supportedRoleAttribute.Value;
            }
            modeView["SupportedRole"] = supportedRoleValue;

            string? maxLocalJitterValue = null;
            XmlAttribute? maxLocalJitterAttribute = modeNode.Attributes["MaxLocalJitter"];
            if (maxLocalJitterAttribute != null)
            {
                maxLocalJitterValue = maxLocalJitterAttribute.Value;
            }
            modeView["MaxLocalJitter"] = maxLocalJitterValue;

            // Stored under TPLLMAX. Both the default "1000" and any read value stay strings, not
            // numbers.
            string tPLLMAXValue = "1000"; // 默认值
            XmlAttribute? tPLLMAXAttribute = modeNode.Attributes["T_PLL_MAX"];
            if (tPLLMAXAttribute != null)
            {
                tPLLMAXValue = tPLLMAXAttribute.Value;
            }
            modeView["TPLLMAX"] = tPLLMAXValue;

            string? peerToPeerJitterValue = null;
            XmlAttribute? peerToPeerJitterAttribute = modeNode.Attributes["PeerToPeerJitter"];
            if (peerToPeerJitterAttribute != null)
            {
                peerToPeerJitterValue = peerToPeerJitterAttribute.Value;
            }
            modeView["PeerToPeerJitter"] = peerToPeerJitterValue;

            // Copied as one raw string with no splitting or parsing.
            string? supportedSyncProtocolsValue = null;
            XmlAttribute? supportedSyncProtocolsAttribute = modeNode.Attributes["SupportedSyncProtocols"];
            if (supportedSyncProtocolsAttribute != null)
            {
                supportedSyncProtocolsValue = supportedSyncProtocolsAttribute.Value;
            }
            modeView["SupportedSyncProtocols"] = supportedSyncProtocolsValue;

            log.Debug("转化完成");

            return modeView;
        }
    }
}
