/*
 * Stores a project's GSD submodules through the event server client, one submodule per JSON token,
 * and then passes each stored submodule's module info, I/O data and parameter record data items to
 * their own data-link services. AddModuleList numbers the tokens in array order and calls
 * AddModule for each one. AddModule sends the submodule row first, because every child record is
 * keyed by the id that request returns. When the parent id differs from the file id, AddModule
 * also reads back the submodule's input and output lengths. It then records them as data length
 * references owned by the parent.
 */
using System;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;

namespace PelmeDor.Common.GSD.Project.Service.Impl
{
    /// <summary>
    /// 项目的GSD子模块数据连接相关服务A的实现。
    /// </summary>
    [AppService(
        Name = "Project.DataLinkGSDSubModuleAService",
        Type = typeof(IDataLinkGSDSubModuleAService)
    )]
    public class DataLinkGSDSubModuleAServiceImpl : IDataLinkGSDSubModuleAService
    {
        #region 日志组件
        /// <summary>
        /// 类型的静态日志记录器。
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();
        #endregion

        #region 应用资源
        /// <summary>
        /// 事件服务端客户端。
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;
        /// <summary>
        /// 项目的GSD模块信息数据连接相关服务A。
        /// </summary>
        [AppResource("Project.DataLinkGSDModuleInfoAService")]
        public IDataLinkGSDModuleInfoAService InfoService;
        /// <summary>
        /// 项目的GSD输入输出数据数据连接相关服务A。
        /// </summary>
        [AppResource("Project.DataLinkGSDIODataAService")]
        public IDataLinkGSDIODataAService IODataService;
        /// <summary>
        /// 项目的GSD参数记录数据项数据连接相关服务A。
        /// </summary>
        [AppResource("Project.DataLinkGSDParameterRecordDataItemAService")]
        public IDataLinkGSDParameterRecordDataItemAService ParameterRecordDataItemService;
        /// <summary>
        /// 项目的GSD数据长度引用传递相关服务B。
        /// </summary>
        [AppResource("Project.TransportGSDDataLengthReferenceBService")]
        public ITransportGSDDataLengthReferenceBService TransportDataLengthReferenceService;
        /// <summary>
        /// 项目的GSD数据长度引用数据连接相关服务A。
        /// </summary>
        [AppResource("Project.DataLinkGSDDataLengthReferenceAService")]
        public IDataLinkGSDDataLengthReferenceAService DataLinkDataLengthReferenceService;
        #endregion

