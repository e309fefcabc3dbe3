/*
 * Fetches the GSD parameter references under an Id from the event server and returns them as
 * argument objects. GetArgumentList requests the reference list, then maps each entry through
 * GetArgument. GetArgument copies the entry and adds TGSDId from its Id and Value from its
 * DefaultValue. A failed request, an empty list or no results gives null.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Name = "ProfiNetArgumentHardwareService", Type = typeof(IProfiNetArgumentHardwareService))]
    public class ProfiNetArgumentHardwareServiceImpl : IProfiNetArgumentHardwareService
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource]
        public IEventServerClient ServerClient;

        public JArray GetArgumentList(string param)
        {
            log.Debug("获取PROFINET参数列表...");

            // This is the result list, distinct from the similarly named referenceJArray below,
            // which holds the raw server reply.
            JArray refrenceJArray = null;

            do
            {
                log.Debug("调用数据库模块获取项目的GSD参数列表");
                JArray referenceJArray = null;
                // referenceJArray is read right after Request(), so it holds the reply only if
                // Success ran before Request() returned and the reply was a JArray.
                ServerClient.CreateRequest("/Project/GSD/GetReferenceList", param)
                    .Success(delegate (Object referenceListObject)
                    {
                        log.Debug("数据库模块成功获取项目的GSD参数列表");
                        referenceJArray = referenceListObject as JArray;
                    }).Error(delegate (Exception ex)
                    {
                        log.Error(ex, "数据库模块未能成功获取项目的GSD参数列表");
                    }).Request();

                if (referenceJArray == null)
                {
                    break;
                }

                if (referenceJArray.Count < 1)
                {
                    break;
                }

                refrenceJArray = new JArray();

                foreach (JToken referenceJToken in referenceJArray)
                {
                    JToken refrenceJToken = GetArgument(referenceJToken);
                    if (refrenceJToken == null)
                    {
                        continue;
                    }
                    refrenceJArray.Add(refrenceJToken);
                }
            }
            while (false);

            log.Debug("获取完成");

            if (refrenceJArray != null && refrenceJArray.Count > 0)
            {
                return refrenceJArray;
            }

            return null;
        }

        public JToken GetArgument(JToken param)
        {
            log.Debug("获取PROFINET参数...");

            // DeepClone leaves the server's entry untouched and keeps all its fields; only TGSDId
            // and Value are added or overwritten.
            JToken refrenceJToken = param.DeepClone();

            String tgsdId = param.Value<String>("Id");
            // For example, an entry with Id "p1" and DefaultValue "5" gains TGSDId "p1" and Value
            // "5".
            String value = param.Value<String>("DefaultValue");
            refrenceJToken["TGSDId"] = tgsdId;
            refrenceJToken["Value"] = value;

            log.Debug("获取完成");

            return refrenceJToken;
        }
    }
}
