/*
 * Joins the ChannelType of each channel view into one space-separated string and returns it as a
 * new channel attribute created on doc. The attribute is not attached to any element, so the
 * caller must append it. Array order becomes token order, which mirrors the split done by
 * ChannelBXmlReaderImpl.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using System.Xml;
using System.Text;
using NLog;

namespace ValriNia.P600.XML.Impl
{
    [AppService(Name = "ChannelBXmlWriter", Type = typeof(IChannelBXmlWriter))]
    public class ChannelBXmlWriterImpl : IChannelBXmlWriter
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        /**
         * 将通道视图列表转化为通道属性
         */
        public XmlAttribute ToNode(XmlDocument doc, XmlNode parentNode, JArray channelJArray)
        {
            log.Debug("将通道视图列表转化为通道属性...");
            XmlAttribute attr = null;
            if (channelJArray != null)
            {
                if(channelJArray.Count >= 1)
                {
                    StringBuilder builder = new StringBuilder();
                    string channelType;
                    bool first = true;
                    foreach (JToken channelJToken in channelJArray)
                    {
                        // A view with a missing or null ChannelType contributes an empty token, so
                        // the separators still hold the positions of later channels: AI, missing,
                        // DO gives "AI  DO".
                        channelType = channelJToken.Value<string>("ChannelType");
                        if (channelType == null)
                        {
                            channelType = "";
                        }
                        // The first flag puts a space only between tokens, never before the first
                        // token.
                        if (!first)
                        {
                            builder.Append(' ');
                        }
                        first = false;
                        builder.Append(channelType);
                    }

                    string value = builder.ToString();
                    // If every type is empty the joined string holds only separators and no
                    // attribute is created; null is returned.
                    if (!string.IsNullOrWhiteSpace(value))
                    {
                        // The attribute belongs to doc but is left detached;
                        // ChannelGroupBXmlWriterImpl appends it to the io element.
                        attr = doc.CreateAttribute("channel");
                        attr.Value = value;
                    }
                }
            }
            log.Debug("转化完成");
            return attr;
        }
    }
}
