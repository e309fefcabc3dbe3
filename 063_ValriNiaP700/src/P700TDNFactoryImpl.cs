/*
 * Registers a factory under TDNFactory and P700TDNFactory that builds a device tree node from a
 * device record, such as the one P700TDDFactoryImpl.TryFormat produces. TryGenerate checks that
 * the scan, protocol, product and type keys are present, maps the device type to a node bean
 * fetched from the injected AppSession, and attaches a copy of the record as the node's Tag. Each
 * failed check logs an error and returns null.
 */
using System;
using System.Collections.Generic;
using Mimevan.Tools;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Config.Local;
using Newtonsoft.Json.Linq;
using NLog;

namespace ValriNia.P700
{
    /// <summary>
    /// P700设备树节点工厂
    /// </summary>
    [AppConfig(Names = new string[]{ "TDNFactory" , "P700TDNFactory" }, Type = typeof(ITDNFactory))]
    public class P700TDNFactoryImpl : ITDNFactory
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        // Injected. TryGenerate needs it to fetch node beans, so it must be set before the first
        // call; Dispose clears it.
        [AppResource]
        public IAppSession AppSession;

        private List<string> DeviceTypeList;

        private string __ScanType = "Network";
        public string ScanType
        {
            get
            {
                return __ScanType;
            }
            set
            {

            }
        }

        private string __Protocol = "TUDP2019";
        public string ScanProtocol
        {
            get
            {
                return __Protocol;
            }
            set
            {

            }
        }

        private string __Product = "P700";
        public string ProductFamily
        {
            get
            {
                return __Product;
            }
            set
            {

            }
        }

        private string __Id = "P700TDNFactory";
        public string Name
        {
            get
            {
                return __Id;
            }
            set
            {

            }
        }

        public P700TDNFactoryImpl()
        {
            DeviceTypeList = new List<string>();
            // A type outside this list skips the mapping and produces null without any log entry.
            DeviceTypeList.AddRange(new string[] { "PU710", "PU730", "CI710", "CI730", "CM710", "CM720", "CM730" });;
        }

        public ITDN TryGenerate(JToken param)
        {
            ITDN node_create = null;

            // A null param is logged as an error, unlike an unlisted type.
            if (param == null)
            {
                log.Error("无法获取生成设备节点的数据数据");
                return node_create;
            }

            //1、通用属性
            string ScanType = param.Value<string>("ScanType");
            if (ScanType == null || ScanType.Length < 1)
            {
                log.Error("无法获取设备数据的扫描类型");
                return node_create;
            }

            string Protocol = param.Value<string>("ScanProtocol");
            if (Protocol == null || Protocol.Length < 1)
            {
                log.Error("无法获取设备数据的通信协议");
                return node_create;
            }

            string Product = param.Value<string>("ProductFamily");
            if (Product == null || Product.Length < 1)
            {
                log.Error("无法获取设备数据的项目");
                return node_create;
            }

            //2、获取属性
            string deviceType = param.Value<string>("DeviceType");
            if (deviceType == null || deviceType.Length < 1)
            {
                log.Error("无法获取设备数据的设备类型");
                return node_create;
            }

            //2、判断是否可以生成
            if (DeviceTypeList.Contains(deviceType))
            {
                // PU730 builds a PU710DeviceNode and CI730 builds a CI710DeviceNode, while each CM
                // model has its own bean.
                if (deviceType == "PU710" || deviceType == "PU730")
                {
                   node_create = AppSession.GetAppBean("PU710DeviceNode").GetValue<PU710DeviceNode>();
                }
                else if (deviceType == "CI710" || deviceType == "CI730")
                {
                   node_create = AppSession.GetAppBean("CI710DeviceNode").GetValue<CI710DeviceNode>();
                }
                else if (deviceType == "CM710")
                {
                   node_create = AppSession.GetAppBean("CM710DeviceNode").GetValue<CM710DeviceNode>();
                }
                else if (deviceType == "CM720")
                {
                   node_create = AppSession.GetAppBean("CM720DeviceNode").GetValue<CM720DeviceNode>();
                }
                else if (deviceType == "CM730")
                {
                   node_create = AppSession.GetAppBean("CM730DeviceNode").GetValue<CM730DeviceNode>();
                }
                else
                {
                    // Every type in DeviceTypeList has a branch above, so this warning appears
                    // only if the list gains a type that has no matching branch.
                    log.Warn("无法识别的设备类型:" + deviceType);
                }
            }

            //存储节点信息
            if (node_create != null)
            {
                // A deep copy, so the node keeps the record even if the caller's token changes
                // later.
                node_create.Tag = param.DeepClone();
            }

            return node_create;
        }

        public void Dispose()
        {
            AppSession = null;

            __ScanType = null;
            __Protocol = null;
            __Product = null;
            __Id = null;

            if (DeviceTypeList != null)
            {
                DeviceTypeList.Clear();
                DeviceTypeList = null;
            }
        }
    }
}
