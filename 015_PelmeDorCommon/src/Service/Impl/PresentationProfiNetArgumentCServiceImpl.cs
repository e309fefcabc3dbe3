/*
 * Collects the PROFINET arguments of a parameter group. The business module's GetReferenceList
 * route supplies the GSD argument references for the TGSDId. The injected argument service merges
 * each reference with its stored value under the given ParentId. The flow matches
 * PresentationProfiNetArgumentBServiceImpl except for the route, and the group transport service
 * calls this one when a group has no menu. Unmatched references are skipped, and an empty result
 * becomes null.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Name = "PresentationProfiNetArgumentCService", Type = typeof(IPresentationProfiNetArgumentCService))]
    public class PresentationProfiNetArgumentCServiceImpl : IPresentationProfiNetArgumentCService
    {
        private static NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();

        [AppResource]
        public Mimevan.Tools.CSS.Local.IEventServerClient ServerClient;

        [AppResource("PresentationProfiNetArgumentAService")]
        public IPresentationProfiNetArgumentAService ArgumentService;

        //获取PROFINET参数列表
        public JArray GetArumentListByParentId(JToken param)
        {
            log.Debug("获取PROFINET参数列表...");

            //设置返回值
            JArray argJArray = null;

            //提取参数
            string parentId = param.Value<string>("ParentId");
            string dataId = param.Value<string>("TGSDId");

            //调用业务模块获取项目的GSD参数列表
            log.Debug("调用业务模块获取项目的GSD参数列表");
            JArray argSet = null;
            // The lookup is keyed by TGSDId only; ParentId is passed on to the argument service
            // for each reference.
            ServerClient.CreateRequest("/Business/Project/GSD/GetReferenceList", dataId)
                .Success((object argListObject) =>
                {
                    log.Debug("业务模块成功获取项目的GSD参数列表");
                    argSet = argListObject as JArray;
                })
                .Error((System.Exception ex) =>
                {
                    log.Error(ex, "业务模块未能成功获取项目的GSD参数列表");
                })
                .Request();
            // A failed call and an empty list both return null.
            if (argSet == null)
            {
                goto done;
            }
            else if (argSet.Count < 1)
            {
                goto done;
            };

            //整理参数
            argJArray = new JArray();
            // This parameter is shared by every GetArgument call in the loop. Only its ParentId
            // affects the lookup; the reference token supplies the TGSDId.
            JToken getArgParam = new JObject();
            getArgParam["ParentId"] = parentId;

            //遍历项目的GSD参数列表
            foreach (JToken argInfoJToken in argSet)
            {
                //获取PROFINET参数
                var arg = ArgumentService.GetArgument(getArgParam, argInfoJToken);

                //验证返回
                if (arg != null)
                {
                    //增加数据
                    argJArray.Add(arg);
                };
            };

        //完成
        done:
            log.Debug("获取完成");

            //返回
            return argJArray != null && argJArray.Count > 0 ? argJArray : null;
        }
    }
}
