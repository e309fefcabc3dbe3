/*
 * Memory helper for the transport layer of PROFINET variable groups. GetRootAbsoluteAddress chains
 * three requests: it fetches the PROFINET controller from the database module, looks up the
 * controller's memory group by storage area under category "ProfiNet", and reads that group's
 * absolute address. It throws if any step produces nothing. GetGroup and GetAbsoluteAddress
 * forward to the presentation-layer memory helper, and MoveGroup sends a move request to the
 * memory-management module. The update service uses these to compare a requested address with the
 * controller's base address and to move a group.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;

namespace PelmeDor.Common.Service.Impl
{
    /// <summary>
    /// PROFINET变量分组传输层(内存辅助类)业务服务实现类。
    /// </summary>
    [AppService(Name = "TransportProfiNetVariableGroupMemoryHelper", Type = typeof(ITransportProfiNetVariableGroupMemoryHelper))]
    public class TransportProfiNetVariableGroupMemoryHelperImpl : ITransportProfiNetVariableGroupMemoryHelper
    {
        [AppResource]
        public IEventServerClient ServerClient;
        [AppResource("PresentationProfiNetVariableGroupMemoryHelper")]
        public IPresentationProfiNetVariableGroupMemoryHelper MemoryHelper;

        /// <summary>
        /// 获取PROFINET控制器设备的内存分组的绝对地址。
        /// </summary>
        /// <param name="param">服务参数。</param>
        /// <returns>服务返回。</returns>
        public int GetRootAbsoluteAddress(string param)
        {
            log.Debug("获取PROFINET控制器设备的内存分组的绝对地址...");
            //获取PROFINET控制器设备的内存分组的绝对地址
            int? addr = null;
            //获取PROFINET控制器设备
            log.Debug("调用数据库模块获取PROFINET控制器设备");
            JToken cpuJToken = null;
            // No key is sent; the controller is requested without a parameter.
            ServerClient.CreateRequest("/ProfiNet/GetCPU", null)
                .Success(cpuObject =>
                {
                    log.Debug("数据库模块成功获取PROFINET控制器设备");
                    cpuJToken = cpuObject as JToken;
                })
                .Error(ex =>
                {
                    log.Error(ex, "数据库模块未能成功获取PROFINET控制器设备");
                })
                .Request();
            if (cpuJToken == null)
            {
                log.Error("无法获取PROFINET控制器设备");
            }
            else
            {
                //获取PROFINET控制器设备的内存分组
                log.Debug("调用内存管理模块获取PROFINET控制器设备的内存分组");
                JToken mBlockJToken = null;
                var id = cpuJToken.Value<string>("Id");
                var requestParam = new JObject();
                requestParam["DataId"] = id;
                // The caller's string is used as the storage area, not as an id; the update
                // service passes "I" or "Q".
                requestParam["StorageArea"] = param;
                // Category "ProfiNet" selects the controller's memory group, unlike the
                // "ProfiNetVariableGroup" category used for variable groups.
                requestParam["Category"] = "ProfiNet";
                ServerClient.CreateRequest("/TMMM/GetGroupByKey", requestParam)
                    .Success(mBlockObject =>
                    {
                        log.Debug("内存管理模块成功获取PROFINET控制器设备的内存分组");
                        mBlockJToken = mBlockObject as JToken;
                    })
                    .Error(ex =>
                    {
                        log.Error(ex, "内存管理模块未能成功获取PROFINET控制器设备的内存分组");
                    })
                    .Request();
                if (mBlockJToken == null)
                {
                    log.Error("无法获取PROFINET控制器设备的内存分组");
                }
                else
                {
                    var blockId = mBlockJToken.Value<string>("Id");
                    log.Debug("调用内存管理模块获取PROFINET控制器设备的内存分组的绝对地址");
                    ServerClient.CreateRequest("/TMMM/Group/GetAbsoluteAddress", blockId)
                        .Success(addrObject =>
                        {
                            log.Debug("内存管理模块成功获取PROFINET控制器设备的内存分组的绝对地址");
                            addr = (int)addrObject;
                        })
                        .Error(ex =>
                        {
                            log.Error(ex, "内存管理模块未能成功获取PROFINET控制器设备的内存分组的绝对地");
                        })
                        .Request();
                }
            }
            log.Debug("获取完成");
            // Unlike the other lookups here, a failure throws, so callers never receive a base
            // address of 0 that they might subtract from.
            if (addr == null)
            {
                throw new InvalidOperationException("无法获取PROFINET控制器设备的内存分组的绝对地址");
            }
            return addr.Value;
        }

        /// <summary>
        /// 获取PROFINET变量分组(内存分组)。
        /// </summary>
        /// <param name="param">服务参数。</param>
        /// <returns>服务返回。</returns>
        public JToken GetGroup(JToken param)
        {
            // Forwards to the presentation helper, so the lookup uses category
            // "ProfiNetVariableGroup".
            return MemoryHelper.GetGroup(param);
        }

        /// <summary>
        /// 获取PROFINET变量分组的内存分组的绝对地址。
        /// </summary>
        /// <param name="param">服务参数。</param>
        /// <returns>服务返回。</returns>
        public int GetAbsoluteAddress(string param)
        {
            // Returns 0 on failure, as the presentation helper does.
            return MemoryHelper.GetAbsoluteAddress(param);
        }

        /// <summary>
        /// 移动PROFINET变量分组的内存分组。
        /// </summary>
        /// <param name="param">服务参数。</param>
        public void MoveGroup(JToken param)
        {
            log.Debug("移动PROFINET变量分组的内存分组...");
            log.Debug("调用内存管理模块修改PROFINET变量分组的内存分组");
            // The token is forwarded as is, and the update service fills in BlockId and
            // StartIndex. Success is only logged and errors are swallowed, so callers must check
            // the move themselves; UpdateGroup does this by reading the address again.
            ServerClient.CreateRequest("/TMMM/Group/Move", param)
                .Success(_ =>
                {
                    log.Debug("内存管理模块成功修改PROFINET变量分组的内存分组");
                })
                .Error(ex =>
                {
                    log.Error(ex, "内存管理模块未能成功修改PROFINET变量分组的内存分组");
                })
                .Request();
            log.Debug("移动完成");
        }

        private static Logger log = LogManager.GetCurrentClassLogger();
    }
}
