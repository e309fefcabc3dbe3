/*
 * Assembles a channel controller and everything under it for one parent. GetLOCByParentId fetches
 * the controller record from the database module. Keyed by the controller's Id, it then adds the
 * position name, the network and serial port protocol lists, and the channel group list from the
 * proxy. The proxy in turn builds each group with its addresses and channels.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;

namespace PelmeDor.P600.Builder.Impl
{
    [AppService(Name = "LOCBuilder", Type = typeof(ILOCBuilder))]
    public class LOCBuilderImpl : ILOCBuilder
    {
        // 获取全局记录器
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource]
        public IEventServerClient ServerClient;

        [AppResource("LOCPositionBuilder")]
        public ILOCPositionBuilder PositionBuilder;

        [AppResource("LOCETHProtocolBuilder")]
        public ILOCETHProtocolBuilder ETHBuilder;

        [AppResource("LOCCOMProtocolBuilder")]
        public ILOCCOMProtocolBuilder COMBuilder;

        [AppResource("ChannelGroupBuilderProxy")]
        public IChannelGroupBuilderProxy ModuleBuilder;

        public JToken GetLOCByParentId(string param)
        {
            log.Debug("获取通道控制器...");

            // Null is returned when the request fails or finds nothing; that case is logged at
            // Debug level, not Error.
            JToken locJToken = null;

            // 调用数据库模块获取通道控制器
            log.Debug("调用数据库模块获取通道控制器");
            ServerClient.CreateRequest("/LOC/GetLOCByParentId", param)
                .Success((locObject) =>
                {
                    log.Debug("数据库模块成功获取通道控制器");
                    locJToken = locObject as JToken;
                })
                .Error((ex) => {
                    log.Error(ex, "数据库模块未能成功获取通道控制器");
                    })
                .Request();

            if (locJToken == null)
            {
                log.Debug("未能获取通道控制器");
            }
            else
            {
                string id = locJToken.Value<string>("Id");
                string parentId = locJToken.Value<string>("ParentId");

                log.Debug("获取通道控制器的位置名称");
                JToken posJToken = new JObject();
                posJToken["ParentId"] = parentId;
                posJToken["DataId"] = id;
                string positionName = PositionBuilder.GetPositionName(posJToken);
                // Fields are written straight onto the reply token; it is not copied first.
                locJToken["PositionName"] = positionName;

                log.Debug("获取网络端口通信协议列表");
                // ETHList and COMList are left off entirely when their lists are null or empty.
                JArray ethArray = ETHBuilder.GetProtocolList(id);
                if (ethArray != null && ethArray.Count > 0) {
                    locJToken["ETHList"] = ethArray;
                }

                log.Debug("获取串行端口通信协议列表");
                JArray comArray = COMBuilder.GetProtocolList(id);
                if (comArray != null && comArray.Count > 0)
                {
                    locJToken["COMList"] = comArray;
                }

                log.Debug("获取通道分组列表");
                JArray moduleArray = ModuleBuilder.GetGroupList(id);
                if (moduleArray != null && moduleArray.Count > 0)
                {
                    // Count holds the number of built groups. Like ModuleList, it is set only when
                    // at least one group exists, so with no groups neither field appears.
                    locJToken["Count"] = moduleArray.Count;
                    locJToken["ModuleList"] = moduleArray;
                }

            }

            log.Debug("获取完成");

            return locJToken;
        }

    }

}
