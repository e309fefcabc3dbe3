/*
 * Produces the transport view of the PROFINET argument groups under a parent. It reads the
 * database module's group list for the caller's string. Each group is expanded through the
 * injected group service, which adds its name and either its menu tree or its argument list. An
 * empty or failed lookup yields null instead of an empty array.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Name = "TransportProfiNetArgumentGroupBService", Type = typeof(ITransportProfiNetArgumentGroupBService))]
    public class TransportProfiNetArgumentGroupBServiceImpl : ITransportProfiNetArgumentGroupBService
    {
        private static NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();

        [AppResource]
        public Mimevan.Tools.CSS.Local.IEventServerClient ServerClient;

        [AppResource("TransportProfiNetArgumentGroupAService")]
        public ITransportProfiNetArgumentGroupAService GroupService;

        //获取PROFINET参数分组列表
        public JArray GetGroupList(string param)
        {
            log.Debug("获取PROFINET参数分组列表...");

            //设置返回值
            JArray groupJArray = null;

            //调用数据库模块获取PROFINET参数分组列表
            log.Debug("调用数据库模块获取PROFINET参数分组列表");
            JArray groupSet = null;
            // This is the same route that DataLinkProfiNetArgumentGroupBServiceImpl uses for its
            // group lookup, so for the same string both see the same groups.
            ServerClient.CreateRequest("/ProfiNet/Argument/GetGroupList", param)
                .Success((object groupListObject) =>
                {
                    log.Debug("数据库模块成功获取PROFINET参数分组列表");
                    groupSet = groupListObject as JArray;
                })
                .Error((System.Exception ex) =>
                {
                    log.Error(ex, "数据库模块未能成功获取PROFINET参数分组列表");
                })
                .Request();
            // A failed call and an empty list both skip the expansion and return null.
            if (groupSet == null)
            {
                goto done;
            }
            else if (groupSet.Count < 1)
            {
                goto done;
            };

            // The array is created only after a non-empty group list; the check on the return
            // still turns a result with no groups added into null.
            groupJArray = new JArray();

            //遍历PROFINET参数分组列表
            foreach (JToken groupJToken in groupSet)
            {
                //获取PROFINET参数分组
                var group = GroupService.GetGroup(groupJToken);

                //验证PROFINET参数
                if (group != null)
                {
                    //增加数据
                    groupJArray.Add(group);
                };
            };

        //完成
        done: ;
            log.Debug("获取完成");

            //返回
            return groupJArray != null && groupJArray.Count > 0 ? groupJArray : null;
        }
    }
}
