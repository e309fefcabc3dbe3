/*
 * Wraps each add, update and delete of PLC variables so that any storage areas the variable
 * service reports as affected are flushed afterwards. Every method builds a fresh JObject holding
 * an empty StorageAreaList array and hands it to the matching VariableService call. It then checks
 * that same array instance: Newtonsoft stores a parentless JArray by reference, so entries the
 * callee appends through param["StorageAreaList"] show up in storageAreaJArray. If the list is
 * non-empty, a copy goes with ParentId to AreaService.FlushAreaList; if it is empty, no flush is
 * sent. DeleteVariable first fetches the stored variable over the event bus and takes ParentId
 * from it rather than from the caller.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Type = typeof(ISessionMitsubishiPLCVariableService), Name = "SessionMitsubishiPLCVariableService")]
    public class SessionMitsubishiPLCVariableServiceImpl : ISessionMitsubishiPLCVariableService
    {
        // 日志
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>
        /// Every method below passes this service a param whose StorageAreaList this class reads
        /// back after the call returns.
        /// </summary>
        [AppResource("TransportMitsubishiPLCVariableService")]
        public ITransportMitsubishiPLCVariableService VariableService;

        [AppResource("PresentationMitsubishiPLCStorageAreaService")]
        public IPresentationMitsubishiPLCStorageAreaService AreaService;

        /// <summary>
        /// 添加三菱PLC变量列表
        /// </summary>
        public JArray AddVariableList(JToken addVariableListParam, JArray variableJArray)
        {
            log.Debug("添加三菱PLC变量列表...");

            // 返回值
            JArray res = null;

            // 参数
            string parentId = addVariableListParam.Value<string>("ParentId");

            // 变量
            JToken param = new JObject();
            // Kept as a separate reference so its Count can be checked after the call; assigning a
            // new, parentless JArray to a property stores this same instance rather than a copy.
            JArray storageAreaJArray = new JArray();
            param["StorageAreaList"] = storageAreaJArray;

            // 添加变量
            res = VariableService.AddVariableList(param, addVariableListParam, variableJArray);

            // 刷新变量
            if (storageAreaJArray.Count > 0)
            {
                JToken flushParam = new JObject();
                flushParam["ParentId"] = parentId;
                // DeepClone gives the flush request its own array, detached from param, which
                // still owns the original.
                flushParam["StorageAreaList"] = storageAreaJArray.DeepClone();
                AreaService.FlushAreaList(flushParam);
            }

            log.Debug("添加完成");

            // Returned exactly as VariableService produced it, whether or not a flush ran.
            return res;
        }

        /// <summary>
        /// 添加三菱PLC变量
        /// </summary>
        public string AddVariable(JToken addVariableParam, JToken variableJToken)
        {
            log.Debug("添加三菱PLC变量...");

            // 返回值
            string res = null;

            // 参数
            string parentId = addVariableParam.Value<string>("ParentId");

            // 变量
            JToken param = new JObject();
            // Same output-slot pattern as AddVariableList; if the list is still empty after the
            // call, no flush request is sent.
            JArray storageAreaJArray = new JArray();
            param["StorageAreaList"] = storageAreaJArray;

            // 添加变量
            res = VariableService.AddVariable(param, addVariableParam, variableJToken);

            // 刷新变量
            if (storageAreaJArray.Count > 0)
            {
                JToken flushParam = new JObject();
                flushParam["ParentId"] = parentId;
                flushParam["StorageAreaList"] = storageAreaJArray.DeepClone();
                AreaService.FlushAreaList(flushParam);
            }

            log.Debug("添加完成");

            //返回
            return res;
        }

        /// <summary>
        /// 修改三菱PLC变量列表
        /// </summary>
        public void UpdateVariableList(JToken updateVariableListParam, JArray param)
        {
            // Only ParentId is taken from updateVariableListParam; the variables to update come
            // from param, which is passed through untouched.
            log.Debug("修改三菱PLC变量列表...");

            // 参数
            string parentId = updateVariableListParam.Value<string>("ParentId");

            // 变量
            JToken myParam = new JObject();
            JArray storageAreaJArray = new JArray();
            myParam["StorageAreaList"] = storageAreaJArray;

            // 修改变量
            VariableService.UpdateVariableList(myParam, param);

            // 刷新变量
            if (storageAreaJArray.Count > 0)
            {
                JToken flushParam = new JObject();
                flushParam["ParentId"] = parentId;
                flushParam["StorageAreaList"] = storageAreaJArray.DeepClone();
                AreaService.FlushAreaList(flushParam);
            }

            log.Debug("修改完成");
        }

        /// <summary>
        /// 修改三菱PLC变量
        /// </summary>
        public void UpdateVariable(JToken param)
        {
            // The single param both supplies ParentId for the flush and is passed through as the
            // variable to update.
            log.Debug("修改三菱PLC变量...");

            // 参数
            string parentId = param.Value<string>("ParentId");

            // 变量
            JToken myParam = new JObject();
            JArray storageAreaJArray = new JArray();
            myParam["StorageAreaList"] = storageAreaJArray;

            // 修改变量
            VariableService.UpdateVariable(myParam, param);

            // 刷新变量
            if (storageAreaJArray.Count > 0)
            {
                JToken flushParam = new JObject();
                flushParam["ParentId"] = parentId;
                flushParam["StorageAreaList"] = storageAreaJArray.DeepClone();
                AreaService.FlushAreaList(flushParam);
            }

            log.Debug("修改完成");
        }

        /// <summary>
        /// 删除三菱PLC变量列表
        /// </summary>
        public void DeleteVariableList(JToken deleteVariableListParam, JArray param)
        {
            log.Debug("删除三菱PLC变量列表...");

            // 参数
            string parentId = deleteVariableListParam.Value<string>("ParentId");

            // 变量
            JToken myParam = new JObject();
            // Only ParentId is read from deleteVariableListParam; param carries the variables
            // handed to the delete.
            JArray storageAreaJArray = new JArray();
            myParam["StorageAreaList"] = storageAreaJArray;

            // 删除变量
            VariableService.DeleteVariableList(myParam, param);

            // 刷新变量
            if (storageAreaJArray.Count > 0)
            {
                JToken flushParam = new JObject();
                flushParam["ParentId"] = parentId;
                flushParam["StorageAreaList"] = storageAreaJArray.DeepClone();
                AreaService.FlushAreaList(flushParam);
            }

            log.Debug("删除完成");
        }

        /// <summary>
        /// 删除三菱PLC变量
        /// </summary>
        public void DeleteVariable(string param)
        {
            log.Debug("删除三菱PLC变量...");

            // 调用数据库服务获取变量
            log.Debug("调用数据库模块获取需要删除的PLC变量");
            // Tested right after Request, so the Success callback is expected to have run by the
            // time Request returns; an error, or a result that is not a JToken, leaves this null.
            JToken variableJToken = null;
            this.ServerClient.CreateRequest("/PLC/GetVariable", param)
                .Success((variableObject) =>
                {
                    log.Debug("数据库模块成功获取需要删除的PLC变量");
                    variableJToken = variableObject as JToken;
                })
                .Error((Exception ex) =>
                {
                    log.Error(ex, "数据库模块未能成功获取需要删除的PLC变量");
                })
                .Request();

            // 判断变量是否存在
            if (variableJToken == null)
            {
                // Aborts before any delete or flush when the variable could not be fetched.
                throw new NullReferenceException("无法获取需要删除的PLC变量");
            }

            // 参数
            string parentId = variableJToken.Value<string>("ParentId");

            // 变量
            JToken myParam = new JObject();
            // ParentId was read from the stored variable, so the flush targets the parent the
            // variable is recorded under.
            JArray storageAreaJArray = new JArray();
            myParam["StorageAreaList"] = storageAreaJArray;

            // 删除变量
            VariableService.DeleteVariable(myParam, variableJToken);

            // 刷新变量
            if (storageAreaJArray.Count > 0)
            {
                JToken flushParam = new JObject();
                flushParam["ParentId"] = parentId;
                flushParam["StorageAreaList"] = storageAreaJArray.DeepClone();
                AreaService.FlushAreaList(flushParam);
            }

            log.Debug("删除完成");
        }
    }
}
