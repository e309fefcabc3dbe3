/*
 * Creates GSD menus through the event server and then attaches their text, menu and parameter
 * references through three injected reference services. AddMenuList numbers the given menus 0, 1,
 * 2 and so on, and passes each one to AddMenu with the same shared parameter, so ParentId and
 * FileId are common to the whole list. AddMenu sends /Project/GSD/AddMenu first. It adds
 * references only when that call yields a non-empty menu id, which becomes their ParentId, while
 * the list's ParentId becomes their GroupId.
 */
using System;
using System.Linq;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.GSD.Project.Service.Impl
{
    /// <summary>
    /// 数据链接项目的GSD菜单A服务
    /// </summary>
    [AppService(Name = "Project.DataLinkGSDMenuAService", Type = typeof(IDataLinkGSDMenuAService))]
    public class DataLinkGSDMenuAServiceImpl : IDataLinkGSDMenuAService
    {
        //日志对象
        private static NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 事件服务端客户端对象
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>
        /// 数据链接项目的GSD菜单引用A服务接口实现对象
        /// </summary>
        [AppResource(Name = "Project.DataLinkGSDMenuReferenceAService")]
        public IDataLinkGSDMenuReferenceAService MenuReferenceService;

        /// <summary>
        /// 数据链接项目的GSD参数接口实现对象
        /// </summary>
        [AppResource(Name = "Project.DataLinkGSDParameterReferenceAService")]
        public IDataLinkGSDParameterReferenceAService ParameterReferenceService;

        /// <summary>
        /// 项目的GSD文本引用A服务接口实现对象
        /// </summary>
        [AppResource(Name = "Project.DataLinkGSDTextReferenceAService")]
        public IDataLinkGSDTextReferenceAService TextReferenceService;
        /// <summary>
        /// A null or empty menuJArray jumps straight to the final log, so no request is sent.
        /// </summary>
        public void AddMenuList(JToken addMenuListParam, JArray menuJArray)
        {
            log.Debug("添加项目的GSD菜单列表...");

            if (menuJArray == null)
            {
                goto Finish;
            }

            if (menuJArray.Count < 1)
            {
                goto Finish;
            }

            // Each menu token is changed in place: its OrderNumber is overwritten with its
            // position, so three menus get 0, 1 and 2 whatever the caller supplied.
            int orderNumber = 0;

            foreach (JToken menuJToken in menuJArray)
            {
                menuJToken["OrderNumber"] = orderNumber;
                orderNumber += 1;

                AddMenu(addMenuListParam, menuJToken);
            }

        Finish:
            log.Debug("添加完成");
        }

        public void AddMenu(JToken addMenuParam, JToken menuJToken)
        {
            log.Debug("添加项目的GSD菜单...");

            // ParentId and FileId come from the shared parameter. The other values come from the
            // menu token, whose OrderNumber AddMenuList has just set.
            string parentId = addMenuParam.Value<string>("ParentId");
            string fileId = addMenuParam.Value<string>("FileId");

            string gsdId = menuJToken.Value<string>("GSDId");
            string nameTextId = menuJToken.Value<string>("NameTextId");
            int orderNumber = menuJToken.Value<int>("OrderNumber");

            // The as casts give null when a key is missing or holds a non-array value, and such
            // lists are skipped below.
            JArray menuReferenceList = menuJToken["MenuReferenceList"] as JArray;
            JArray parameterReferenceList = menuJToken["ParameterReferenceList"] as JArray;

            log.Debug("调用数据库模块添加项目的GSD菜单");

            // menuId is set only in the Success callback and only to a string result. A failed
            // request, a non-string result or a callback that has not run by the time Request()
            // returns all leave it null.
            string menuId = null;
            {
                JToken param = new JObject();
                param["ParentId"] = parentId;
                param["GSDId"] = gsdId;
                param["NameTextId"] = nameTextId;
                param["OrderNumber"] = orderNumber;

                ServerClient.CreateRequest("/Project/GSD/AddMenu", param)
                .Success(menuIdObject =>
                {
                    log.Debug("数据库模块成功添加项目的GSD菜单");

                    menuId = menuIdObject as string;
                }).Error(ex =>
                {
                    log.Error(ex, "数据库模块未能成功添加项目的GSD菜单");
                }).Request();
            }

            // Without a menu id no references are created, because each one needs that id as its
            // ParentId. The method still logs completion and returns normally.
            if (string.IsNullOrEmpty(menuId))
            {
                log.Error("无法添加项目的GSD菜单");
            }
            else
            {
                log.Debug("添加项目的GSD文本引用");
                {
                    // The name text reference links the new menu id to the list's FileId and the
                    // menu token's NameTextId.
                    JToken param = new JObject();

                    param["ParentId"] = menuId;
                    param["FileId"] = fileId;
                    param["TextId"] = nameTextId;

                    TextReferenceService.AddReference(param);
                }

                if (menuReferenceList != null && menuReferenceList.Count > 0)
                {
                    // Empty lists are skipped here, although the reference A services also return
                    // early on empty input.
                    JToken addMenuReferenceListParam = new JObject();

                    addMenuReferenceListParam["ParentId"] = menuId;
                    addMenuReferenceListParam["GroupId"] = parentId;

                    MenuReferenceService.AddReferenceList(addMenuReferenceListParam, menuReferenceList);
                }

                if (parameterReferenceList != null && parameterReferenceList.Count > 0)
                {
                    JToken addParameterReferenceListParam = new JObject();

                    addParameterReferenceListParam["ParentId"] = menuId;
                    addParameterReferenceListParam["GroupId"] = parentId;

                    ParameterReferenceService.AddReferenceList(addParameterReferenceListParam, parameterReferenceList);
                }
            }

            log.Debug("添加完成");
        }
    }
}
