/*
 * Stores parameter record data items for a project and then links each new item to its name text,
 * its parameter references and its menus. AddItemList walks the given array and hands each element
 * to AddItem together with one shared parameter object, which supplies ParentId and FileId.
 * AddItem first asks the server to create the item record. Only when that returns a non-empty id
 * does it create the child links, each keyed by the new id as ParentId and by the caller's FileId.
 * The links go through the text reference, reference and menu services injected by their
 * registered names.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;

namespace PelmeDor.Common.GSD.Project.Service.Impl
{
    [AppService(Name = "Project.DataLinkGSDParameterRecordDataItemAService", Type = typeof(IDataLinkGSDParameterRecordDataItemAService))]
    public class DataLinkGSDParameterRecordDataItemAServiceImpl : IDataLinkGSDParameterRecordDataItemAService
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Injected client; every server step in this class is a CreateRequest on it with a path
        /// and a body, followed by Success and Error callbacks and Request().
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;
        /// <summary>
        /// Resolved by registered name, which matches the name DataLinkGSDReferenceAServiceImpl
        /// registers under, so parameter references are added through its AddReferenceList.
        /// </summary>
        [AppResource("Project.DataLinkGSDReferenceAService")]
        public IDataLinkGSDReferenceAService ReferenceService;
        [AppResource("Project.DataLinkGSDMenuAService")]
        public IDataLinkGSDMenuAService MenuService;
        [AppResource("Project.DataLinkGSDTextReferenceAService")]
        public IDataLinkGSDTextReferenceAService TextReferenceService;

        public void AddItemList(JToken addItemListParam, JArray itemJArray)
        {
            log.Debug("添加项目的GSD参数记录数据项列表...");
            // A null or empty array only logs start and end; no request is sent.
            if (itemJArray == null) goto _exitAddItemList;
            if (itemJArray.Count < 1) goto _exitAddItemList;
            foreach (JToken itemJToken in itemJArray)
            {
                // Every element gets the same addItemListParam, so all items in one call land
                // under one ParentId and FileId.
                AddItem(addItemListParam, itemJToken);
            }
        _exitAddItemList:;
            log.Debug("添加完成");
        }
        public void AddItem(JToken addItemParam, JToken itemJToken)
        {
            log.Debug("添加项目的GSD参数记录数据项...");

            #region Param
            // ParentId and FileId come from the shared parameter object; the other fields come
            // from the item element itself.
            string parameterRecordId = addItemParam.Value<string>("ParentId");
            string fileId = addItemParam.Value<string>("FileId");
            int gsdIndex = itemJToken.Value<int>("GSDIndex");
            int length = itemJToken.Value<int>("Length");
            string nameTextId = itemJToken.Value<string>("NameTextId");
            JArray referenceJArray = itemJToken["ReferenceList"] as JArray;
            JArray menuItemJArray = itemJToken["MenuItemList"] as JArray;
            #endregion
            #region 插入数据库记录
            {
                log.Debug("调用数据库模块添加项目的GSD参数记录数据项");
                // Stays null unless the Success callback receives a string; a failed request only
                // logs in the Error callback and leaves it null.
                string itemId = null;
                JToken sendDataJToken = new JObject();
                sendDataJToken["ParentId"] = parameterRecordId;
                sendDataJToken["GSDIndex"] = gsdIndex;
                sendDataJToken["Length"] = length;
                sendDataJToken["NameTextId"] = nameTextId;
                ServerClient
                .CreateRequest("/Project/GSD/Parameter/Record/Data/AddItem", sendDataJToken)
                .Success(delegate (object itemIdObject)
                {
                    log.Debug("数据库模块成功添加项目的GSD参数记录数据项");
                    itemId = itemIdObject as string;
                })
                .Error(delegate (Exception ex)
                {
                    log.Error(ex, "数据库模块未能成功添加项目的GSD参数记录数据项");
                })
                .Request();
                // The id set inside the callback is read here, after Request(). When it is null or
                // empty, no child link is created, because each one needs the new id as its
                // ParentId.
                if (string.IsNullOrEmpty(itemId))
                {
                    log.Error("无法添加项目的GSD参数记录数据项");
                    goto _exitAddItem;
                }

                #region 添加项目的GSD名称文本引用
                // The name text link is made only when the item carries a text id; a null or empty
                // NameTextId skips it.
                if (!string.IsNullOrEmpty(nameTextId))
                {
                    log.Debug("添加项目的GSD名称文本引用");
                    JToken textRebuildParam = new JObject();
                    textRebuildParam["ParentId"] = itemId;
                    textRebuildParam["FileId"] = fileId;
                    textRebuildParam["TextId"] = nameTextId;
                    TextReferenceService.AddReference(textRebuildParam);
                }
                #endregion
                #region 添加项目的GSD参数引用
                // References and menus are forwarded as whole arrays; a null or empty array is
                // skipped here, before any call.
                if ((referenceJArray != null) && (referenceJArray.Count > 0))
                {
                    JToken referenceAddParam = new JObject();
                    referenceAddParam["ParentId"] = itemId;
                    referenceAddParam["FileId"] = fileId;
                    ReferenceService.AddReferenceList(referenceAddParam, referenceJArray);
                }
                #endregion
                #region 添加项目的GSD菜单
                if ((menuItemJArray != null) && (menuItemJArray.Count > 0))
                {
                    JToken menuAddParam = new JObject();
                    menuAddParam["ParentId"] = itemId;
                    menuAddParam["FileId"] = fileId;
                    MenuService.AddMenuList(menuAddParam, menuItemJArray);
                }
                #endregion
            }
            #endregion
        _exitAddItem:;
            log.Debug("添加完成");
        }
    }
}