        #region 功能方法
        /// <summary>
        /// 添加一个模块列表。
        /// </summary>
        /// <param name="addModuleListParam">模块列表父码信息。</param>
        /// <param name="moduleJArray">模块JSON数组。</param>
        public void AddModuleList(JToken addModuleListParam, JArray moduleJArray)
        {
            log.Debug("添加项目的GSD子模块列表...");
            // A null or empty array adds nothing; only the two debug lines are logged.
            if (moduleJArray != null)
            {
                if (moduleJArray.Count > 0)
                {
                    // The counter is written into each token before AddModule reads it back, so
                    // three tokens get OrderNumber 0, 1 and 2 in array order. Any OrderNumber the
                    // caller had set on them is overwritten.
                    int orderNumber = 0;
                    foreach (JToken moduleJToken in moduleJArray)
                    {
                        moduleJToken["OrderNumber"] = orderNumber;
                        orderNumber++;
                        this.AddModule(addModuleListParam, moduleJToken);
                    }
                }
            }
            log.Debug("添加完成");
        }
        /// <summary>
        /// 添加一个模块。
        /// </summary>
        /// <param name="addModuleParam">模块父码信息。</param>
        /// <param name="moduleJToken">模块的JSON标志，包含有其它必要的信息。</param>
        public void AddModule(JToken addModuleParam, JToken moduleJToken)
        {
            log.Debug("添加项目的GSD子模块...");
            // ParentId and FileId come from the shared parameter token, and the submodule fields
            // come from each module token.
            string parentId = addModuleParam.Value<string>("ParentId");
            string fileId = addModuleParam.Value<string>("FileId");
            string gsdId = moduleJToken.Value<string>("GSDId");
            string subModuleIdentNumber = moduleJToken.Value<string>("SubModuleIdentNumber");
            string fixedInSubSlots = moduleJToken.Value<string>("FixedInSubSlots");
            int orderNumber = moduleJToken.Value<int>("OrderNumber");
            JToken moduleInfoJToken = moduleJToken["ModuleInfo"];
            JToken ioDataJToken = moduleJToken["IOData"];
            // This stays null unless RecordDataList exists and its ParameterRecordDataItemList is
            // a JArray. The as cast turns any other token type into null, which later skips the
            // item list.
            JArray dataItemJArray = null;
            JToken recordDataJToken = moduleJToken["RecordDataList"];
            if (recordDataJToken != null)
            {
                dataItemJArray = recordDataJToken["ParameterRecordDataItemList"] as JArray;
            }
            log.Debug("调用数据库模块添加项目的GSD子模块");
            // Only the Success callback fills this, and only when the result is a string. An Error
            // callback or a non-string result leaves it null.
            string moduleId = null;
            // FileId is not part of the submodule row; it is passed only to the child services
            // below.
            JToken moduleParam = new JObject();
            moduleParam["ParentId"] = parentId;
            moduleParam["GSDId"] = gsdId;
            moduleParam["SubModuleIdentNumber"] = subModuleIdentNumber;
            moduleParam["FixedInSubSlots"] = fixedInSubSlots;
            moduleParam["OrderNumber"] = orderNumber;
            this.ServerClient
                .CreateRequest("/Project/GSD/Sub/AddModule", moduleParam)
                .Success((moduleIdObject) =>
                {
                    log.Debug("数据库模块成功添加项目的GSD子模块");
                    moduleId = moduleIdObject as string;
                })
                .Error((ex) =>
                {
                    log.Error(ex, "数据库模块未能成功添加项目的GSD子模块");
                })
                .Request();
            // Without an id no child record can be linked, so the whole child step is skipped. An
            // error is logged, and the method neither throws nor reports failure to its caller.
            if (String.IsNullOrEmpty(moduleId))
            {
                log.Error("无法添加项目的GSD子模块");
            }
            else
            {
                if (moduleInfoJToken != null)
                {
                    // Each child service receives the new submodule id as ParentId, together with
                    // the original FileId.
                    JToken infoParam = new JObject();
                    infoParam["ParentId"] = moduleId;
                    infoParam["FileId"] = fileId;
                    this.InfoService.AddInfo(infoParam, moduleInfoJToken);
                }
                if (ioDataJToken != null)
                {
                    JToken dataParam = new JObject();
                    dataParam["ParentId"] = moduleId;
                    dataParam["FileId"] = fileId;
                    this.IODataService.AddData(dataParam, ioDataJToken);
                    // Length references are added only when ParentId and FileId differ as strings.
                    // When the submodule's parent is the file itself, no references are made.
                    if (parentId != fileId)
                    {
                        int inputRefLength = 0;
                        JToken inputParam = new JObject();
                        inputParam["ParentId"] = moduleId;
                        inputParam["Category"] = "Input";
                        // The length is read after AddData has stored this submodule's I/O data,
                        // so it comes from the records just added under moduleId.
                        inputRefLength = this.TransportDataLengthReferenceService.GetLengthByCategory(inputParam);
                        JToken addInputRefParam = new JObject();
                        // The reference is owned by the parent through ParentId and points at the
                        // submodule through DataId, with OrderNumber fixed at 0. The Output
                        // reference below differs only in Category and Length.
                        addInputRefParam["ParentId"] = parentId;
                        addInputRefParam["DataId"] = moduleId;
                        addInputRefParam["Category"] = "Input";
                        addInputRefParam["Length"] = inputRefLength;
                        addInputRefParam["OrderNumber"] = 0;
                        this.DataLinkDataLengthReferenceService.AddReference(addInputRefParam);
                        int outputRefLength = 0;
                        JToken outputParam = new JObject();
                        outputParam["ParentId"] = moduleId;
                        outputParam["Category"] = "Output";
                        outputRefLength = this.TransportDataLengthReferenceService.GetLengthByCategory(outputParam);
                        JToken addOutputRefParam = new JObject();
                        addOutputRefParam["ParentId"] = parentId;
                        addOutputRefParam["DataId"] = moduleId;
                        addOutputRefParam["Category"] = "Output";
                        addOutputRefParam["Length"] = outputRefLength;
                        addOutputRefParam["OrderNumber"] = 0;
                        this.DataLinkDataLengthReferenceService.AddReference(addOutputRefParam);
                    }
                }
                // An empty item list is treated the same as a missing one.
                if (dataItemJArray != null && dataItemJArray.Count > 0)
                {
                    JToken itemParam = new JObject();
                    itemParam["ParentId"] = moduleId;
                    itemParam["FileId"] = fileId;
                    this.ParameterRecordDataItemService.AddItemList(itemParam, dataItemJArray);
                }
            }
            log.Debug("添加完成");
        }
        #endregion
    }
}
