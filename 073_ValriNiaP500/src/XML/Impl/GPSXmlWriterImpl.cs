/*
 * Creates a GPS element from a GPS view by reading six keys as strings and writing each to its
 * attribute. This is the inverse of GPSXmlReaderImpl, so a view read from XML is written back
 * under the same attribute names. The element is built by doc but not attached; the caller appends
 * the returned node.
 */
using System.Xml;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using NLog;

namespace ValriNia.P500.XML.Impl
{
    [AppService(Name = "GPSXmlWriter", Type = typeof(IGPSXmlWriter))]
    public class GPSXmlWriterImpl : IGPSXmlWriter
    {
        // 日志记录对象
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 将GPS视图读入GPS节点
        /// </summary>
        /// <param name="doc">配置文件XML文档对象</param>
        /// <param name="parentNode">GPS节点的父节点</param>
        /// <param name="gpsJToken">GPS视图</param>
        /// <returns>GPS节点</returns>
        public XmlNode ToNode(XmlDocument doc, XmlNode parentNode, JToken gpsJToken)
        {
            // gpsJToken must be an object token. Value<string> returns null for any of the six
            // keys it lacks, and every attribute is still appended.
            log.Debug("将GPS视图转化为GPS节点...");
            // 1. 创建GPS节点对象
            XmlNode gpsNode = doc.CreateElement("GPS");

            // 2. 获取GPS视图的Status属性，并将其转化为GPS节点的state属性
            string state = gpsJToken.Value<string>("Status");
            // Attributes are appended in a fixed order, which becomes their order in the saved
            // element: state, longitude, latitude, satellite_num, accuracy, altitude.
            XmlAttribute stateAttri = doc.CreateAttribute("state");
            stateAttri.Value = state;
            gpsNode.Attributes.Append(stateAttri);

            // 3. 获取GPS视图的Longitude属性，并将其转化为GPS节点的longitude属性
            string longitude = gpsJToken.Value<string>("Longitude");
            XmlAttribute longAttri = doc.CreateAttribute("longitude");
            longAttri.Value = longitude;
            gpsNode.Attributes.Append(longAttri);

            // 4. 获取GPS视图的Latitude属性，并将其转化为GPS节点的latitude属性
            string latitude = gpsJToken.Value<string>("Latitude");
            XmlAttribute latitudeAttri = doc.CreateAttribute("latitude");
            latitudeAttri.Value = latitude;
            gpsNode.Attributes.Append(latitudeAttri);

            // 5. 获取GPS视图的SatelliteNumber属性，并将其转化为GPS节点的satellite_num属性
            string satelliteNumber = gpsJToken.Value<string>("SatelliteNumber");
            // SatelliteNumber goes back to satellite_num, matching the name the reader looks up.
            XmlAttribute satelliteNumberAttri = doc.CreateAttribute("satellite_num");
            satelliteNumberAttri.Value = satelliteNumber;
            gpsNode.Attributes.Append(satelliteNumberAttri);

            // 6. 获取GPS视图的Accuracy属性，并将其转化为GPS节点的accuracy属性
            string accuracy = gpsJToken.Value<string>("Accuracy");
            XmlAttribute accuracyAttri = doc.CreateAttribute("accuracy");
            accuracyAttri.Value = accuracy;
            gpsNode.Attributes.Append(accuracyAttri);

            // 7. 获取GPS视图的Altitude属性，并将其转化为GPS节点的altitude属性
            string altitude = gpsJToken.Value<string>("Altitude");
            XmlAttribute altitudeAttri = doc.CreateAttribute("altitude");
            altitudeAttri.Value = altitude;
            gpsNode.Attributes.Append(altitudeAttri);

            // Only attributes are set; the GPS element gets no child elements here.
            log.Debug("转化完成");
            // 8. 返回GPS节点
            return gpsNode;
        }
    }
}
