/*
 * Builds and removes DP template devices by sending requests over the event server client and
 * handing each device's channel packs to the injected pack service. Adding walks a JSON array of
 * devices; for each one it posts "/DP/Template/AddDevice", takes the new ID from the success
 * callback, and then passes that ID with a derived group name to the pack service. Deleting
 * fetches a parent's devices with "/DP/Template/GetDeviceList" and, for each one, deletes its
 * packs before posting "/DP/Template/DeleteDevice". Each device step also shows a translated
 * progress message in the GUI log.
 */
using NLog;
using System;
using System.Linq;
using Newtonsoft.Json.Linq;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using TorvoLin;

namespace PelmeDor.Common.Service.Impl
{
    /// <summary>
    /// DP设备模板ImplService服务实现类
    /// </summary>
    [AppService(
        Names = new string[] { "DataLinkDPTemplateDeviceService" },
        Types = new Type[] { typeof(IDataLinkDPTemplateDeviceService) }
    )]
    public class DataLinkDPTemplateDeviceServiceImpl : IDataLinkDPTemplateDeviceService
    {

        /// <summary>
        /// 关联成员Logger
        /// </summary>
        private static NLog.Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 关联成员TSIDE任务事件服务器客户端
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>
        /// 关联成员DP通道包服务
        /// </summary>
        [AppResource("DataLinkDPTemplateChannelPackService")]
        public IDataLinkDPTemplateChannelPackService PackService;

        /// <summary>
        /// 关联成员语种识别翻译工具
        /// </summary>
        [AppResource("LanguageHelper")]
        public ILanguageHelper LanguageHelper;

        /// <summary>
        /// 关联成员GUI日志
        /// </summary>
        [AppResource("LoggerGUI")]
        public ILoggerGUI LoggerGUI;


        #region IImplService接口实现

        /// <summary>
        /// 添加DP设备模板列表
        /// </summary>
        /// <param name="addDeviceListParam">添加设备列表参数</param>
        /// <param name="deviceJArray">设备参数JSON数组</param>
        public void AddDeviceList(JToken addDeviceListParam, JArray deviceJArray)
        {
            // Every element gets the same addDeviceListParam, so all devices share one ParentId.
            // The IDs that AddDevice returns are discarded, and an exception from one element,
            // such as a non-numeric Position, stops the rest.
            log.Debug("添加DP设备模板列表...");
            foreach (JToken deviceJToken in deviceJArray)
            {
                AddDevice(addDeviceListParam, deviceJToken);
            }
            log.Debug("添加完成");
        }

        /// <summary>
        /// 添加DP设备模板
        /// </summary>
        /// <param name="addDeviceParam">添加设备参数</param>
        /// <param name="deviceJToken">设备参数JSON</param>
        /// <returns>添加成功的DP设备ID</returns>
        public string AddDevice(JToken addDeviceParam, JToken deviceJToken)
        {
            log.Debug("添加DP设备模板...");
            //语言识别翻译
            string language = LanguageHelper.Translate("${DP.Component.AddDPTemplateDeviceItem}");

            //1.从参数JSON中获取相关参数
            string moduleId = addDeviceParam.Value<string>("ParentId");
            // Missing string properties read as null, and a missing ModuleCount or OrderNumber
            // reads as 0.
            string deviceType = deviceJToken.Value<string>("DeviceType");
            string position = deviceJToken.Value<string>("Position");
            int moduleCount = deviceJToken.Value<int>("ModuleCount");
            int orderNumber = deviceJToken.Value<int>("OrderNumber");
            string description = deviceJToken.Value<string>("Description");
            // The as cast leaves null when ModulePackList is absent or not an array, which later
            // skips pack creation.
            JArray modulePackListJArray = deviceJToken["ModulePackList"] as JArray;

            //日志输出信息
            string itemName = deviceType + "_" + position;
            // The translated text serves as the format string, with type and position joined as
            // the argument; for DeviceType TF_CI720 and Position 3, the item name is TF_CI720_3.
            LoggerGUI.ShowMessage(string.Format(language, itemName));

            //2.调用数据库模块，添加DP设备
            log.Debug("调用数据库模块添加DP设备模板");
            string deviceId = null;
            JToken dataJToken = new JObject();
            dataJToken["ParentId"] = moduleId;
            dataJToken["Name"] = itemName;
            dataJToken["DeviceType"] = deviceType;
            // Position is stored as a number, so it must be integer text; int.Parse throws on null
            // or non-numeric input, before any request is sent.
            dataJToken["Position"] = int.Parse(position);
            dataJToken["ModuleCount"] = moduleCount;
            dataJToken["OrderNumber"] = orderNumber;
            dataJToken["Description"] = description;
            // The outcome reaches this method only through the callbacks: success stores the
            // returned object as a string (null if it is not one), while an error is only logged
            // and not rethrown, leaving deviceId null.
            ServerClient.CreateRequest("/DP/Template/AddDevice", dataJToken)
                    .Success(deviceIdObject =>
                    {
                        log.Debug("数据库模块成功添加DP设备模板");
                        deviceId = deviceIdObject as string;
                    })
                    .Error(ex =>
                    {
                        log.Error(ex, "数据库模块未能成功添加DP设备模板");
                    })
                    .Request();

            //3.调用通道包ImplService，添加DP设备下的所有通道包
            if ((deviceId != null) && (modulePackListJArray != null) && (modulePackListJArray.Count() > 0))
            {
                // Group naming example: Position 3 gives DP_3 and description DP(3); a TF_CI720
                // device at 3 gets DP_CI720_3 instead, with the same description.
                string groupName = "DP_" + position;
                string groupDescription = "DP(" + position + ")";
                if (deviceType == "TF_CI720")
                {
                    groupName = "DP_CI720_" + position;
                }
                JToken packJToken = new JObject();
                // The packs are only added when the device insert succeeded, so deviceId is set
                // here.
                packJToken["ParentId"] = deviceId;
                packJToken["DeviceType"] = deviceType;
                packJToken["ParentGVariableName"] = groupName;
                packJToken["ParentDescription"] = groupDescription;
                PackService.AddPackList(packJToken, modulePackListJArray);
            }

            //4.返回DP设备ID
            log.Debug("添加完成");
            // Null is returned when the insert failed, and pack creation is then skipped.
            return deviceId;
        }

