/*
 * Converts a device access point list element into a JSON object whose single key holds the
 * converted items. It selects the direct DeviceAccessPointItem children and hands them to the
 * injected item reader's list overload, which uses the same namespace manager. The class is marked
 * Obsolete.
 */
using System;
using Mimevan.Tools.Bus.Local;
using NLog;
using System.Xml;
using Newtonsoft.Json.Linq;
using Mimevan.Tools.App.Local;

namespace PelmeDor.Common.GSD.XML.Impl
{
    /// <summary>
    /// GSD设备接入点列表XML读取器实现类。
    /// </summary>
    /// <version>2014-10-21</version>
    [Obsolete]
    [AppService(Name = "GSDDeviceAccessPointListXmlReader", Type = typeof(IGSDDeviceAccessPointListXmlReader))]
    public class GSDDeviceAccessPointListXmlReaderImpl : IGSDDeviceAccessPointListXmlReader
    {
        /// <summary>
        /// 日志输出对象。
        /// </summary>
        /// <version>2014-10-21</version>
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// GSD设备接入点项XML读取器对象。
        /// </summary>
        /// <version>2014-10-21</version>
        [AppResource("GSDDeviceAccessPointItemXmlReader")]
        public IGSDDeviceAccessPointItemXmlReader DeviceAccessPointItemXmlReader;

        /// <summary>
        /// 将源节点转化为目标视图。
        /// </summary>
        /// <param name="listNode">表示设备接入点列表节点。</param>
        /// <param name="namespaceManager">XML命名空间管理器对象。</param>
        /// <return>返回转化后的设备接入点列表视图。</return>
        /// <version>2014-10-21</version>
        public JToken ToView(XmlNode listNode, XmlNamespaceManager namespaceManager)
        {
            log.Debug("将设备接入点列表节点转化为设备接入点列表视图...");
            //day1.200 初始化设备接入点列表RAW数据。
            JToken deviceAccessPointList = new JObject();

            //day1.300 查询设备接入点项XML节点，并将设备接入点项节点列表转化为设备接入点项视图列表。
            XmlNodeList deviceAccessPointItemList = listNode.SelectNodes("gsd:DeviceAccessPointItem", namespaceManager);
            // Items are found through the "gsd" prefix, so the namespace manager must map it.
            if (deviceAccessPointItemList != null && deviceAccessPointItemList.Count > 0)
            {
                JArray deviceAccessPointItems = DeviceAccessPointItemXmlReader.ToView(deviceAccessPointItemList, namespaceManager);
                if (deviceAccessPointItems != null && deviceAccessPointItems.Count > 0)
                {
                    // The item reader returns null for no convertible items, so an empty list
                    // leaves this key out.
                    deviceAccessPointList["DeviceAccessPointItemList"] = deviceAccessPointItems;
                }
            }
            log.Debug("转化完成");
            // The object is returned even when empty, never null, so callers always get an object.
            return deviceAccessPointList;
        }
    }
}
