/*
 * Deletes the GSD menus fetched for one key, together with their references. DeleteMenuList gets
 * the menu list from /Project/GSD/GetMenuList using the given string and calls DeleteMenu for each
 * entry. DeleteMenu removes the menu references, parameter references and text reference first,
 * and only then requests /Project/GSD/DeleteMenu for the menu itself.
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
    /// 数据链接项目的GSD菜单B服务
    /// </summary>
    [AppService(Name = "Project.DataLinkGSDMenuBService", Type = typeof(IDataLinkGSDMenuBService))]
    public class DataLinkGSDMenuBServiceImpl : IDataLinkGSDMenuBService
    {
        //日志对象
        private static NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 事件服务端客户端对象
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>
        /// 数据链接项目的GSD菜单引用B服务接口实现对象
        /// </summary>
        [AppResource(Name = "Project.DataLinkGSDMenuReferenceBService")]
        public IDataLinkGSDMenuReferenceBService MenuReferenceService;


        /// <summary>
        /// 数据链接项目的GSD参数B服务接口实现对象
        /// </summary>
        [AppResource(Name = "Project.DataLinkGSDParameterReferenceBService")]
        public IDataLinkGSDParameterReferenceBService ParameterReferenceService;

        /// <summary>
        /// 项目的GSD文本引用B服务接口实现对象
        /// </summary>
        [AppResource(Name = "Project.DataLinkGSDTextReferenceBService")]
        public IDataLinkGSDTextReferenceBService TextReferenceService;
        public void DeleteMenuList(string param)
        {
            log.Debug("删除项目的GSD菜单列表...");

            {
                log.Debug("调用数据库模块获取项目的GSD菜单列表");

                // menuJArray stays null if the request fails or returns something other than a
                // JArray. That case, like an empty list, goes straight to the final log without
                // deleting anything.
                JArray menuJArray = null;

                ServerClient.CreateRequest("/Project/GSD/GetMenuList", param)
                    .Success(menuListObject =>
                    {
                        log.Debug("数据库模块成功获取项目的GSD菜单列表");

                        menuJArray = menuListObject as JArray;
                    }).Error(ex =>
                    {
                        log.Error(ex, "数据库模块未能成功获取项目的GSD菜单列表");
                    }).Request();

                if (menuJArray == null)
                {
                    goto Finish;
                }

                if (menuJArray.Count < 1)
                {
                    goto Finish;
                }

                // Each entry needs an Id, the only field DeleteMenu reads from it.
                foreach (JToken menuJToken in menuJArray)
                {
                    DeleteMenu(menuJToken);
                }

            }

        Finish:
            log.Debug("删除完成");
        }

        public void DeleteMenu(JToken param)
        {
            log.Debug("删除项目的GSD菜单...");

            // The same menu id goes to all three reference services, so every reference is found
            // by the menu as its parent.
            string id = param.Value<string>("Id");

            // Their outcomes are not checked, so the menu delete request below is sent even if a
            // reference deletion fails.
            MenuReferenceService.DeleteReferenceList(id);

            ParameterReferenceService.DeleteReferenceList(id);

            TextReferenceService.DeleteReferenceByParentId(id);

            log.Debug("调用数据库模块删除项目的GSD菜单");

            ServerClient.CreateRequest("/Project/GSD/DeleteMenu", id)
                .Success(_ =>
                {
                    log.Debug("数据库模块成功删除项目的GSD菜单");
                }).Error(ex =>
                {
                    log.Error(ex, "数据库模块未能成功删除项目的GSD菜单");
                }).Request();

            log.Debug("删除完成");
        }
    }
}
