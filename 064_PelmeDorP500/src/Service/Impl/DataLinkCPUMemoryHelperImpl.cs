using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using System;
using PelmeDor.Common.Service;
using PelmeDor.P500.Service;
using NLog;

namespace PelmeDor.P500.Service.Impl
{
    [AppService(Name = "DataLinkCPUMemoryHelper",
      Type = typeof(IDataLinkCPUMemoryHelper))]
    public class DataLinkCPUMemoryHelperImpl : IDataLinkCPUMemoryHelper
    {
        private static NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Set through the AppResource attribute; every memory and position request in this class
        /// goes through it.
        /// </summary>
        [AppResource] public IEventServerClient ServerClient;
        [AppResource("LOCHubMemoryPredistributionService")] public ILOCHubMemoryPredistributionService LOCService;
        /// <summary>
        /// Bound by resource name; receives a single predistribution for the M3 group.
        /// </summary>
        [AppResource("MQTTMemoryPredistributionService")] public IMQTTMemoryPredistributionService MQTTService;

        /// <summary>
        /// Returns a new JObject whose only property, PLCMBlockId, is the id of the PLC group
        /// appended under the M3 group. Any missing group id stops the method with an exception
        /// before the later steps run.
        /// </summary>
        public Newtonsoft.Json.Linq.JToken AllocMemory(string param)
        {
            log.Debug("调用内存管理模块添加控制器设备的输入内存分组");
            string iMBlockId = null;
            Newtonsoft.Json.Linq.JToken AllocIMBlockParam = new Newtonsoft.Json.Linq.JObject();
            {
                AllocIMBlockParam["DataId"] = param;
                AllocIMBlockParam["StorageArea"] = "I";
                AllocIMBlockParam["Category"] = "I";
                AllocIMBlockParam["StartIndex"] = 0UL;
                AllocIMBlockParam["Size"] = 38400UL;
                AllocIMBlockParam["MinSize"] = 38400UL;
                AllocIMBlockParam["Description"] = "控制器设备输入内存分组";
            }
            this.ServerClient.CreateRequest("/TMMM/CreateGroup", AllocIMBlockParam)
                .Success((object iMBlockIdObject) =>
                {
                    log.Debug("内存管理模块成功添加控制器设备的输入内存分组");
                    // A non-string result becomes null through the as cast and is then treated
                    // like a failed request by the check below.
                    iMBlockId = iMBlockIdObject as string;
                })
                .Error((Exception ex) =>
                {
                    log.Error(ex, "内存管理模块未能成功添加控制器设备的输入内存分组");
                })
                .Request();
            // The id is read right after Request() returns. If the Success callback has not set it
            // by then, or the request failed and was only logged, the method throws a
            // NullReferenceException with this message. That happens before any Q or M3 group is
            // requested.
            if (iMBlockId == null || iMBlockId.Length < 1)
            {
                throw new NullReferenceException("无法添加控制器设备的输入内存分组");
            }

            log.Debug("调用内存管理模块添加控制器设备的输出内存分组");
            string qMBlockId = null;
            Newtonsoft.Json.Linq.JToken AllocQMBlockParam = new Newtonsoft.Json.Linq.JObject();
            {
                AllocQMBlockParam["DataId"] = param;
                AllocQMBlockParam["StorageArea"] = "Q";
                AllocQMBlockParam["Category"] = "Q";
                AllocQMBlockParam["StartIndex"] = 0UL;
                AllocQMBlockParam["Size"] = 38400UL;
                AllocQMBlockParam["MinSize"] = 38400UL;
                AllocQMBlockParam["Description"] = "控制器设备输出内存分组";
            }
            this.ServerClient.CreateRequest("/TMMM/CreateGroup", AllocQMBlockParam)
                .Success((object qMBlockIdObject) =>
                {
                    log.Debug("内存管理模块成功添加控制器设备的输出内存分组");
                    qMBlockId = qMBlockIdObject as string;
                })
                .Error((Exception ex) =>
                {
                    log.Error(ex, "内存管理模块未能成功添加控制器设备的输出内存分组");
                })
                .Request();
            if (qMBlockId == null || qMBlockId.Length < 1)
            {
                throw new NullReferenceException("无法添加控制器设备的输出内存分组");
            }

            log.Debug("调用内存管理模块添加控制器设备的共享内存分组");
            string m3BlockId = null;
            Newtonsoft.Json.Linq.JToken AllocM3BlockParam = new Newtonsoft.Json.Linq.JObject();
            {
                AllocM3BlockParam["DataId"] = param;
                AllocM3BlockParam["StorageArea"] = "M3";
                AllocM3BlockParam["Category"] = "M3";
                AllocM3BlockParam["StartIndex"] = 0UL;
                AllocM3BlockParam["Size"] = 8192UL;
                AllocM3BlockParam["MinSize"] = 8192UL;
                AllocM3BlockParam["Description"] = "控制器设备的M3内存分组";
            }
            this.ServerClient.CreateRequest("/TMMM/CreateGroup", AllocM3BlockParam)
                .Success((object m3BlockIdObject) =>
                {
                    log.Debug("内存管理模块成功添加控制器设备的共享内存分组");
                    m3BlockId = m3BlockIdObject as string;
                })
                .Error((Exception ex) =>
                {
                    log.Error(ex, "内存管理模块未能成功添加控制器设备的共享内存分组");
                })
                .Request();

            if (m3BlockId == null || m3BlockId.Length < 1)
            {
                throw new NullReferenceException("无法添加控制器设备的共享内存分组");
            }

            AllocLOCMemory(param, iMBlockId, qMBlockId);
            AllocMQTTMemory(param, m3BlockId);
            String plcMBlockId = AllocPLCMemory(param, m3BlockId);
            //添加从站位置列表
            AddSlavePositionList(param);
            // Only the PLC group id is returned; the I, Q and M3 ids are not part of the result.
            Newtonsoft.Json.Linq.JToken ReadResult = new Newtonsoft.Json.Linq.JObject();
            ReadResult["PLCMBlockId"] = plcMBlockId;
            return ReadResult;
        }

