/*
 * Builds one PROFINET argument for display by merging a GSD argument description with the value
 * stored for it in the database module. The database row is found by the ParentId from getArgParam
 * and by the description's Id, which is sent as TGSDId. The result is a copy of the description
 * with ParentId and TGSDId added and with Id and Value replaced by the stored row's. Null is
 * returned when no stored row comes back.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Name = "PresentationProfiNetArgumentAService", Type = typeof(IPresentationProfiNetArgumentAService))]
    public class PresentationProfiNetArgumentAServiceImpl : IPresentationProfiNetArgumentAService
    {
        private static NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();

        [AppResource]
        public Mimevan.Tools.CSS.Local.IEventServerClient ServerClient;

        //获取PROFINET参数
        public JToken GetArgument(JToken getArgParam, JToken argJToken)
        {
            log.Debug("获取PROFINET参数...");

            //设置返回值
            JToken argument = null;

            //提取参数
            string parentId = getArgParam.Value<string>("ParentId");
            // In the description, Id is the GSD-side identifier; after the merge it moves to
            // TGSDId, and Id holds the database row's id.
            string id = argJToken.Value<string>("Id");

            //调用数据库模块获取PROFINET参数
            log.Debug("调用数据库模块获取PROFINET参数");
            JToken argJToken2 = null;
            JToken getArgParam2 = new JObject();
            getArgParam2["ParentId"] = parentId;
            getArgParam2["TGSDId"] = id;
            ServerClient.CreateRequest("/ProfiNet/GetArgumentByTGSDId", getArgParam2)
                .Success((object argObject2) =>
                {
                    log.Debug("数据库模块成功获取PROFINET参数");
                    argJToken2 = argObject2 as JToken;
                })
                .Error((System.Exception ex) =>
                {
                    log.Error(ex, "数据库模块未能成功获取PROFINET参数");
                })
                .Request();
            if (argJToken2 == null)
            {
                log.Error("无法获取PROFINET参数");
                // Skipping here returns null, which the list services read as "leave this argument
                // out".
                goto done;
            }

            //提取参数
            var arg2Id = argJToken2.Value<string>("Id");
            var arg2Value = argJToken2.Value<string>("Value");

            //整理参数
            argument = argJToken.DeepClone();
            argument["ParentId"] = parentId;
            argument["TGSDId"] = id;
            argument["Id"] = arg2Id;
            argument["Value"] = arg2Value;

        //完成
        done:
            log.Debug("获取完成");

            //返回
            return argument;
        }
    }
}
