/*
 * Reads a GPS element into a new JSON object with six string properties. state is renamed to
 * Status and satellite_num to SatelliteNumber, while the other four keep their names in
 * capitalised form. Values are copied as text with no parsing, so coordinates, altitude and the
 * satellite count remain strings in the view. A missing attribute is logged as a warning and its
 * key is still added with a null value. GPSXmlWriterImpl maps the same six keys back to the same
 * attribute names.
 */
using System.Xml;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using NLog;

namespace ValriNia.P500.XML.Impl
{
    [AppService(Name = "GPSXmlReader", Type = typeof(IGPSXmlReader))]
    public class GPSXmlReaderImpl : IGPSXmlReader
    {
        // 日志记录对象
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 将GPS节点数据写入GPS视图
        /// </summary>
        /// <param name="param">GPS节点</param>
        /// <returns>GPS视图</returns>
        public JToken ToView(XmlNode param)
        {
            // param must be an element node; otherwise its Attributes collection is null and the
            // first lookup throws.
            log.Debug("将GPS节点转化为GPS视图...");
            // 1. 实例化GPS视图
            JToken gpsJToken = new JObject();

            // 2. 获取GPS节点的state属性，并将其转化为GPS视图的Status属性
            string state = null;
            XmlAttribute stateAttri = param.Attributes["state"];
            if (stateAttri != null)
            {
                state = stateAttri.Value;
            }
            else
            {
                log.Warn("无法获取GPS节点的state属性");
            }
            // Status is added even when state was absent, so the view always carries all six keys.
            gpsJToken["Status"] = state;

            // 3. 获取GPS节点的longitude属性，并将其转化为GPS视图的Longitude属性
            string longitude = null;
            XmlAttribute longAttri = param.Attributes["longitude"];
            if (longAttri != null)
            {
                longitude = longAttri.Value;
            }
            else
            {
                log.Warn("无法获取GPS节点的longitude属性");
            }
            gpsJToken["Longitude"] = longitude;

            // 4. 获取GPS节点的latitude属性，并将其转化为GPS视图的Latitude属性
            string latitude = null;
            XmlAttribute laAttri = param.Attributes["latitude"];
            if (laAttri != null)
            {
                latitude = laAttri.Value;
            }
            else
            {
                log.Warn("无法获取GPS节点的latitude属性");
            }
            gpsJToken["Latitude"] = latitude;

            // 5. 获取GPS节点的satellite_num属性，并将其转化为GPS视图的SatelliteNumber属性
            string satelliteNumber = null;
            // The XML name is satellite_num while the view key is SatelliteNumber; a change to
            // either side must be matched in GPSXmlWriterImpl.
            XmlAttribute satelliteNumberAttri = param.Attributes["satellite_num"];
            if (satelliteNumberAttri != null)
            {
                satelliteNumber = satelliteNumberAttri.Value;
            }
            else
            {
                log.Warn("无法获取GPS节点的satelliteNumber属性");
            }
            gpsJToken["SatelliteNumber"] = satelliteNumber;

            // 6. 获取GPS节点的accuracy属性，并将其转化为GPS视图的Accuracy属性
            string accuracy = null;
            XmlAttribute accuracyAttri = param.Attributes["accuracy"];
            if (accuracyAttri != null)
            {
                accuracy = accuracyAttri.Value;
            }
            else
            {
                log.Warn("无法获取GPS节点的accuracy属性");
            }
            gpsJToken["Accuracy"] = accuracy;

            // 7. 获取GPS节点的altitude属性，并将其转化为GPS视图的Altitude属性
            string altitude = null;
            XmlAttribute altitudeAttri = param.Attributes["altitude"];
            if (altitudeAttri != null)
            {
                altitude = altitudeAttri.Value;
            }
            else
            {
                log.Warn("无法获取GPS节点的altitude属性");
            }
            gpsJToken["Altitude"] = altitude;
            log.Debug("转化完成");
            // 输出GPS视图
            return gpsJToken;
        }
    }
}
