/*
 * Replaces the stored ModBus variables of one parent with a new set grouped by area.
 * UpdateVariableList fetches the parent's current variables over the event server client and
 * deletes each one through the data link service. Then, for each area in AreaList, it fetches the
 * matching storage area by parent and name and adds every variable with that area's Id. All old
 * variables are deleted before any new one is added, and nothing here restores them if a later
 * step throws.
 */
using System;
using System.Runtime.CompilerServices;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using NLog;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;

namespace PelmeDor.Common.Service.Impl
{
    /// <summary>
    /// ModBus变量传递实现类
    /// </summary>
    [AppService(Names = new string[] { "TransportModBusVariableService" }, Types = new Type[] { typeof(ITransportModBusVariableService) })]
    public class TransportModBusVariableServiceImpl : ITransportModBusVariableService
    {
        private static Logger log = LogManager.GetCurrentClassLogger();
        [AppResource]
        public IEventServerClient ServerClient;
        [AppResource("DataLinkModBusVariableService")]
        public IDataLinkModBusVariableService DataLinkVariableService;


        public void UpdateVariableList(JToken param)
        {
            log.Debug("修改MODBUS变量列表...");
            string parentId = param.Value<string>("ParentId");
            string parentName = param.Value<string>("ParentName");
            JArray areaList = param["AreaList"] as JArray;
            log.Debug("调用数据库模块获取旧的MODBUS变量列表");
            //获取旧的列表结构树
            JArray oldVariableJArray = null;
            // The lines after Request read oldVariableJArray, so they depend on the Success
            // callback having run when Request returns. An error is rethrown wrapped, which ends
            // the update before anything is deleted.
            ServerClient.CreateRequest("/ModBusVariable/GetVariableList", parentId).Success(new Action<object>(oldVariableListObject =>
            {
                log.Debug("数据库模块成功获取旧的MODBUS变量列表");
                oldVariableJArray = oldVariableListObject as JArray;
            })).Error(new Action<Exception>(ex => { throw new Exception("数据库模块未能成功获取旧的MODBUS变量列表", ex); })).Request();
            
            //删除旧的变量列表
            if (oldVariableJArray != null && oldVariableJArray.Count > 0)
            {
                log.Debug("删除旧的MODBUS变量列表");
                foreach (JToken variable in oldVariableJArray)
                {
                    string variableId = variable.Value<string>("Id");
                    DataLinkVariableService.DeleteVariable(variableId);
                }
            }
            else 
            {
                // An empty or missing old list is only logged, and adding continues.
                log.Warn("数据库模块未能成功获取旧的MODBUS变量列表");
            }
            if (areaList != null && areaList.Count > 0)
            {
                //添加变量列表
                foreach (JToken area in areaList)
                {
                    string area_name = area.Value<string>("Name");
                    JArray variableList = area["VariableList"] as JArray;
                    
                    if (variableList != null && variableList.Count > 0)
                    {
                        //获取ModBus存储区域
                        log.Debug("调用数据库模块获取MODBUS存储区域");
                        JToken modbusAreaJToken = null;
                        JToken condition = new JObject();
                        condition["ParentId"] = parentId;
                        condition["Name"] = area_name;
                        // Areas are found by ParentId plus Name, so AreaList names must match the
                        // stored storage area names. A null area makes reading its Id throw
                        // NullReferenceException.
                        ServerClient.CreateRequest("/ModBusStorageArea/GetAreaByName", condition).Success(new Action<object>(modbusAreaObject => 
                        {
                            log.Debug("数据库模块成功获取MODBUS存储区域");
                            modbusAreaJToken = modbusAreaObject as JToken;
                        })).Error(new Action<Exception>(ex => { throw new Exception("数据库模块未能成功获取MODBUS存储区域", ex); })).Request();
                        string modbusAreaId = modbusAreaJToken.Value<string>("Id");
                        log.Debug("添加新的MODBUS变量列表");
                        // The same ParentId and ModBusStorageAreaId object is passed with every
                        // variable of this area.
                        JToken variableJToken = new JObject();
                        variableJToken["ParentId"] = parentId;
                        variableJToken["ModBusStorageAreaId"] = modbusAreaId;
                        foreach (JToken variable in variableList)
                        {
                            string variableName = variable.Value<string>("Name");
                            // A name that starts with the parent name keeps its full form in
                            // GlobalVariableName and loses every "parentName_" occurrence. With
                            // parent PLC1, "PLC1_Temp" becomes "Temp", while "PLC10_X" keeps its
                            // Name but still gets a GlobalVariableName.
                            if (variableName.StartsWith(parentName))
                            {
                                variable["GlobalVariableName"] = variableName;
                                variableName = variableName.Replace(parentName + "_", "");
                            }
                            variable["Name"] = variableName;
                            DataLinkVariableService.AddVariable(variableJToken, variable);
                        }
                    }
                    else
                    {
                        log.Warn("无法获取需要修改的MODBUS变量列表");
                    }
                }
            }
            else
            {
                log.Warn("无法获取需要修改的MODBUS存储区域列表");
            }
            log.Debug("修改完成");
        }
    }
}
