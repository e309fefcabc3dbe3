/*
 * Adds a batch of system variables. When no array is supplied, or it is empty, it asks the
 * hardware configuration module for the list. It then passes a copy of every entry, stamped with
 * one shared CreateTime, to the B service together with the same add parameter. A list that is
 * still missing or empty ends the call after only the final log line.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Linq;

namespace PelmeDor.Common.Service.Impl {
    /// <summary>
    /// 数据链接层系统变量C服务实现
    /// </summary>
    [AppService(
        Name = "DataLinkSystemVariableCService",
        Type = typeof(IDataLinkSystemVariableCService)
    )]
    public class DataLinkSystemVariableCServiceImpl : IDataLinkSystemVariableCService {

        /// <summary>
        /// 日志
        /// </summary>
        static private Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 事件服务器客户端
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>
        /// 数据链接层系统变量B服务
        /// </summary>
        [AppResource("DataLinkSystemVariableBService")]
        public IDataLinkSystemVariableBService VariableService;


        /// <summary>
        /// 添加变量列表
        /// </summary>
        /// <param name="addVariableListParam">添加变量列表参数</param>
        /// <param name="variableJArray">变量JArray</param>
        public void AddVariableList(
            JToken addVariableListParam,
            JArray variableJArray
        ) {
            log.Debug("添加系统变量列表...");

            // The do/while(false) block runs once and lets the checks below leave early with
            // break.
            do {
                // A non-empty array from the caller is used as is; the hardware module is only
                // asked when the array is null or empty.
                if (variableJArray == null || variableJArray.Count < 1) {
                    log.Debug("调用硬件配置模块获取系统变量列表");
                    ServerClient
                        .CreateRequest(
                            "/Hardware/System/GetVariableList",
                            null
                        )
                        .Success(
                            delegate (object variableListObject) {
                                log.Debug("硬件配置模块成功获取系统变量列表");
                                variableJArray = variableListObject as JArray;
                            }
                        )
                        .Error(
                            delegate (Exception ex) {
                                log.Error(ex, "硬件配置模块未能成功获取系统变量列表");
                            }
                        )
                        .Request();
                }
                // Null here means neither the caller nor the hardware module produced an array,
                // which includes a result that was not a JArray.
                if (variableJArray == null) {
                    break;
                }
                if (variableJArray.Count < 1) {
                    break;
                }


                // Taken once before the loop, so every variable in the batch gets the same
                // CreateTime, which the A service then keeps instead of stamping its own.
                string createTime = DateTime.Now.ToString("yyyyMMddHHmmssfff");
                foreach (JToken variableObject in variableJArray) {
                    {
                        // Cloning keeps CreateTime out of the array entries owned by the caller or
                        // returned by the hardware module.
                        JToken variableJToken = variableObject.DeepClone();
                        variableJToken["CreateTime"] = createTime;
                        VariableService.AddVariable(addVariableListParam, variableJToken);
                    }
                }
            } while (false);

            log.Debug("添加完成");
        }

    }
}
