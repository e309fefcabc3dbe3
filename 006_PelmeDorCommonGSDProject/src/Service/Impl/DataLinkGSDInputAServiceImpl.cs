/*
 * Adds an input record under a parent and fills it with data items. AddInput creates the record
 * through the database module. If data items are supplied, it passes them to the data-item service
 * with the new input as their parent. It then reads back their combined length and records a
 * data-length reference, with Category Input, that links the input to its parent. The IO data add
 * service calls this method with the IO record as the parent. The result is the input's
 * identifier, or null if creation failed.
 */
using System;
using Newtonsoft.Json.Linq;
using NLog;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;

namespace PelmeDor.Common.GSD.Project.Service.Impl
{
    [AppService(Name = "Project.DataLinkGSDInputAService", Type = typeof(IDataLinkGSDInputAService))]
    public class DataLinkGSDInputAServiceImpl: IDataLinkGSDInputAService
    {

        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource]
        public IEventServerClient ServerClient;

        [AppResource("Project.DataLinkGSDDataItemAService")]
        public IDataLinkGSDDataItemAService DataItemService;

        [AppResource("Project.TransportGSDDataLengthReferenceBService")]
        public ITransportGSDDataLengthReferenceBService TransportDataLengthReferenceService;

        [AppResource("Project.DataLinkGSDDataLengthReferenceAService")]
        public IDataLinkGSDDataLengthReferenceAService DataLinkDataLengthReferenceService;

        /// <summary>
        /// 添加GSD输入。
        /// </summary>
        /// <param name="addInputParam">添加GSD输入参数</param>
        /// <param name="inputJToken">GSD输入Json对象</param>
        /// <returns>GSD输入标识</returns>
        public string AddInput(JToken addInputParam, JToken inputJToken)
        {

            log.Debug("添加项目的GSD输入...");

            //添加GSD输入
            string inputId = null;
            do {
                string parentId = addInputParam.Value<string>("ParentId");
                string fileId = addInputParam.Value<string>("FileId");
                // If DataItemList is missing or is not an array, the as-cast yields null, and the
                // input is created without items.
                JArray itemJArray = inputJToken["DataItemList"] as JArray; //数据项列表
                    
                //调用数据库模块
                log.Debug("调用数据库模块添加项目的GSD输入");
                JToken p = new JObject();
                p["ParentId"] = parentId;
                ServerClient.CreateRequest("/Project/GSD/AddInput", p)
                .Success((inputIdObject) => {
                    log.Debug("数据库模块成功添加项目的GSD输入");
                    inputId = inputIdObject as string;
                })
                .Error((ex) => {
                    log.Error(ex, "数据库模块未能成功添加项目的GSD输入");
                })
                .Request();
                // If creation fails, no items or references are added and null is returned.
                if (String.IsNullOrEmpty(inputId)) {
                    log.Error("无法添加项目的GSD输入");
                    break;
                }

                //添加GSD数据项列表
                if ((itemJArray != null) && (itemJArray.Count > 0) ) {
                    JToken p0 = new JObject();
                    p0["ParentId"] = inputId;
                    p0["FileId"] = fileId;
                    // Each item that is added records its own length reference with this input as
                    // ParentId. That is why the items have to exist before the lookup below.
                    DataItemService.AddItemList(p0, itemJArray); //调用本地服务：添加GSD数据项列表

                    //计算数据长度
                    int dataLength = 0;
                    {
                        JToken p1 = new JObject();
                        p1["ParentId"] = inputId;
                        // The lookup is keyed only by the input's identifier, with no Category.
                        dataLength = TransportDataLengthReferenceService.GetLengthByCategory(p1);
                    }

                    //添加数据长度参照
                    {
                        JToken p2 = new JObject();
                        // When this is reached from the IO data add, parentId is the IO record,
                        // and Category Input matches the keys that service queries right
                        // afterwards.
                        p2["ParentId"] = parentId;
                        p2["DataId"] = inputId;
                        p2["Category"] = "Input";
                        p2["Length"] = dataLength;
                        p2["OrderNumber"] = 0;
                        DataLinkDataLengthReferenceService.AddReference(p2); //调用本地服务：添加数据长度参照
                    }

                }

            } while(false);

            log.Debug("添加完成");

            return inputId;
        
        }

    }
}
