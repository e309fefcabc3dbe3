/*
 * Creates data items and the records that depend on them. AddItemList numbers the items in array
 * order and calls AddItem for each one. AddItem stores the item through the database module and
 * gets back its identifier. It then adds a text reference if the item names a text. Next it
 * follows one of two paths. On the composite path it adds the nested bit data and reads back their
 * combined length. On the plain path it looks up the data type in the configuration module. Both
 * paths end by adding one data-length reference that links the item to its parent. The input add
 * service calls AddItemList with the new input's identifier as parent.
 */
using System;
using Newtonsoft.Json.Linq;
using NLog;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;

namespace PelmeDor.Common.GSD.Project.Service.Impl
{
    [AppService(Name = "Project.DataLinkGSDDataItemAService", Type = typeof(IDataLinkGSDDataItemAService))]
    public class DataLinkGSDDataItemAServiceImpl: IDataLinkGSDDataItemAService
    {

        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource]
        public IEventServerClient ServerClient;

        [AppResource("Project.DataLinkGSDTextReferenceAService")]
        public IDataLinkGSDTextReferenceAService TextReferenceService;

        [AppResource("Project.DataLinkGSDBitDataAService")]
        public IDataLinkGSDBitDataAService BitDataService;

        /// <summary>
        /// This service is used only to get the length of the bit data that were just added under a
        /// new item.
        /// </summary>
        [AppResource("Project.TransportGSDDataLengthReferenceBService")]
        public ITransportGSDDataLengthReferenceBService TransportDataLengthReferenceService;

        /// <summary>
        /// It receives exactly one data-length reference for each item that was created
        /// successfully, on either path.
        /// </summary>
        [AppResource("Project.DataLinkGSDDataLengthReferenceAService")]
        public IDataLinkGSDDataLengthReferenceAService DataLinkDataLengthReferenceService;

        /// <summary>
        /// 添加GSD数据项列表。
        /// </summary>
        /// <param name="addItemListParam">添加GSD数据项列表参数</param>
        /// <param name="itemJArray">GSD数据项Json数组</param>
        public void AddItemList(JToken addItemListParam, JArray itemJArray)
        {

            log.Debug("添加GSD数据项列表...");

            //添加GSD数据项
            do {
                if (itemJArray == null) {
                    break;
                }

                if (itemJArray.Count < 1) {
                    break;
                }

                // Positions are reassigned from zero in array order and overwrite any OrderNumber
                // the input carried. Three items get 0, 1 and 2. The input tokens are changed in
                // place.
                int orderNumber = 0;
                foreach (JToken itemJToken in itemJArray) {
                    itemJToken["OrderNumber"] = orderNumber;
                    ++orderNumber;
                    // The returned identifier is ignored. An item whose creation failed is
                    // skipped, leaving only the log entries.
                    AddItem(addItemListParam, itemJToken); //添加GSD数据项
                }
            } while(false);

            log.Debug("添加完成");

        }

