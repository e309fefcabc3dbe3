/*
 * Adds PROFINET argument records to the project through the event server client, sending one
 * AddArgument request per record. AddArgumentList uses the caller's records, or when none are
 * given asks the hardware module for the list keyed by the caller's TGSDId. It then passes the
 * same addArgListParam to AddArgument for each record. AddArgument resolves a missing record data
 * ID from the GSD reference at the record's byte and bit offsets, falls back to the record's
 * default value, and sends the add request. Each remote result is read only after Request()
 * returns.
 */
using System;
using System.Linq;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;

namespace PelmeDor.Common.Service.Impl
{
    /// <summary>
    /// Registered as DataLinkProfiNetArgumentAService; the group service injects it by that name to
    /// add the arguments under each group it creates.
    /// </summary>
    [AppService(Name = "DataLinkProfiNetArgumentAService", Type = typeof(IDataLinkProfiNetArgumentAService))]
    public class DataLinkProfiNetArgumentAServiceImpl : IDataLinkProfiNetArgumentAService
    {
        // 通信客户端
        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>
        /// 添加参数列表
        /// </summary>
        /// <param name="addArgListParam">添加参数列表的参数</param>
        /// <param name="argJArray">参数记录列表</param>
        public void AddArgumentList(JToken addArgListParam, JArray argJArray)
        {
            log.Debug("添加PROFINET参数列表...");
            // A null or empty list counts as not supplied and is replaced by the hardware list; if
            // that request fails or returns something other than a JArray, argJArray stays null
            // and nothing is added.
            if (argJArray == null || argJArray.Count < 1)
            {
                var tGsdDataId = addArgListParam.Value<string>("TGSDId"); // GSD数据ID
                log.Debug("调用硬件模块获取PROFINET参数列表");
                ServerClient.CreateRequest("/Hardware/ProfiNet/GetArgumentList", tGsdDataId)
                    .Success(groupListObject =>
                    {
                        log.Debug("硬件模块成功获取PROFINET参数列表");
                        argJArray = groupListObject as JArray;
                    })
                    .Error(ex =>
                    {
                        log.Error(ex, "硬件模块未能成功获取PROFINET参数列表");
                    })
                    .Request(); // 发送请求
            }
            // The guard is repeated after the fetch because the fetched list may itself be null or
            // empty.
            if (argJArray != null && argJArray.Count > 0)
            {
                foreach (var argJToken in argJArray)
                {
                    AddArgument(addArgListParam, argJToken); // 添加参数
                }
            }
            log.Debug("添加完成");
        }

        /// <summary>
        /// 添加参数
        /// </summary>
        /// <param name="addArgParam">添加参数的参数</param>
        /// <param name="argJToken">参数记录</param>
        public void AddArgument(JToken addArgParam, JToken argJToken)
        {
            log.Debug("添加PROFINET参数...");
            // ParentId and TGSDId come from the call parameter and are shared by every record in a
            // list, while TGSDId on the record is the record's own data ID.
            var pid = addArgParam.Value<string>("ParentId"); // PID
            var tGsdDataId = addArgParam.Value<string>("TGSDId"); // GSD数据ID
            var dataId = argJToken.Value<string>("TGSDId"); // 数据ID
            var byOfsJToken = argJToken.Value<int>("ByteOffset"); // 字节偏移量
            var bitOfsJToken = argJToken.Value<int>("BitOffset"); // 位偏移量
            string value = argJToken.Value<string>("Value"); // 数值
            // 获取GSD数据ID
            if (string.IsNullOrEmpty(dataId))
            {
                log.Debug("调用数据库模块获取GSD参考");
                JToken referenceJToken = null;
                JToken oJParam = new JObject();
                oJParam["ParentId"] = tGsdDataId;
                oJParam["ByteOffset"] = byOfsJToken.ToString();
                oJParam["BitOffset"] = bitOfsJToken.ToString();
                ServerClient.CreateRequest("/Project/GSD/GetReferenceByOffset", oJParam)
                    .Success(referenceObject =>
                    {
                        log.Debug("数据库模块成功获取GSD参考");
                        referenceJToken = referenceObject as JToken;
                    })
                    .Error(ex =>
                    {
                        log.Error(ex, "数据库模块未能成功获取GSD参考");
                    })
                    .Request(); // 发送请求
                if (referenceJToken == null)
                {
                    log.Error("无法获取GSD参考");
                    log.Debug("添加完成");
                    return;
                }
                else
                {
                    dataId = referenceJToken.Value<string>("Id");
                }
            }
            // 获取默认数值
            if (string.IsNullOrEmpty(value))
            {
                value = argJToken.Value<string>("DefaultValue"); // 默认数值
            }
            // 发送请求
            log.Debug("调用数据库模块添加PROFINET参数");
            // Unlike the lookup above, the offsets are sent here as numbers.
            JToken addParam = new JObject(); // 添加参数的参数
            addParam["ParentId"] = pid;
            addParam["TGSDId"] = dataId;
            addParam["ByteOffset"] = byOfsJToken;
            addParam["BitOffset"] = bitOfsJToken;
            addParam["Value"] = value;
            ServerClient.CreateRequest("/ProfiNet/AddArgument", addParam)
                .Success(_ =>
                {
                    log.Debug("数据库模块成功添加PROFINET参数");
                })
                .Error(ex =>
                {
                    log.Error(ex, "数据库模块未能成功添加PROFINET参数");
                })
                .Request(); // 发送请求
            log.Debug("添加完成");
        }

        private static NLog.Logger log = LogManager.GetCurrentClassLogger();
    }
}
