/*
 * Fills in one PROFINET argument group for transport. Starting from a copy of the group token, it
 * adds the Name of the GSD parameter record data item found by the group's TGSDId. It then
 * attaches either a menu tree from the menu service or, when the group has no menu, the flat
 * argument list from the argument service. The group token is returned on every path, with
 * whatever fields were filled before an early exit.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Name = "TransportProfiNetArgumentGroupAService", Type = typeof(ITransportProfiNetArgumentGroupAService))]
    public class TransportProfiNetArgumentGroupAServiceImpl : ITransportProfiNetArgumentGroupAService
    {
        private static NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();

        [AppResource]
        public Mimevan.Tools.CSS.Local.IEventServerClient ServerClient;

        [AppResource("TransportProfiNetMenuBService")]
        public ITransportProfiNetMenuBService MenuService;

        [AppResource("PresentationProfiNetArgumentCService")]
        public IPresentationProfiNetArgumentCService ArgumentService;

        //获取PROFINET参数分组
        public JToken GetGroup(JToken param)
        {
            log.Debug("获取PROFINET参数分组...");

            //提取参数
            JToken groupJToken = param.DeepClone();
            // The group's Id becomes the ParentId for the menu and argument lookups, so stored
            // argument values are looked up under this group.
            string id = param.Value<string>("Id");
            string dataId = param.Value<string>("TGSDId");

            //调用业务模块获取GSD参数记录数据项
            log.Debug("调用业务模块获取GSD参数记录数据项");
            JToken itemSet = null;
            ServerClient.CreateRequest("/Business/Project/GSD/Parameter/Record/Data/GetItem", dataId)
                .Success((object itemObject) =>
                {
                    log.Debug("业务模块成功获取GSD参数记录数据项");
                    itemSet = itemObject as JToken;
                })
                .Error((System.Exception ex) =>
                {
                    log.Error(ex, "业务模块未能成功获取GSD参数记录数据项");
                })
                .Request();
            if (itemSet == null)
            {
                log.Error("无法获取项目的GSD参数记录数据");
                // Skipping here returns the copied group without Name, Menu or ArgumentList rather
                // than null, so GetGroupList still includes it.
                goto done;
            };

            //提取数据
            string name = itemSet.Value<string>("Name");
            groupJToken["Name"] = name;

            //获取PROFINET菜单
            log.Debug("获取PRONET菜单");
            JToken getMenuParam = new JObject();
            getMenuParam["ParentId"] = id;
            getMenuParam["TGSDId"] = dataId;
            JToken menu = MenuService.GetMenuByParentId(getMenuParam);
            // Menu and ArgumentList are exclusive: arguments are fetched only when the menu
            // service returns null.
            if (menu != null)
            {
                //增加菜单
                groupJToken["Menu"] = menu;
            }
            else
            {
                //获取PROFINET参数列表
                log.Debug("获取PROFINET参数列表");
                JToken getArgListParam = new JObject();
                getArgListParam["ParentId"] = id;
                getArgListParam["TGSDId"] = dataId;
                var argSet = ArgumentService.GetArumentListByParentId(getArgListParam);
                if (argSet == null)
                {
                    // With no arguments either, the group keeps its Name but gets neither Menu nor
                    // ArgumentList.
                    goto done;
                }
                else if (argSet.Count < 1)
                {
                    goto done;
                };

                //增加参数列表
                groupJToken["ArgumentList"] = argSet;
            };

        //完成
        done:
            log.Debug("获取完成");

            //返回
            return groupJToken;
        }
    }
}
