/*
 * Wraps each add, update and delete of Siemens PLC variables so that storage areas touched by the
 * change get flushed afterwards. Every method creates an empty StorageAreaList array and hands its
 * container to the transport variable service, which can append areas to it. If the array is
 * non-empty afterwards, a copy is sent with the ParentId to the storage area service's
 * FlushAreaList. If nothing was appended, no flush call is made. DeleteVariable first loads the
 * variable record, so it can take ParentId from it.
 */
using Mimevan.Tools;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using NLog;
using System;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Name="SessionSiemensPLCVariableService", Type=typeof(ISessionSiemensPLCVariableService))]
    public class SessionSiemensPLCVariableServiceImpl: ISessionSiemensPLCVariableService
    {
        static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource]
        public IEventServerClient ServerClient;

        [AppResource("TransportSiemensPLCVariableService")]
        public ITransportSiemensPLCVariableService VariableService;

        [AppResource("PresentationSiemensPLCStorageAreaService")]
        public IPresentationSiemensPLCStorageAreaService AreaService;

        /// <summary>
        /// Returns whatever list of invalid variables the transport service reports, unchanged, and
        /// null is passed through as is.
        /// </summary>
        public JArray AddVariableList(JToken addVariableListParam, JArray variableJArray)
        {
            log.Debug("添加西门子PLC变量列表...");

            JArray invalidVariableJArray = null;

            string parentId = addVariableListParam.Value<string>("ParentId");
            // The transport service receives this wrapper object, so areas it appends land in
            // flushAreaJArray, which is checked below.
            JToken flushAreaListParam = new JObject();
            JArray flushAreaJArray = new JArray();
            flushAreaListParam["StorageAreaList"] = flushAreaJArray;

            invalidVariableJArray = VariableService.AddVariableList(flushAreaListParam, addVariableListParam, variableJArray);

            // An empty list means the service reported no affected areas, and the flush is
            // skipped.
            if (flushAreaJArray.Count > 0)
            {
                JToken flushParam = new JObject();
                flushParam["ParentId"] = parentId;
                // The flush receives a deep copy, so it gets its own array rather than the one
                // still held by flushAreaListParam.
                flushParam["StorageAreaList"] = flushAreaJArray.DeepClone();
                AreaService.FlushAreaList(flushParam);
            }

            log.Debug("添加完成");

            return invalidVariableJArray;
        }

        /// <summary>
        /// Returns the id produced by the transport service's AddVariable and flushes reported
        /// areas in the same way as AddVariableList.
        /// </summary>
        public string AddVariable(JToken addVariableParam, JToken variableJToken)
        {
            log.Debug("添加西门子PLC变量...");

            string variableId = null;

            string parentId = addVariableParam.Value<string>("ParentId");
            JToken flushAreaListParam = new JObject();
            JArray flushAreaJArray = new JArray();
            flushAreaListParam["StorageAreaList"] = flushAreaJArray;

            variableId = VariableService.AddVariable(flushAreaListParam, addVariableParam, variableJToken);

            if (flushAreaJArray.Count > 0)
            {
                JToken flushParam = new JObject();
                flushParam["ParentId"] = parentId;
                flushParam["StorageAreaList"] = flushAreaJArray.DeepClone();
                AreaService.FlushAreaList(flushParam);
            }

            log.Debug("添加完成");

            return variableId;
        }

        /// <summary>
        /// ParentId for the flush comes from the wrapper parameter, not from the items in the list
        /// being updated.
        /// </summary>
        public void UpdateVariableList(JToken updateVariableListParam, JArray param)
        {
            log.Debug("修改西门子PLC变量列表...");

            string parentId = updateVariableListParam.Value<string>("ParentId");
            JToken flushAreaListParam = new JObject();
            JArray flushAreaJArray = new JArray();
            flushAreaListParam["StorageAreaList"] = flushAreaJArray;

            VariableService.UpdateVariableList(flushAreaListParam, param);

            if (flushAreaJArray.Count > 0)
            {
                JToken flushParam = new JObject();
                flushParam["ParentId"] = parentId;
                flushParam["StorageAreaList"] = flushAreaJArray.DeepClone();
                AreaService.FlushAreaList(flushParam);
            }
            log.Debug("修改完成");
        }

        /// <summary>
        /// The same token supplies the ParentId for the flush and the update data for the transport
        /// service.
        /// </summary>
        public void UpdateVariable(JToken param)
        {
            log.Debug("修改西门子PLC变量...");

            string parentId = param.Value<string>("ParentId");
            JToken flushAreaListParam = new JObject();
            JArray flushAreaJArray = new JArray();
            flushAreaListParam["StorageAreaList"] = flushAreaJArray;

            VariableService.UpdateVariable(flushAreaListParam, param);

            if (flushAreaJArray.Count > 0)
            {
                JToken flushParam = new JObject();
                flushParam["ParentId"] = parentId;
                flushParam["StorageAreaList"] = flushAreaJArray.DeepClone();
                AreaService.FlushAreaList(flushParam);
            }
            log.Debug("修改完成");
        }


        /// <summary>
        /// Same pattern as UpdateVariableList, with ParentId taken from the wrapper parameter.
        /// </summary>
        public void DeleteVariableList(JToken deleteVariableListParam, JArray param)
        {
            log.Debug("删除西门子PLC变量列表...");

            string parentId = deleteVariableListParam.Value<string>("ParentId");
            JToken flushAreaListParam = new JObject();
            JArray flushAreaJArray = new JArray();
            flushAreaListParam["StorageAreaList"] = flushAreaJArray;

            VariableService.DeleteVariableList(flushAreaListParam, param);

            if (flushAreaJArray.Count > 0)
            {
                JToken flushParam = new JObject();
                flushParam["ParentId"] = parentId;
                flushParam["StorageAreaList"] = flushAreaJArray.DeepClone();
                AreaService.FlushAreaList(flushParam);
            }
            log.Debug("删除完成");
        }

        /// <summary>
        /// Only an id is given, so the full record is fetched first. Both ParentId and the
        /// transport-level delete need fields from it.
        /// </summary>
        public void DeleteVariable(string param)
        {
            //param = 要删除的PLC变量id

            log.Debug("删除西门子PLC变量...");

            log.Debug("调用数据库模块获取需要删除的PLC变量");
            JToken variableJToken = null;
            // On error the callback only logs, leaving variableJToken null for the check below.
            // That check relies on the Success callback having run by the time Request returns.
            ServerClient.CreateRequest("/PLC/GetVariable", param)
                .Success(variableObject =>
                {
                    log.Debug("数据库模块成功获取需要删除的PLC变量");
                    variableJToken = variableObject as JToken;
                })
                .Error(ex =>
                {
                    log.Error(ex, "数据库模块未能成功获取需要删除的PLC变量");
                })
                .Request();
            // Stops before any deletion or flush if the record could not be loaded.
            if (variableJToken == null) { throw new NullReferenceException("无法获取需要删除的PLC变量"); }

            string parentId = variableJToken.Value<string>("ParentId");
            JToken flushAreaListParam = new JObject();
            JArray flushAreaJArray = new JArray();
            flushAreaListParam["StorageAreaList"] = flushAreaJArray;

            VariableService.DeleteVariable(flushAreaListParam, variableJToken);

            if (flushAreaJArray.Count > 0)
            {
                JToken flushParam = new JObject();
                flushParam["ParentId"] = parentId;
                flushParam["StorageAreaList"] = flushAreaJArray.DeepClone();
                AreaService.FlushAreaList(flushParam);
            }
            log.Debug("删除完成");
        }

    }
}
