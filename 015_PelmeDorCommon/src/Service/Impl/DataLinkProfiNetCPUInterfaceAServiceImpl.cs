/*
 * Registers a ProfiNet controller's interfaces with the database module by sending each one as its
 * own "/ProfiNet/CPU/AddInterface" request through the event server client. AddInterfaceList
 * numbers the entries of an interface array by their position and hands each one to AddInterface,
 * together with the shared parameter that carries the parent id. AddInterface copies a fixed set
 * of fields into a new request object, fills in a default description when none is given, and
 * returns whatever id string the success callback delivers. If no id arrives, it logs an error and
 * returns null.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;

namespace PelmeDor.Common.Service.Impl
{
    /// <summary>
    /// ProfiNet控制器设备接口数据关联A服务实现
    /// </summary>
    [AppService(Name = "DataLinkProfiNetCPUInterfaceAService", Type = typeof(IDataLinkProfiNetCPUInterfaceAService))]
    public class DataLinkProfiNetCPUInterfaceAServiceImpl : IDataLinkProfiNetCPUInterfaceAService
    {
        /// <summary>
        /// 日志记录器
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 事件服务器客户端
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>
        /// 添加接口列表
        /// </summary>
        /// <param name="addInterfaceListParam">参数</param>
        /// <param name="interfaceJArray">接口JSON数组</param>
        public void AddInterfaceList(JToken addInterfaceListParam, JArray interfaceJArray)
        {
            log.Debug("添加PROFINET控制器设备接口列表...");

            // A null or empty array sends no request at all, so only the two debug lines are
            // written.
            if (!(interfaceJArray is null) && interfaceJArray.Count >= 1)
            {
                int count = 0;

                foreach (JToken interfaceJToken in interfaceJArray)
                {
                    // Each array element is changed in place, so the caller's tokens keep the new
                    // numbers: with three entries, OrderNumber becomes 0, 1 and 2 in array order,
                    // overwriting any OrderNumber already there.
                    interfaceJToken["OrderNumber"] = count;
                    count++;

                    // The id returned by AddInterface is dropped, so a failed entry does not stop
                    // the loop and is not reported back to the caller.
                    AddInterface(addInterfaceListParam, interfaceJToken);
                }
            }

            log.Debug("添加完成");
        }

        /// <summary>
        /// 添加接口
        /// </summary>
        /// <param name="addInterfaceParam">参数</param>
        /// <param name="interfaceJToken">接口JSON</param>
        public string AddInterface(JToken addInterfaceParam, JToken interfaceJToken)
        {
            log.Debug("添加PROFINET控制器设备接口...");
            string interfaceId = null;
            // ParentId comes from the shared parameter rather than from the interface token, so
            // every interface added from one list gets the same parent.
            string parentId = addInterfaceParam.Value<string>("ParentId");
            string pnId = interfaceJToken.Value<string>("PNId");
            string pnName = interfaceJToken.Value<string>("PNName");
            string pnType = interfaceJToken.Value<string>("PNType");
            // These three flags are read with Value<bool>, so a key that is absent from the token
            // reads as false.
            bool supportDeviceReplacementWithoutExchangeableMedium = interfaceJToken.Value<bool>("SupportDeviceReplacementWithoutExchangeableMedium");
            bool permitOverwritingOfDeviceNamesOfAllAssignedIODevices = interfaceJToken.Value<bool>("PermitOverwritingOfDeviceNamesOfAllAssignedIODevices");
            bool useIECV22LLDPMode = interfaceJToken.Value<bool>("UseIECV22LLDPMode");
            string name = interfaceJToken.Value<string>("Name");
            int orderNumber = interfaceJToken.Value<int>("OrderNumber");
            string description = interfaceJToken.Value<string>("Description");
            // Null and empty descriptions are treated the same way and both get the fixed default
            // text.
            if (string.IsNullOrEmpty(description))
            {
                description = "Sytavik ProfiNet CPU Interface";
            }

            log.Debug("调用数据库模块添加PROFINET控制器设备接口");
            // Only the fields listed below are sent; any other keys on the interface token are not
            // passed on to the database module.
            JToken param2 = new JObject();
            param2["ParentId"] = parentId;
            param2["PNId"] = pnId;
            param2["PNName"] = pnName;
            param2["PNType"] = pnType;
            param2["SupportDeviceReplacementWithoutExchangeableMedium"] = supportDeviceReplacementWithoutExchangeableMedium;
            param2["PermitOverwritingOfDeviceNamesOfAllAssignedIODevices"] = permitOverwritingOfDeviceNamesOfAllAssignedIODevices;
            param2["UseIECV22LLDPMode"] = useIECV22LLDPMode;
            param2["Name"] = name;
            param2["OrderNumber"] = orderNumber;
            param2["Description"] = description;

            // interfaceId stays null unless the Success callback has assigned it by the time
            // Request returns; a result that is not a string also leaves it null.
            ServerClient.CreateRequest("/ProfiNet/CPU/AddInterface", param2)
                .Success(interfaceIdObject =>
                {
                    log.Debug("数据库模块成功添加PROFINET控制器设备接口");
                    interfaceId = interfaceIdObject as string;
                })
                .Error(ex => log.Error(ex, "数据库模块未能成功添加PROFINET控制器设备接口"))
                .Request();
            // A missing id is logged but not thrown, so callers must check the returned value for
            // null themselves.
            if (string.IsNullOrEmpty(interfaceId))
            {
                log.Error("无法添加PROFINET控制器设备接口");
            }

            log.Debug("添加完成");
            return interfaceId;
        }
    }
}
