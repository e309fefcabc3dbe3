/*
 * Creates and removes all the channel variables of a data link. To add, it hands each array entry,
 * with the shared parameters, to DataLinkChannelVariableBService. To delete, it fetches the link's
 * variable list from /Channel/GetVariableList. For each entry it removes the global variable
 * through ChannelVariableCALVOMEXReleaser, then deletes the variable record through
 * /Channel/DeleteVariable.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Linq;

namespace PelmeDor.P500.Service.Impl
{
    [AppService(Name = "DataLinkChannelVariableService", Type = typeof(IDataLinkChannelVariableService))]
    public class DataLinkChannelVariableServiceImpl : IDataLinkChannelVariableService
    {
        /// <summary>
        /// 日志操作对象
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource]
        public IEventServerClient ServerClient;

        [AppResource("ChannelVariableCALVOMEXReleaser")]
        public IChannelVariableCALVOMEXReleaser CALVOMEXReleaser;

        [AppResource("DataLinkChannelVariableBService")]
        public IDataLinkChannelVariableBService VariableService;

        /// <summary>
        /// 创建数据连接的通道变量
        /// </summary>
        /// <param name="addVariableListParam">json对象，创建数据连接的通道变量所需的参数，参见response.json</param>
        /// <param name="variableJArray">json数组，包含要添加的通道变量列表信息，参见response.json</param>
        public void AddVariableList(JToken addVariableListParam, JArray variableJArray)
        {
            log.Debug("添加通道变量列表...");

            if (variableJArray == null || variableJArray.Count < 1)
            {
                log.Debug("添加完成");

                return;
            }

            // The id returned for each entry is discarded. An entry that fails comes back as null
            // from the lower services, and the loop moves on to the next one.
            foreach (var variableJToken in variableJArray)
            {
                VariableService.AddVariable(addVariableListParam, variableJToken);
            }

            log.Debug("添加完成");
        }

        /// <summary>
        /// 删除数据连接的通道变量
        /// </summary>
        /// <param name="param">字符串，数据连接ID</param>
        public void DeleteVariableList(string param)
        {
            log.Debug("删除通道变量列表...");

            log.Debug("调用数据库模块获取需要删除的通道变量列表");

            JArray variableJArray = null;

            // The string param is sent as the request body as is. variableJArray stays null if the
            // result is not a JArray, and that counts as nothing to delete.
            ServerClient.CreateRequest("/Channel/GetVariableList", param)
                .Success((variableListObject) =>
                {
                    log.Debug("数据库模块成功获取需要删除的通道变量列表");

                    variableJArray = variableListObject as JArray;
                })
                .Error((ex) =>
                {
                    log.Error(ex, "数据库模块未能成功获取需要删除的通道变量列表");
                })
                .Request();

            if (variableJArray == null || variableJArray.Count < 1)
            {
                log.Debug("删除完成");

                return;
            }

            foreach (var variableJToken in variableJArray)
            {
                // Each element is passed whole; DeleteVariable reads only its Id.
                DeleteVariable(variableJToken);
            }
            
            log.Debug("删除完成");
        }

        /// <summary>
        /// 删除通道变量
        /// </summary>
        /// <param name="param">json对象，要删除的通道变量信息</param>
        public void DeleteVariable(JToken param)
        {
            log.Debug("删除通道变量...");

            // The same Id serves as the data ID for the global variable and as the database key
            // for the variable record.
            string id = param.Value<string>("Id");

            // The global variable is removed first. The releaser only logs its failures, so the
            // database delete below still runs.
            CALVOMEXReleaser.DeleteVariable(id);

            log.Debug("调用数据库模块删除通道变量");

            ServerClient.CreateRequest("/Channel/DeleteVariable", id)
                .Success((slaveObject) =>
                {
                    log.Debug("数据库模块成功删除通道变量");
                })
                .Error((ex) =>
                {
                    log.Error(ex, "数据库模块未能成功删除通道变量");
                })
                .Request();

            log.Debug("删除完成");
        }
    }
}