        private void AllocLOCMemory(string dataId, string iMBlockId, string qMBlockId)
        {
            for (int i = 0; i < 16; i++)
            {
                Newtonsoft.Json.Linq.JToken iParam = new Newtonsoft.Json.Linq.JObject();
                iParam["ParentId"] = dataId;
                iParam["BlockId"] = iMBlockId;
                iParam["StorageArea"] = "I";
                this.LOCService.Predistribution(iParam);
                Newtonsoft.Json.Linq.JToken qParam = new Newtonsoft.Json.Linq.JObject();
                qParam["ParentId"] = dataId;
                qParam["BlockId"] = qMBlockId;
                qParam["StorageArea"] = "Q";
                this.LOCService.Predistribution(qParam);
            }
        }

        /// <summary>
        /// Hands the M3 group id to the MQTT service once, with the device id as parent.
        /// </summary>
        private void AllocMQTTMemory(string parentId, string mBlockId)
        {
            log.Debug("分配MQTT内存分组...");
            Newtonsoft.Json.Linq.JToken Param = new Newtonsoft.Json.Linq.JObject();
            Param["ParentId"] = parentId;
            Param["BlockId"] = mBlockId;
            this.MQTTService.Predistribution(Param);
            log.Debug("分配完成");
        }

        /// <summary>
        /// Uses AppendGroup rather than CreateGroup. ParentId here is the M3 group id, so the
        /// 8-unit PLC group is added under that group, and no StartIndex is given. Returns the new
        /// group id, or throws like the checks in AllocMemory.
        /// </summary>
        private String AllocPLCMemory(string parentId, string mBlockId)
        {
            log.Debug("调用内存管理模块添加PLC设备的内存分组");
            string plcMBlockId = null;
            Newtonsoft.Json.Linq.JToken AllocPLCMBlockParam = new Newtonsoft.Json.Linq.JObject();
            {
                AllocPLCMBlockParam["DataId"] = parentId;
                AllocPLCMBlockParam["ParentId"] = mBlockId;
                AllocPLCMBlockParam["StorageArea"] = "M3";
                AllocPLCMBlockParam["Category"] = "PLC";
                AllocPLCMBlockParam["Size"] = 8UL;
                AllocPLCMBlockParam["MinSize"] = 8UL;
                AllocPLCMBlockParam["Description"] = "PLC设备内存分组";
            }
            this.ServerClient.CreateRequest("/TMMM/AppendGroup", AllocPLCMBlockParam)
                .Success((object plcMBlockIdObject) =>
                {
                    log.Debug("内存管理模块成功添加PLC设备的内存分组");
                    plcMBlockId = plcMBlockIdObject as string;
                })
                .Error((Exception ex) =>
                {
                    log.Error(ex, "内存管理模块未能成功添加PLC设备的内存分组");
                })
                .Request();
            if (plcMBlockId == null || plcMBlockId.Length < 1)
            {
                throw new NullReferenceException("无法添加PLC设备的内存分组");
            }

            return plcMBlockId;
        }

        private void AddSlavePositionList(string param)
        {
            string parentId = param;
            log.Debug("添加从站位置列表");
            // Runs for i = 1 to 99, adding 99 positions named "1" to "99", each with a matching
            // OrderNumber.
            for (int i = 1; i < 100; i++)
            {
                Newtonsoft.Json.Linq.JToken AddSlavePositionParam = new Newtonsoft.Json.Linq.JObject();
                {
                    AddSlavePositionParam["ParentId"] = parentId;
                    AddSlavePositionParam["Name"] = i.ToString();
                    AddSlavePositionParam["Category"] = "Slave";
                    AddSlavePositionParam["OrderNumber"] = i;
                    AddSlavePositionParam["Description"] = "从站位置";
                }
                this.ServerClient.CreateRequest("/Position/AddResource", AddSlavePositionParam)
                   .Success((object _) =>
                   {
                       log.Debug("成功添加从站位置");
                   })
                   .Error((Exception ex) =>
                   {
                       // Unlike the group requests, the Error handler here raises a wrapped
                       // exception instead of only logging.
                       throw new Exception("无法添加从站位置", ex);
                   })
                   .Request();
            }
        }

