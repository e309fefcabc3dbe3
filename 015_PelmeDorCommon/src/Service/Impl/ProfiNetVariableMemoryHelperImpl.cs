/*
 * Creates a memory variable and turns it into a global-variable address through three chained
 * requests. First it appends the variable to a memory block to get its id, then it fetches that
 * variable's absolute address as an int, and finally it asks for a generated address token from
 * that int. Each step needs the previous step's result, and a failure at any step returns null.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Name = "ProfiNetVariableMemoryHelper", Type = typeof(IProfiNetVariableMemoryHelper))]
    public class ProfiNetVariableMemoryHelperImpl : IProfiNetVariableMemoryHelper
    {
        [AppResource]
        public IEventServerClient ServerClient;

        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Returns the JToken from /CALVOMEX/GenerateAddress, which the caller reads for AddrOffset and
        /// BitOffset. Returns null if the memory variable could not be created or the address
        /// lookup failed.
        /// </summary>
        public JToken AddVariable(JToken param)
        {
            log.Debug("添加PROFINET变量的内存变量...");

            // Stays null unless the final GenerateAddress request succeeds with a JToken result.
            JToken addressJToken = null;

            string dataId = param.Value<string>("DataId");
            string mblockId = param.Value<string>("MBlockId");
            string storageArea = param.Value<string>("StorageArea");
            int size = param.Value<int>("Size");
            string description = param.Value<string>("Description");

            log.Debug("调用内存管理模块添加PROFINET变量的内存变量");
            string mVariableId = null;
            {
                JToken variableCreateParam = new JObject();
                // The memory block id becomes the parent. Category uses the same
                // "ProfiNetVariable" tag as the global-variable registration.
                variableCreateParam["ParentId"] = mblockId;
                variableCreateParam["DataId"] = dataId;
                variableCreateParam["StorageArea"] = storageArea;
                variableCreateParam["Category"] = "ProfiNetVariable";
                variableCreateParam["Size"] = size;
                variableCreateParam["Description"] = description;

                ServerClient.CreateRequest("/TMMM/AppendVariable", variableCreateParam)
                    .Success((object mVariableIdObject) =>
                    {
                        log.Debug("内存管理模块成功添加PROFINET变量的内存变量");
                        // A non-string result leaves mVariableId null, which the check below
                        // treats as failure.
                        mVariableId = mVariableIdObject as string;
                    })
                    .Error((Exception ex) =>
                    {
                        log.Error(ex, "内存管理模块未能成功添加PROFINET变量的内存变量");
                    })
                    .Request();
            }

            // Without the new memory variable's id, its address cannot be fetched.
            if (string.IsNullOrEmpty(mVariableId))
            {
                log.Error("无法获取新添加的内存变量的ID");
                log.Debug("添加完成");
                return null;
            }

            log.Debug("调用内存管理模块获取内存变量的绝对地址");
            // If the GetAbsoluteAddress request fails, null is returned and GenerateAddress is
            // not called.
            int address = 0;
            // A separate flag is needed because the int address starts at 0, and 0 alone cannot
            // distinguish success from failure.
            bool addressFound = false;
            {
                ServerClient.CreateRequest("/TMMM/Variable/GetAbsoluteAddress", mVariableId)
                    .Success((object addressObject) =>
                    {
                        log.Debug("内存管理模块成功获取内存变量的绝对地址");
                        // The cast requires the boxed result to be an int.
                        address = (int)addressObject;
                        addressFound = true;
                    })
                    .Error((Exception ex) =>
                    {
                        log.Error(ex, "内存管理模块未能成功获取内存变量的绝对地址");
                    })
                    .Request();
            }

            if (!addressFound)
            {
                log.Debug("添加完成");
                return null;
            }

            log.Debug("调用全局变量模块获取全局变量的地址");
            {
                // The int address is sent as the whole request body. A result that is not a JToken
                // leaves addressJToken null.
                ServerClient.CreateRequest("/CALVOMEX/GenerateAddress", address)
                    .Success((object addressObject) =>
                    {
                        log.Debug("全局变量模块成功获取全局变量的地址");
                        addressJToken = addressObject as JToken;
                    })
                    .Error((Exception ex) =>
                    {
                        log.Error(ex, "全局变量模块未能成功获取全局变量的地址");
                    })
                    .Request();
            }

            log.Debug("添加完成");

            return addressJToken;
        }
    }
}
