/*
 * Builds one flat list of ModBus variables for a parent id. The method fetches the storage area
 * list for the id, then fetches the variables of each area in turn, appending them in area order.
 * Each database request reports through success and error callbacks that set a local variable,
 * which is checked once Request() returns. A failure in any area is logged and skipped.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;

using NLog;
using System;
using System.Windows.Forms;

namespace PelmeDor.Common.Service.Impl
{
    /// <summary>
    /// ModBusVariableBusinessService服务
    /// </summary>
    [AppService(Names = new string[] { "ModBusVariableBusinessService" }, Types = new System.Type[] { typeof(IModBusVariableBusinessService) })]
    public class ModBusVariableBusinessServiceImpl : IModBusVariableBusinessService
    {
        // 日志
        static NLog.Logger log = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// 服务端客户端
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;

        // Returns null when no areas are found or when every area has no variables. Otherwise it
        // returns a non-empty array.
        public JArray GetVariableList(string param)
        {
            log.Debug("获取变量列表...");

            // 存储变量列表
            JArray jArray = null;
            log.Debug("调用数据库模块获取MODBUS存储区域列表");
            JArray areaJArray = null;
            // A failed request or a non-array result leaves areaJArray null, so the method returns
            // null.
            ServerClient.CreateRequest("/ModBusStorageArea/GetAreaList", param)
                .Success(areaListObject =>
                {
                    log.Debug("数据库模块成功获取MODBUS存储区域列表");
                    areaJArray = areaListObject as JArray;
                })
                .Error(ex =>
                {
                    log.Error(ex, "数据库模块未能成功获取MODBUS存储区域列表");
                }).Request();
            if (areaJArray != null && areaJArray.Count > 0)
            {
                // The result array exists only once at least one area is found. Variables from all
                // areas are concatenated without any de-duplication.
                jArray = new JArray();
                foreach (var areaJToken in areaJArray)
                {
                    var areaId = areaJToken.Value<string>("Id");
                    log.Debug("调用数据库模块获取变量列表");
                    JArray variableJArray = null;
                    // Each area is queried by its Id field. A null Id is still sent as the request
                    // parameter.
                    ServerClient.CreateRequest("/ModBusVariableView/GetVariableListByAreaId", areaId)
                        .Success(variableListObject =>
                        {
                            log.Debug("数据库模块成功获取变量列表");
                            variableJArray = variableListObject as JArray;
                        })
                        .Error(ex =>
                        {
                            log.Error(ex, "数据库模块未能成功获取变量列表");
                        }).Request();
                    // An area whose request fails or returns no variables adds nothing. The
                    // remaining areas are still processed.
                    if (variableJArray != null && variableJArray.Count > 0)
                    {
                        foreach (var variableJToken in variableJArray)
                        {
                            jArray.Add(variableJToken);
                        }
                    }
                }
            }

            log.Debug("获取完成");
            // An array that was created but received no variables is returned as null, the same as
            // when no areas are found.
            if (jArray != null && jArray.Count > 0)
            {
                return jArray;
            }
            return null;
        }
    }
}
