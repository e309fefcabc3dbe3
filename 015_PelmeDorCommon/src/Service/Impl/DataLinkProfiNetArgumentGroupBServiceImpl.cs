/*
 * Deletes the PROFINET argument groups found for a parent, together with each group's argument
 * list. DeleteGroupList asks the database module for the groups that match the caller's string and
 * hands each group token to DeleteGroup. DeleteGroup reads the group's Id and first clears the
 * arguments stored under that Id through the injected argument-list service. Only then does it
 * delete the group record, so no arguments are left under a removed group.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Name = "DataLinkProfiNetArgumentGroupBService", Type = typeof(IDataLinkProfiNetArgumentGroupBService))]
    public class DataLinkProfiNetArgumentGroupBServiceImpl : IDataLinkProfiNetArgumentGroupBService
    {
        private static NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();

        [AppResource]
        public Mimevan.Tools.CSS.Local.IEventServerClient ServerClient;

        /// <summary>
        /// Resolved by service name; DeleteGroup uses it to remove a group's arguments before the
        /// group itself.
        /// </summary>
        [AppResource("DataLinkProfiNetArgumentBService")]
        public IDataLinkProfiNetArgumentBService ArgumentService;

        //删除PROFINET参数分组列表
        public void DeleteGroupList(string param)
        {
            log.Debug("删除PROFINET参数分组...");

            //调用数据库模块获取需要删除的PROFINET参数分组列表
            log.Debug("调用数据库模块获取需要删除的PROFINET参数分组列表");
            // Set only by the success callback. The check after Request() relies on the callback
            // having run by then. It stays null if the lookup failed or returned something other
            // than a JArray.
            var groupJArray = null as JArray;
            ServerClient.CreateRequest("/ProfiNet/Argument/GetGroupList", param)
                .Success((object groupListObject) =>
                {
                    log.Debug("数据库模块成功获取需要删除的PROFINET参数分组列表");
                    groupJArray = groupListObject as JArray;
                })
                .Error((System.Exception ex) =>
                {
                    log.Error(ex, "数据库模块未能成功获取需要删除的PROFINET参数分组列表");
                })
                .Request();
            // A failed lookup and an empty group list both end without any delete request.
            if (groupJArray == null)
            {
                goto done;
            }
            else if (groupJArray.Count < 1)
            {
                goto done;
            };

            //遍历需要删除的PROFINET参数分组列表
            foreach (JToken groupJToken in groupJArray)
            {
                //删除PROFINET参数分组
                DeleteGroup(groupJToken);
            };

        //完成
        done: ;
            log.Debug("删除完成");
        }

        //删除PROFINET参数分组
        public void DeleteGroup(JToken param)
        {
            log.Debug("删除PROFINET参数分组...");

            // The group's Id serves both as the parent key for its arguments and as the key for
            // the group delete.
            var profinetTGSDId = param.Value<string>("Id");

            //删除PROFINET参数列表
            ArgumentService.DeleteArgumentList(profinetTGSDId);

            //调用数据库模块删除PROFINET参数分组
            log.Debug("调用数据库模块删除PROFINET参数分组");
            ServerClient.CreateRequest("/ProfiNet/Argument/DeleteGroup", profinetTGSDId)
                .Success((object _) =>
                {
                    log.Debug("数据库模块成功删除PROFINET参数分组");
                })
                .Error((System.Exception ex) =>
                {
                    log.Error(ex, "数据库模块未能成功删除PROFINET参数分组");
                })
                .Request();

        //完成
        done:
            log.Debug("删除完成");
        }
    }
}
