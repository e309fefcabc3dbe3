/*
 * Builds the list of PROFINET parameter groups for one GSD entry. GetGroupList asks the event
 * server for the record data items under param, then turns each item into a group with GetGroup.
 * GetGroup copies the item's Id and GSDIndex and attaches the argument list that ArgService
 * returns for that Id. A failed request, an empty reply or no groups gives null, not an empty
 * array.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Name = "ProfiNetArgumentGroupHardwareService", Type = typeof(IProfiNetArgumentGroupHardwareService))]
    public class ProfiNetArgumentGroupHardwareServiceImpl : IProfiNetArgumentGroupHardwareService
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource]
        public IEventServerClient ServerClient;

        [AppResource("ProfiNetArgumentHardwareService")]
        public IProfiNetArgumentHardwareService ArgService;

        public JArray GetGroupList(string param)
        {
            log.Debug("获取PROFINET参数分组列表...");

            JArray groupJArray = null;

            // The do/while(false) block runs once, and its breaks skip straight to the final log
            // and null check.
            do
            {
                log.Debug("调用数据库模块获取项目的GSD参数记录数据项列表");
                JArray itemJArray = null;
                // itemJArray is read right after Request(), so it is set only if the Success
                // callback ran before Request() returned; an error or a reply that is not a JArray
                // leaves it null.
                ServerClient.CreateRequest("/Project/GSD/Parameter/Record/Data/GetItemList", param)
                    .Success(delegate (Object itemListObject)
                    {
                        log.Debug("数据库模块成功获取项目的GSD参数记录数据项列表");
                        itemJArray = itemListObject as JArray;
                    }).Error(delegate (Exception ex)
                    {
                        log.Error(ex, "数据库模块未能成功获取项目的GSD参数记录数据项列表");
                    }).Request();

                if (itemJArray == null)
                {
                    break;
                }

                if (itemJArray.Count < 1)
                {
                    break;
                }

                groupJArray = new JArray();

                foreach (JToken itemJToken in itemJArray)
                {
                    JToken groupJToken = GetGroup(itemJToken);
                    if (groupJToken == null)
                    {
                        continue;
                    }
                    groupJArray.Add(groupJToken);
                }
            }
            while (false);

            log.Debug("获取完成");

            if (groupJArray != null && groupJArray.Count > 0)
            {
                return groupJArray;
            }

            return null;
        }

        public JToken GetGroup(JToken param)
        {
            log.Debug("获取PROFINET参数分组...");

            // The group is a new object, so only TGSDId, GSDIndex and, when present, ArgumentList
            // are carried; other fields of the item are dropped.
            JToken groupJToken = new JObject();

            String tgsdId = param.Value<String>("Id");
            // For example, an item with Id "x" and GSDIndex 3 gives a group with TGSDId "x" and
            // GSDIndex 3.
            int gsdIndex = param.Value<int>("GSDIndex");
            groupJToken["TGSDId"] = tgsdId;
            groupJToken["GSDIndex"] = gsdIndex;

            // When ArgService returns null or no entries, the ArgumentList key is left out
            // entirely rather than set to an empty array.
            JArray refrenceJArray = ArgService.GetArgumentList(tgsdId);
            if (refrenceJArray != null && refrenceJArray.Count > 0)
            {
                groupJToken["ArgumentList"] = refrenceJArray;
            }

            log.Debug("获取完成");

            return groupJToken;
        }
    }
}
