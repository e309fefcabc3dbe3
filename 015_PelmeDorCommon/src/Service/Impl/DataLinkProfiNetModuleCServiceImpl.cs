/*
 * Adds one PROFINET module to a slave device by chaining lookups. It fetches the module definition
 * from the hardware configuration service using the caller's TGSDId, and it fills in the position
 * name when the caller leaves it empty. It then reads the parent device record and passes both the
 * device data and the module token to the module A service, whose return value becomes the new
 * module id. Each step feeds the next, and a failure at any step stops the chain, so the method
 * returns null.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;

namespace PelmeDor.Common.Service.Impl
{

    /// <summary>
    /// PROFINET模块C类型服务实现类
    /// </summary>
    [AppService(Name = "DataLinkProfiNetModuleCService", Type = typeof(IDataLinkProfiNetModuleCService))]
    public class DataLinkProfiNetModuleCServiceImpl: IDataLinkProfiNetModuleCService
    {
        /// <summary>
        /// 日志
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// CSS客户端
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>
        /// 数据链路PROFINET模块位置BB助手
        /// </summary>
        [AppResource("DataLinkProfiNetModulePositionBBHelper")]
        public IDataLinkProfiNetModulePositionBBHelper PositionHelper;

        /// <summary>
        /// 数据链路PROFINET从站设备助手
        /// </summary>
        [AppResource("DataLinkProfiNetSlaveDeviceHelper")]
        public IDataLinkProfiNetSlaveDeviceHelper DeviceHelper;

        /// <summary>
        /// 数据链路PROFINET模块A服务
        /// </summary>
        [AppResource("DataLinkProfiNetModuleAService")]
        public IDataLinkProfiNetModuleAService ModuleService;

        /// <summary>
        /// 添加PROFINET模块
        /// </summary>
        /// <param name="param">参数</param>
        /// <returns>PROFINET模块eId</returns>
        public string AddModule(JToken param)
        {
            log.Debug("添加PROFINET模块...");
            // Stays null unless every step succeeds. The do/while(false) block lets each failure
            // break straight out to the shared final log and return.
            string newModuleId = null;
            do
            {
                //获取参数
                string parentId = param.Value<string>("ParentId");
                // This TGSDId only chooses which module definition to fetch. The TGSDId sent on to
                // the module A service is taken from the device record instead.
                string tgsdId = param.Value<string>("TGSDId");
                string positionId = param.Value<string>("PositionId");
                string positionName = param.Value<string>("PositionName");

                //调用硬件配置模块获取需要添加的模块
                log.Debug("调用硬件配置模块获取需要添加的PROFINET模块");
                JToken moduleJToken = null;
                // moduleJToken is read as soon as Request() returns, so it only holds a value if
                // the Success callback has already run by then. A reply that is not a JToken also
                // leaves it null.
                ServerClient.CreateRequest("/Hardware/ProfiNet/GetModule", tgsdId)
                    .Success(moduleObject =>
                    {
                        log.Debug("硬件配置模块成功获取需要添加的PROFINET模块");
                        moduleJToken = moduleObject as JToken;
                    })
                    .Error(ex =>
                    {
                        log.Error(ex, "硬件配置模块未能成功获取需要添加的PROFINET模块");
                    })
                    .Request();
                if(moduleJToken == null)
                {
                    log.Error("无法获取需要添加的PROFINET模块");
                    break;
                }

                //获取位置名称
                if(string.IsNullOrEmpty(positionName))
                {
                    // A position name given by the caller is used as is. Only a null or empty name
                    // triggers a lookup by PositionId, and then the helper's Name field is used.
                    var positionJToken = PositionHelper.GetPosition(positionId);
                    if(positionJToken == null)
                    {
                        //错误信息在helper类中已经打印了
                        break;
                    }
                    positionName = positionJToken.Value<string>("Name");
                }

                //获取从站设备
                var deviceJToken = DeviceHelper.GetDevice(parentId);
                if(deviceJToken == null)
                {
                    log.Error("无法获取需要添加PROFINET模块的PROFINET从站设备");
                    break;
                }
                // The device's FileId, GSDId, TGSDId, Name and Description, together with the
                // caller's ParentId, form the first argument to the module A service.
                var fileId = deviceJToken.Value<string>("FileId");
                var gsdId = deviceJToken.Value<string>("GSDId");
                var newTgsdId = deviceJToken.Value<string>("TGSDId");
                var name = deviceJToken.Value<string>("Name");
                var description = deviceJToken.Value<string>("Description");
                var new_param = new JObject();
                new_param["ParentId"] = parentId;
                new_param["FileId"] = fileId;
                new_param["GSDId"] = gsdId;
                new_param["TGSDId"] = newTgsdId;
                new_param["Name"] = name;
                new_param["Description"] = description;

                // The position is written onto the fetched module token itself, so the module A
                // service receives it together with the module data.
                moduleJToken["PositionId"] = positionId;
                moduleJToken["PositionName"] = positionName;
                // Whatever id the module A service returns, including null, is passed back
                // unchanged.
                newModuleId = ModuleService.AddModule(new_param, moduleJToken);
            } while (false);
            log.Debug("添加完成");
            return newModuleId;
        }
    }
}