        /// <summary>
        /// 添加GSD数据项。
        /// </summary>
        /// <param name="addItemParam">添加GSD数据项参数</param>
        /// <param name="itemJToken">GSD数据项Json对象</param>
        /// <returns>GSD数据项标识</returns>
        public string AddItem(JToken addItemParam, JToken itemJToken)
        {

            log.Debug("添加项目的GSD数据项...");

            //添加GSD数据项
            string itemId = null;
            do {
                // ParentId and FileId come from the call parameter. All other values come from the
                // item token.
                string parentId = addItemParam.Value<string>("ParentId");
                string fileId = addItemParam.Value<string>("FileId");
                string dataType = itemJToken.Value<string>("DataType");
                int length = itemJToken.Value<int>("Length");
                bool useAsBits = itemJToken.Value<bool>("UseAsBits");
                string textId = itemJToken.Value<string>("TextId");
                int orderNumber = itemJToken.Value<int>("OrderNumber");
                JArray bitDataItemJArray = itemJToken["BitDataItemList"] as JArray;

                //调用数据库模块
                log.Debug("调用数据库模块添加项目的GSD数据项");
                // FileId is not sent to the database. It only travels on to the text reference and
                // to the bit-data children.
                JToken p = new JObject();
                p["ParentId"] = parentId;
                p["DataType"] = dataType;
                p["Length"] = length;
                p["UseAsBits"] = useAsBits;
                p["TextId"] = textId;
                p["OrderNumber"] = orderNumber;
                ServerClient.CreateRequest("/Project/GSD/Data/AddItem", p)
                .Success((itemIdObject) => {
                    log.Debug("数据库模块成功添加项目的GSD数据项");
                    itemId = itemIdObject as string;
                })
                .Error((ex) => {
                    log.Error(ex, "数据库模块未能成功添加项目的GSD数据项");
                })
                .Request();
                // Without an identifier no reference could be linked, so the method stops here and
                // returns null.
                if (String.IsNullOrEmpty(itemId)) {
                    log.Error("无法添加项目的GSD数据项");
                    break;
                }

                //添加文本参照
                if (!String.IsNullOrEmpty(textId)) {
                    JToken p1 = new JObject();
                    p1["ParentId"] = itemId;
                    p1["FileId"] = fileId;
                    p1["TextId"] = textId;
                    TextReferenceService.AddReference(p1); //调用本地服务：添加文本参照
                }

                //添加数据长度参照
                if ((bitDataItemJArray != null) && (bitDataItemJArray.Count > 0) ) { //位数据列表
                    //添加GSD位数据列表
                    {
                        JToken p0 = new JObject();
                        p0["ParentId"] = itemId;
                        p0["FileId"] = fileId;
                        // The children are added first, because the length lookup below queries by
                        // this item's identifier.
                        BitDataService.AddItemList(p0, bitDataItemJArray); //调用本地服务：添加GSD位数据列表
                    }

                    //计算数据长度
                    int dataLength = 0;
                    {
                        JToken p0 = new JObject();
                        p0["ParentId"] = itemId;
                        // No Category is set here, unlike the input and output length lookups.
                        dataLength = TransportDataLengthReferenceService.GetLengthByCategory(p0);
                    }

                    //添加数据长度参照
                    {
                        JToken p0 = new JObject();
                        // The reference sits under the item's parent, with the item as DataId and
                        // the item's own position as OrderNumber.
                        p0["ParentId"] = parentId;
                        p0["DataId"] = itemId;
                        p0["Length"] = dataLength;
                        p0["OrderNumber"] = orderNumber;
                        DataLinkDataLengthReferenceService.AddReference(p0); //调用本地服务：添加数据长度参照
                    }

                }
                else { //非位数据列表
                    string dataTypeName = "UNKNOWN"; //未知数据类型名称
                    // These fallbacks stay in place when the configuration module fails or finds
                    // no match. An item with Length 2 then gets the name UNKNOWN and the size 16.
                    int dataTypeSize = length * 8; //未知数据类型大小

                    //调用配置模块获取数据类型
                    JToken dataTypeJToken = null;
                    {
                        JToken param = new JObject();
                        param["Value"] = dataType;
                        // Length is sent only when positive, so a zero-length item is looked up by
                        // its value alone.
                        if (length > 0) {
                            param["Length"] = length;
                        }
                        log.Debug("调用配置模块获取GSD数据类型");
                        ServerClient.CreateRequest("/Config/GSD/GetDataTypeByValue", param)
                        .Success((dataTypeObject) => {
                            log.Debug("配置模块成功获取GSD数据类型");
                            dataTypeJToken = dataTypeObject as JToken;
                        })
                        .Error((ex) => {
                            log.Error(ex, "配置模块未能成功获取GSD数据类型");
                        })
                        .Request();
                        // A matching type replaces both fallbacks, so the configured Size wins
                        // over Length times 8.
                        if (dataTypeJToken != null) {
                            dataTypeName = dataTypeJToken.Value<string>("Name");
                            dataTypeSize = dataTypeJToken.Value<int>("Size");
                        }
                    }

                    //添加数据长度参照
                    {
                        JToken p0 = new JObject();
                        p0["ParentId"] = parentId;
                        p0["DataId"] = itemId;
                        p0["DataType"] = dataTypeName;
                        p0["Length"] = dataTypeSize;
                        p0["OrderNumber"] = orderNumber;
                        DataLinkDataLengthReferenceService.AddReference(p0); //调用本地服务：添加数据长度参照
                    }

                }

            } while(false);

            log.Debug("添加完成");

            // The result is null when creation failed. Otherwise it is the new identifier, even if
            // a later reference step only logged an error.
            return itemId;
        
        }

    }
}
