/*
 * Moves a PROFINET variable group's memory block so that it starts at a requested offset.
 * UpdateGroup fetches the group from the database module to learn its IO type and maps Input to
 * storage area "I" and Output to "Q". It converts AddrOffset into an offset from the controller's
 * base address and compares that with the block's current StartIndex. When the two differ it moves
 * the block, reads its absolute address again, and reports success only if that address now
 * matches. Lookup failures are logged and end in false, except that a failed root-address lookup
 * throws.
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
    /// PROFINET变量分组传输层业务服务实现类。
    /// </summary>
    [AppService(Name = "TransportProfiNetVariableGroupService", Type = typeof(ITransportProfiNetVariableGroupService))]
    public class TransportProfiNetVariableGroupServiceImpl : ITransportProfiNetVariableGroupService
    {
        [AppResource]
        public IEventServerClient ServerClient;
        [AppResource("TransportProfiNetVariableGroupMemoryHelper")]
        public ITransportProfiNetVariableGroupMemoryHelper MemoryHelper;

        /// <summary>
        /// 修改PROFINET变量分组。
        /// </summary>
        /// <param name="param">服务参数。</param>
        /// <returns>服务返回。</returns>
        public bool UpdateGroup(JToken param)
        {
            log.Debug("修改PROFINET变量分组...");
            //修改PROFINET变量分组
            bool result = false;
            //获取参数
            var groupId = param.Value<string>("GroupId");
            var addrOffset = param.Value<int>("AddrOffset");
            //获取需要修改的PROFINET变量分组
            log.Debug("调用数据库模块获取需要修改的PROFINET变量分组");
            JToken groupJToken = null;
            ServerClient.CreateRequest("/ProfiNet/Variable/GetGroup", groupId)
                .Success(groupObject =>
                {
                    log.Debug("数据库模块成功获取需要修改的PROFINET变量分组");
                    groupJToken = groupObject as JToken;
                })
                .Error(ex =>
                {
                    log.Error(ex, "数据库模块未能成功获取需要修改的PROFINET变量分组");
                })
                .Request();
            if (groupJToken == null)
            {
                log.Error("无法获取需要修改的PROFINET变量分组");
            }
            else
            {
                var ioType = groupJToken.Value<string>("IOType");
                var storageArea = default(string);
                if (ioType == ProfiNetVariableIOTypeEnum.Input)
                {
                    storageArea = "I";
                }
                else if (ioType == ProfiNetVariableIOTypeEnum.Output)
                {
                    storageArea = "Q";
                }
                else
                {
                    log.Error("无法识别的PROFINET读写类型: {0}", ioType);
                }
                // Null here means the IO type was not recognised; the method then returns false
                // without touching memory.
                if (storageArea != null)
                {
                    //计算PROFINET绝对地址
                    var absoluteAddress = addrOffset * 8;
                    // Throws InvalidOperationException if the controller or its memory group
                    // cannot be resolved, and that exception is not caught here.
                    var rootAbsoluteAddress = MemoryHelper.GetRootAbsoluteAddress(storageArea);
                    // Worked example: AddrOffset 10 gives an absoluteAddress of 80; with a root
                    // address of 64 the offset is 16, which is the StartIndex the block is
                    // compared with and moved to.
                    var offset = absoluteAddress - rootAbsoluteAddress;
                    // An address below the controller's base address would give a negative start
                    // index, so it is rejected with a warning and the result stays false.
                    if (offset < 0)
                    {
                        log.Warn("PROFINET地址不合法: {0}", offset);
                    }
                    else
                    {
                        //获取PROFINET变量分组的内存分组
                        log.Debug("获取PROFINET变量分组的内存分组");
                        JToken groupParam = new JObject();
                        groupParam["DataId"] = groupId;
                        groupParam["StorageArea"] = storageArea;
                        // The group's id is used as the DataId, which is how variable-group memory
                        // blocks are keyed.
                        JToken group = MemoryHelper.GetGroup(groupParam);
                        //判断是否成功
                        if (group == null)
                        {
                            log.Error("无法获取PROFINET变量分组的内存分组");
                        }
                        else
                        {
                            var blockId = group.Value<string>("Id");
                            var startIndex = group.Value<int>("StartIndex");
                            //判断是否需要修改
                            var requireMove = startIndex != offset;
                            if (!requireMove)
                            {
                                log.Debug("PROFINET地址不需要修改");
                                // The group already stands at the address asked for: that is a success.
                                result = true;
                            }
                            else
                            {
                                //移动PROFINET变量分组的内存分组
                                log.Debug("移动PROFINET变量分组的内存分组");
                                JToken moveParam = new JObject();
                                moveParam["BlockId"] = blockId;
                                moveParam["StartIndex"] = offset;
                                // MoveGroup does not report failure, so the address read below is
                                // what decides the outcome.
                                MemoryHelper.MoveGroup(moveParam);
                                //重新获取PROFINET变量分组的内存分组的绝对地址
                                var absoluteAddress2 = MemoryHelper.GetAbsoluteAddress(blockId);
                                //判断是否成功
                                result = absoluteAddress2 == absoluteAddress;
                            }
                        }
                    }
                }
            }
            log.Debug("修改完成");
            return result;
        }

        private static Logger log = LogManager.GetCurrentClassLogger();
    }
}