        private void AllocIOSlaveMemory(string param, string iMBlockId, string qMBlockId)
        {
            string parentId = param;
            log.Debug("添加通道控制器从站输入内存分组指针列表");
            for (int i = 1; i < 16; i++)
            {
                string iPointerId = null;
                Newtonsoft.Json.Linq.JToken AddIPointerParam = new Newtonsoft.Json.Linq.JObject();
                {
                    AddIPointerParam["ParentId"] = parentId;
                    AddIPointerParam["StorageArea"] = "I";
                    AddIPointerParam["PointerType"] = "Slave";
                    AddIPointerParam["OrderNumber"] = i;
                    AddIPointerParam["Description"] = "通道控制器从站输入内存分组";
                }
                this.ServerClient.CreateRequest("/TMMM/AddPointer", AddIPointerParam)
                    .Success((object iPointerIdObject) =>
                    {
                        log.Debug("成功添加通道控制器从站输入内存分组指针");
                        iPointerId = iPointerIdObject as string;
                    })
                    .Error((Exception ex) =>
                    {
                        throw new Exception("无法添加通道控制器从站输入内存分组指针", ex);
                    })
                    .Request();

                Newtonsoft.Json.Linq.JToken AppendInBlockParam = new Newtonsoft.Json.Linq.JObject();
                {

                    AppendInBlockParam["ParentId"] = iMBlockId;
                    // The pointer id from the preceding AddPointer request becomes this group's
                    // DataId, so the pointer request must come first. If it set no id, DataId is
                    // sent as null.
                    AppendInBlockParam["DataId"] = iPointerId;
                    AppendInBlockParam["StorageArea"] = "I";
                    AppendInBlockParam["Category"] = "Slave";
                    AppendInBlockParam["Size"] = 1920UL;
                    AppendInBlockParam["Description"] = "通道控制器从站输入内存分组";
                }
                this.ServerClient.CreateRequest("/TMMM/AppendGroup", AppendInBlockParam)
                    .Success((object _) =>
                    {
                        log.Debug("成功添加通道控制器从站输入内存分组");
                    })
                    .Error((Exception ex) =>
                    {
                        throw new Exception("无法添加通道控制器从站输入内存分组", ex);
                    })
                    .Request();
            }

            log.Debug("添加通道控制器从站输出内存分组指针列表");
            for (int i = 1; i < 16; i++)
            {
                string qPointerId = null;
                Newtonsoft.Json.Linq.JToken AddQPointerParam = new Newtonsoft.Json.Linq.JObject();
                {
                    AddQPointerParam["ParentId"] = parentId;
                    AddQPointerParam["StorageArea"] = "Q";
                    AddQPointerParam["PointerType"] = "Slave";
                    AddQPointerParam["OrderNumber"] = i;
                    AddQPointerParam["Description"] = "通道控制器从站输出内存分组";
                }
                this.ServerClient.CreateRequest("/TMMM/AddPointer", AddQPointerParam)
                    .Success((object qPointerIdObject) =>
                    {
                        log.Debug("成功添加通道控制器从站输出内存分组指针");
                        qPointerId = qPointerIdObject as string;
                    })
                    .Error((Exception ex) =>
                    {
                        throw new Exception("无法添加通道控制器从站输出内存分组指针", ex);
                    })
                    .Request();

                Newtonsoft.Json.Linq.JToken AppendQBlockParam = new Newtonsoft.Json.Linq.JObject();
                {

                    // Same pairing for outputs: the Q block id is the parent and the new Q pointer
                    // id is the data id.
                    AppendQBlockParam["ParentId"] = qMBlockId;
                    AppendQBlockParam["DataId"] = qPointerId;
                    AppendQBlockParam["StorageArea"] = "Q";
                    AppendQBlockParam["Category"] = "Slave";
                    AppendQBlockParam["Size"] = 1920UL;
                    AppendQBlockParam["Description"] = "通道控制器从站输出内存分组";
                }
                this.ServerClient.CreateRequest("/TMMM/AppendGroup", AppendQBlockParam)
                    .Success((object _) =>
                    {
                        log.Debug("成功添加通道控制器从站输出内存分组");
                    })
                    .Error((Exception ex) =>
                    {
                        throw new Exception("无法添加通道控制器从站输出内存分组", ex);
                    })
                    .Request();
            }
        }
    }
}
