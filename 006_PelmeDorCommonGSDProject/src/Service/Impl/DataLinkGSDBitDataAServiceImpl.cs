/*
 * Adds bit-data items under a parent record and links each new item to its length and text
 * information. AddItemList calls AddItem once per item, passing the same shared parameter every
 * time. AddItem asks the server to create the item record. Once it has the new ID, it registers a
 * one-bit BOOL data-length reference and, only when the item carries a TextId, a text reference.
 * ParentId and FileId come from the shared parameter, while BitOffset and TextId come from each
 * item.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;

namespace PelmeDor.Common.GSD.Project.Service.Impl
{
    [AppService(Name = "Project.DataLinkGSDBitDataAService", Type = typeof(IDataLinkGSDBitDataAService))]
    public class DataLinkGSDBitDataAServiceImpl : IDataLinkGSDBitDataAService
    {
        [AppResource]
        public IEventServerClient ServerClient;

        [AppResource("Project.DataLinkGSDDataLengthReferenceAService")]
        public IDataLinkGSDDataLengthReferenceAService DataLengthReferenceService;

        [AppResource("Project.DataLinkGSDTextReferenceAService")]
        public IDataLinkGSDTextReferenceAService TextReferenceService;
        #region IDataLinkGSDBitDataAService 成员实现
        /// <summary>
        /// A null or empty array does nothing. The IDs returned by AddItem are thrown away, so a
        /// failed item shows up only in the log and the loop moves on to the next one.
        /// </summary>
        public void AddItemList(JToken addItemListParam, JArray itemJArray)
        {
            log.Debug("添加项目的GSD位数据列表...");

            if ((itemJArray != null) && (itemJArray.Count > 0))
            {
                foreach (var itemJToken in itemJArray)
                {
                    AddItem(addItemListParam, itemJToken);
                }
            }

            log.Debug("添加完成");
        }

        public string AddItem(JToken addItemParam, JToken itemJToken)
        {
            log.Debug("添加项目的GSD位数据...");

            var itemId = default(string);
            var parentId = addItemParam.Value<string>("ParentId");
            var fileId = addItemParam.Value<string>("FileId");
            // BitOffset does two jobs: it is sent as the item's offset and reused below as the
            // OrderNumber of the length reference.
            var orderNumber = itemJToken.Value<int>("BitOffset");
            var textId = itemJToken.Value<string>("TextId");

            log.Debug("调用数据库模块添加项目的GSD位数据");
            var addItemJToken = new JObject();
            addItemJToken["ParentId"] = parentId;
            addItemJToken["BitOffset"] = orderNumber;
            addItemJToken["TextId"] = textId;
            // itemId is set only if the Success callback receives a string; an error or a
            // non-string result leaves it null, which the check below relies on.
            ServerClient
                .CreateRequest("/Project/GSD/Bit/Data/AddItem", addItemJToken)
                .Success(itemIdObject =>
                {
                    log.Debug("数据库模块成功添加项目的GSD位数据");
                    itemId = itemIdObject as string;
                })
                .Error(ex =>
                {
                    log.Error(ex, "数据库模块未能成功添加项目的GSD位数据");
                })
                .Request();

            // When no ID came back, both reference steps are skipped and null or empty is
            // returned.
            if (string.IsNullOrEmpty(itemId))
            {
                log.Error("无法添加项目的GSD位数据");
            }
            else
            {
                //添加数据长度参考信息
                var dataLengthReferenceParamJToken = new JObject();
                dataLengthReferenceParamJToken["ParentId"] = parentId;
                dataLengthReferenceParamJToken["DataId"] = itemId;
                dataLengthReferenceParamJToken["DataType"] = "BOOL";
                // Every bit item is recorded as a BOOL of length 1 placed at its bit offset. For
                // example, BitOffset 5 gives DataType BOOL, Length 1, OrderNumber 5, with DataId
                // set to the new item ID.
                dataLengthReferenceParamJToken["Length"] = 1;
                dataLengthReferenceParamJToken["OrderNumber"] = orderNumber;

                DataLengthReferenceService.AddReference(dataLengthReferenceParamJToken);

                if (!string.IsNullOrEmpty(textId))
                {
                    //添加文本参考信息
                    var textJToken = new JObject();
                    // The text reference hangs off the new bit item rather than the shared
                    // ParentId, while FileId still ties it to the owning file.
                    textJToken["ParentId"] = itemId;
                    textJToken["FileId"] = fileId;
                    textJToken["TextId"] = textId;

                    TextReferenceService.AddReference(textJToken);
                }
            }

            log.Debug("添加完成");
            // Returns null when the server did not create the item, so callers can detect the
            // failure.
            return itemId;
        }

        #endregion

        static private NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();
    }
}
