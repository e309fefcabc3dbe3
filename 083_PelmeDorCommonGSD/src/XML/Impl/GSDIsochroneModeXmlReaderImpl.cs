/*
 * Maps a single GSD isochrone mode XML element onto a flat JSON object. The six timing attributes
 * are copied as written, as strings, with the underscores removed from their key names.
 * IsochroneModeRequired is reduced to a boolean. A missing attribute gives a null string or false,
 * so the returned object always holds all seven keys.
 */
using System;

using Mimevan.Tools.Bus.Local;

using Newtonsoft.Json.Linq;

using NLog;

using System.Xml;

namespace PelmeDor.Common.GSD.XML.Impl
{
    #region GSD 等时线模式节点转视图接口实现类

    /// <summary>
    /// GSD 等时线模式节点转视图接口实现类
    /// </summary>
    [AppService(Name="GSDIsochroneModeXmlReader",Type=typeof(IGSDIsochroneModeXmlReader))]
    public class GSDIsochroneModeXmlReaderImpl : IGSDIsochroneModeXmlReader
    {
        /// <summary>
        /// 日志记录器
        /// </summary>
        static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 将 GSD 等时线模式节点转化为 GSD 等时线模式视图
        /// </summary>
        /// <param name="modeNode">GSD 等时线模式节点</param>
        /// <param name="namespaceManager">命名空间管理器</param>
        /// <returns>转换结果</returns>
        public JToken ToView(XmlNode modeNode, XmlNamespaceManager namespaceManager)
        {
            log.Debug("将等时线模式节点转化为等时线模式视图...");

            // modeNode must be an element node, since its Attributes collection is indexed without
            // a null check.
            JToken isochroneModeView = new JObject();

            string tDCBase = null;
            XmlAttribute baseAttribute = modeNode.Attributes["T_DC_Base"];
            if (baseAttribute != null)
                tDCBase = baseAttribute.Value;
            // The attribute T_DC_Base becomes the key TDCBase. The value is not parsed, so
            // non-numeric text passes through unchanged, and the other five timing attributes
            // follow the same pattern.
            isochroneModeView["TDCBase"] = tDCBase;

            string tDCMin = null;
            XmlAttribute minAttribute = modeNode.Attributes["T_DC_Min"];
            if (minAttribute != null)
                tDCMin = minAttribute.Value;
            isochroneModeView["TDCMin"] = tDCMin;

            string tDCMax = null;
            XmlAttribute maxAttribute = modeNode.Attributes["T_DC_Max"];
            if (maxAttribute != null)
                tDCMax = maxAttribute.Value;
            isochroneModeView["TDCMax"] = tDCMax;

            string tIOBase = null;
            XmlAttribute ioBaseAttribute = modeNode.Attributes["T_IO_Base"];
            if (ioBaseAttribute != null)
                tIOBase = ioBaseAttribute.Value;
            isochroneModeView["TIOBase"] = tIOBase;

            string tIOInputMin = null;
            XmlAttribute inputMinAttribute = modeNode.Attributes["T_IO_InputMin"];
            if (inputMinAttribute != null)
                tIOInputMin = inputMinAttribute.Value;
            isochroneModeView["TIOInputMin"] = tIOInputMin;

            string tIOOutputMin = null;
            XmlAttribute outputMinAttribute = modeNode.Attributes["T_IO_OutputMin"];
            if (outputMinAttribute != null)
                tIOOutputMin = outputMinAttribute.Value;
            isochroneModeView["TIOOutputMin"] = tIOOutputMin;

            // The flag is true only for the exact, case-sensitive text "true". "True", "1" or a
            // missing attribute all give false.
            bool isochroneModeRequired = false;
            XmlAttribute requiredAttribute = modeNode.Attributes["IsochroneModeRequired"];
            if (requiredAttribute != null)
            {
                string requiredStr = requiredAttribute.Value;
                isochroneModeRequired = (requiredStr == "true");
            }
            isochroneModeView["IsochroneModeRequired"] = isochroneModeRequired;

            log.Debug("转化完成");

            // The method never returns null, because a fresh object is built on every call.
            return isochroneModeView;
        }
    }

    #endregion
}
