/*
 * Exposes the P600 business, configuration and hardware services as URI endpoints, with each
 * controller holding one injected service and forwarding calls to it without any processing of its
 * own. The /Business/Upgrade/<model>/GetFile endpoints are the targets that the upgrade actuators
 * call over the event bus. The /Config controllers return channel types, default ModBus IO
 * settings and the lists of serial options (baud rate, check bit, data bit, stop bit, position and
 * protocol). The /Hardware/Channel controllers list channel group names and fetch one group by
 * name. Several controllers share a route prefix and are told apart only by their URI names.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using ValriNia.P600.Service;

namespace ValriNia.P600.Controller
{
    // 固件业务控制器
    // 终端上传的固件文件获取

    [AppController("/Business/Upgrade/CI610")]
    public class DataLinkCI610UpgradeFileABusinessController
    {
        /// <summary>
        /// The resource name must match the Name in the business service's AppService registration,
        /// or the field is left without the intended service.
        /// </summary>
        [AppResource("DataLinkCI610UpgradeFileABusinessService")]
        public IDataLinkCI610UpgradeFileABusinessService FileService;

        /// <summary>
        /// Target of the actuator's CreateRequest("/Business/Upgrade/CI610/GetFile", param); the
        /// result travels back through the actuator's Success callback.
        /// </summary>
        [AppUri("GetFile")]
        public JToken GetFile([AppParameter] string param)
        {
            // The service's result is returned as is, so a null from the service reaches the
            // actuator as a null file.
            return FileService.GetFile(param);
        }
    }

    // 固件业务控制器
    // 终端上传的固件文件获取

    [AppController("/Business/Upgrade/PU620")]
    public class DataLinkPU620UpgradeFileABusinessController
    {
        [AppResource("DataLinkPU620UpgradeFileABusinessService")]
        public IDataLinkPU620UpgradeFileABusinessService FileService;

        /// <summary>
        /// Target of the PU620 actuator's request; the param string passes through unchanged.
        /// </summary>
        [AppUri("GetFile")]
        public JToken GetFile([AppParameter] string param)
        {
            return FileService.GetFile(param);
        }
    }

    // 固件业务控制器
    // 终端上传的固件文件获取

    [AppController("/Business/Upgrade/PU730")]
    public class DataLinkPU730UpgradeFileABusinessController
    {
        [AppResource("DataLinkPU730UpgradeFileABusinessService")]
        public IDataLinkPU730UpgradeFileABusinessService FileService;

        /// <summary>
        /// Target of the PU730 actuator's request; the param string passes through unchanged.
        /// </summary>
        [AppUri("GetFile")]
        public JToken GetFile([AppParameter] string param)
        {
            return FileService.GetFile(param);
        }
    }

    // 配置控制器

    [AppController("/Config")]
    public class ChannelTypeConfigController
    {
        // 通道类型配置服务
        [AppResource("ChannelTypeConfigService")]
        public IChannelTypeConfigService ChannelTypeService;

        // 获取通道类型列表
        [AppUri("GetChannelTypeList")]
        public JArray GetChanneTypeList([AppParameter] JToken param)
        {
            // Unlike the upgrade endpoints, this one takes its parameter as a JToken rather than a
            // string.
            return ChannelTypeService.GetChanneTypeList(param);
        }

        // 获取通道类型
        [AppUri("GetChannelType")]
        public JToken GetChannelType([AppParameter] JToken param)
        {
            // The JToken parameter is handed to the service unchanged; any interpretation of it
            // happens there.
            return ChannelTypeService.GetChannelType(param);
        }
    }

    // 配置控制器

    [AppController("/Config")]
    public class DefaultModBusIOConfigController
    {
        // ModBus IO默认配置服务
        [AppResource("DefaultModBusIOConfigService")]
        public IDefaultModBusIOConfigService ModBusIOService;

        // 获取ModBus IO默认配置
        [AppUri("GetDefaultModBusIO")]
        public JToken GetDefaultModBusIO()
        {
            // This endpoint and GetChannelType share the /Config controller prefix and are told
            // apart only by their URI names.
            return ModBusIOService.GetDefaultModBusIO();
        }

        // 获取默认采集协议
        [AppUri("/ModBus/IO/GetDefaultProtocol")]
        public JToken GetDefaultProtocol()
        {
            // Unlike GetDefaultModBusIO, these URIs carry their own /ModBus/IO segment beneath the
            // /Config controller.
            return ModBusIOService.GetDefaultProtocol();
        }

        // 获取RTU默认采集协议
        [AppUri("/ModBus/IO/GetDefaultRTUProtocol")]
        public JToken GetDefaultRTUProtocol()
        {
            // Takes no parameter; the service picks the RTU default.
            return ModBusIOService.GetDefaultRTUProtocol();
        }

        // 获取Tcp默认采集协议
        [AppUri("/ModBus/IO/GetDefaultTCPProtocol")]
        public JToken GetDefaultTCPProtocol()
        {
            // Takes no parameter; the service picks the TCP default.
            return ModBusIOService.GetDefaultTCPProtocol();
        }

    }


    // 配置控制器

    [AppController("/Config/ModBus/IO")]
    public class ModBusBaudRateConfigController
    {
        // 波特率配置服务
        [AppResource("ModBusBaudRateConfigService")]
        public IModBusBaudRateConfigService BaudRateService;

        // 获取波特率列表
        [AppUri("GetBaudRateList")]
        public JArray GetBaudRateList()
        {
            // Each serial option list below lives in its own controller, yet all of them share the
            // /Config/ModBus/IO prefix.
            return BaudRateService.GetBaudRateList();
        }
    }

    // 配置控制器

    [AppController("/Config/ModBus/IO")]
    public class ModBusCheckBitConfigController
    {
        // 校验位配置服务
        [AppResource("ModBusCheckBitConfigService")]
        public IModBusCheckBitConfigService CheckBitService;

        // 获取校验位列表
        [AppUri("GetCheckBitList")]
        public JArray GetCheckBitList()
        {
            // Returns the service's array unchanged, with no filtering or ordering applied here.
            return CheckBitService.GetCheckBitList();
        }
    }

    // 配置控制器

    [AppController("/Config/ModBus/IO")]
    public class ModBusDataBitController
    {
        // 数据位配置服务
        [AppResource("ModBusDataBitConfigService")]
        public IModBusDataBitConfigService DataBitService;

        // 获取数据位列表
        [AppUri("GetDataBitList")]
        public JArray GetDataBitList()
        {
            // Returns the service's array unchanged, with no filtering or ordering applied here.
            return DataBitService.GetDataBitList();
        }
    }

    // 配置控制器

    [AppController(Name = "/Config/ModBus/IO")]
    public class ModBusPositionConfigController
    {
        // 本体编号配置服务
        [AppResource("ModBusPositionConfigService")]
        public IModBusPositionConfigService PositionService;

        // 获取本体编号列表
        [AppUri("GetPositionList")]
        public JArray GetPositionList()
        {
            // This controller's prefix is given through the Name property rather than
            // positionally, and it carries the same /Config/ModBus/IO value as its neighbours.
            return PositionService.GetPositionList();
        }
    }

    // 配置控制器

    [AppController("/Config/ModBus/IO")]
    public class ModBusProtocolConfigController
    {
        // 采集协议配置服务
        [AppResource("ModBusProtocolConfigService")]
        public IModBusProtocolConfigService ProtocolService;

        // 获取采集协议列表
        [AppUri("GetProtocolList")]
        public JArray GetProtocolList()
        {
            // Returns the service's array unchanged, with no filtering or ordering applied here.
            return ProtocolService.GetProtocolList();
        }
    }

    // 配置控制器

    [AppController("/Config/ModBus/IO")]
    public class ModBusStopBitConfigController
    {
        // 停止位配置服务
        [AppResource("ModBusStopBitConfigService")]
        public IModBusStopBitConfigService StopBitService;

        // 获取停止位列表
        [AppUri("GetStopBitList")]
        public JArray GetAllStopBit()
        {
            // The AppUri value is GetStopBitList, which matches the service call, while the C#
            // method is named GetAllStopBit.
            return StopBitService.GetStopBitList();
        }
    }
}

namespace ValriNia.P600.Controller
{
    /// <summary>
    /// Fetches one IO channel group by name through the injected ChannelGroupAAHardwareReader.
    /// </summary>
    [AppController("/Hardware/Channel")]
    public class ChannelGroupAAHardwareReaderController
    {
        [AppResource("ChannelGroupAAHardwareReader")]
        public IChannelGroupAAHardwareReader GroupReader;

        [AppUri("GetGroupByName")]
        public JToken GetGroupByName([AppParameter] string param)
        {
            return GroupReader.GetGroupByName(param);
        }
    }

    /// <summary>
    /// Lists IO group names; ChannelGroupABHardwareReaderImpl returns null rather than an empty
    /// array when it finds none.
    /// </summary>
    [AppController("/Hardware/Channel")]
    public class ChannelGroupABHardwareReaderController
    {
        [AppResource("ChannelGroupABHardwareReader")]
        public IChannelGroupABHardwareReader GroupReader;

        [AppUri("GetGroupList")]
        public JArray GetGroupList()
        {
            return GroupReader.GetGroupList();
        }
    }

    [AppController("/Hardware/Channel/DX")]
    public class DXChannelGroupAAHardwareReaderController
    {
        [AppResource("DXChannelGroupAAHardwareReader")]
        public IDXChannelGroupAAHardwareReader GroupReader;

        /// <summary>
        /// Expects a name in the form produced by /Hardware/Channel/DX/GetGroupList, a file name
        /// without the .xml extension.
        /// </summary>
        [AppUri("GetGroupByName")]
        public JToken GetGroupByName([AppParameter] string param)
        {
            return GroupReader.GetGroupByName(param);
        }
    }

    [AppController("/Hardware/Channel/DX")]
    public class DXChannelGroupABHardwareReaderController
    {
        [AppResource("DXChannelGroupABHardwareReader")]
        public IDXChannelGroupABHardwareReader GroupReader;

        /// <summary>
        /// Returns null when the DX folder is missing or holds no usable XML file.
        /// </summary>
        [AppUri("GetGroupList")]
        public JArray GetGroupList()
        {
            return GroupReader.GetGroupList();
        }
    }
}