        /// <summary>
        /// 删除DP设备模板列表
        /// </summary>
        /// <param name="param">父级ID</param>
        public void DeleteDeviceList(string param)
        {
            log.Debug("删除DP设备模板列表...");
            //1.调用数据库模块，获取DP设备列表
            log.Debug("调用数据库模块获取需要删除的DP设备模板列表");
            JArray deviceJArray = null;
            // Unlike the add and single-delete requests, the error callback here rethrows the
            // exception instead of only logging it.
            ServerClient.CreateRequest("/DP/Template/GetDeviceList", param)
                .Success(deviceListObject =>
                {
                    log.Debug("数据库模块成功获取需要删除的DP设备模板列表");
                    deviceJArray = deviceListObject as JArray;
                })
                .Error(ex =>
                {
                    log.Error(ex, "数据库模块未能成功获取需要删除的DP设备模板列表");
                    throw ex;
                })
                .Request();

            // Each returned element must carry Id and Name, which DeleteDevice reads; a null or
            // empty list deletes nothing.
            if ((deviceJArray != null) && (deviceJArray.Count() > 0))
            {
                foreach (JToken deviceJToken in deviceJArray)
                {
                    //2.调用删除DP设备模板方法
                    DeleteDevice(deviceJToken);
                }
            }
            log.Debug("删除完成");
        }

        /// <summary> 
        /// 删除DP设备模板
        /// </summary> 
        /// <param name="param">DP设备参数</param> 
        public void DeleteDevice(JToken param)
        {
            //语言识别翻译
            string language = LanguageHelper.Translate("${DP.Component.DeleteDPTemplateDeviceItem}");

            log.Debug("删除DP设备模板...");
            //1.从参数JSON中获取相关参数
            string deviceId = param.Value<string>("Id");
            string deviceName = param.Value<string>("Name");
            // The GUI message appears before any deletion starts, using the translated text as a
            // format string with the device name.
            LoggerGUI.ShowMessage(string.Format(language, deviceName));

            //2.调用通道包ImplService中的删除通道包方法
            PackService.DeletePackList(deviceId);

            //3.调用数据库模块，删除DP设备
            log.Debug("调用数据库模块删除DP设备模板");
            // The packs were handed to the pack service first, so the device row is deleted only
            // after its packs; a failure here is logged and not rethrown.
            ServerClient.CreateRequest("/DP/Template/DeleteDevice", deviceId)
                .Success(_ =>
                {
                    log.Debug("数据库模块成功删除DP设备模板");
                })
                .Error(ex =>
                {
                    log.Error(ex, "数据库模块未能成功删除DP设备模板");
                })
                .Request();
            log.Debug("删除完成");
        }

        #endregion

    }
}
