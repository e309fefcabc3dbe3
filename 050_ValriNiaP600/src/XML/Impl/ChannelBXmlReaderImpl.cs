/*
 * Splits the space-separated value of a channel attribute into a JSON array of channel views, one
 * per token. Each view holds the token as ChannelType and its zero-based position as OrderNumber.
 * A null attribute or an empty value yields null instead of an empty array.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using System.Xml;
using NLog;

namespace ValriNia.P600.XML.Impl
{
    [AppService(Name = "ChannelBXmlReader", Type = typeof(IChannelBXmlReader))]
    public class ChannelBXmlReaderImpl : IChannelBXmlReader
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        /**
         * 将通道属性转化为通道视图列表
         */
        public JArray ToView(XmlAttribute channelAttr)
        {
            log.Debug("将通道属性转化为通道视图列表...");
            JArray channelJArray = null;
            if (channelAttr != null)
            {
                string value = channelAttr.Value;
                if (!string.IsNullOrEmpty(value))
                {
                    // Splitting on single spaces keeps empty tokens: "AI  DO" gives "AI", "",
                    // "DO", so an empty ChannelType appears at index 1 and DO gets OrderNumber 2.
                    string[] channelTypeArray = value.Split(new char[]{ ' ' });
                    if (channelTypeArray != null)
                    {
                        if(channelTypeArray.Length >= 1)
                        {
                            channelJArray = new JArray();
                            JToken channelJToken;
                            int number = channelTypeArray.Length;
                            string channelType;
                            for (int i = 0; i < number; i++)
                            {
                                channelType = channelTypeArray[i];
                                // OrderNumber is the token position, so "AI DO" gives AI at 0 and
                                // DO at 1; ChannelBXmlWriterImpl rebuilds the string in array
                                // order, which keeps these positions.
                                channelJToken = new JObject();
                                //ChannelType
                                channelJToken["ChannelType"] = channelType;
                                //OrderNumber
                                channelJToken["OrderNumber"] = i;

                                channelJArray.Add(channelJToken);
                            }
                        }
                    }
                }
            }
            log.Debug("转化完成");
            if (channelJArray != null && channelJArray.Count > 0)
            {
                return channelJArray;
            }
            else
            {
                return null;
            }
        }
    }
}
