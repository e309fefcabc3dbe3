/*
 * Removes all menu references for one key with a single /Project/GSD/Menu/DeleteReferenceList
 * request, passing the caller's string unchanged. DeleteMenu in the menu B service supplies a menu
 * id here.
 */
using System;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.GSD.Project.Service.Impl
{
    /// <summary>
    /// 数据链接项目的GSD菜单引用B服务
    /// </summary>
    [AppService(Name = "Project.DataLinkGSDMenuReferenceBService", Type = typeof(IDataLinkGSDMenuReferenceBService))]
    public class DataLinkGSDMenuReferenceBServiceImpl : IDataLinkGSDMenuReferenceBService
    {
        //日志对象
        private static NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 事件服务端客户端对象
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;
        public void DeleteReferenceList(string param)
        {
            log.Debug("删除项目的GSD菜单引用列表...");

            log.Debug("调用数据库模块删除项目的GSD菜单引用列表");

            // Success and failure both end in a normal return. A failure shows up only in the
            // error log, and nothing is reported back to the caller.
            ServerClient.CreateRequest("/Project/GSD/Menu/DeleteReferenceList", param)
                .Success(_ =>
                {
                    log.Debug("数据库模块成功删除项目的GSD菜单引用列表");
                }).Error(ex =>
                {
                    log.Error(ex, "数据库模块未能成功删除项目的GSD菜单引用列表");
                }).Request();

            log.Debug("删除完成");
        }
    }
}
