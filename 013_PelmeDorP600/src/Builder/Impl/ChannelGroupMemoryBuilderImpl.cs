/*
 * Resolves the memory address of a channel group in one storage area through three chained
 * requests to the memory management module. The first gets the group's memory pointer by data id,
 * the second gets the memory group keyed by that pointer's Id and the storage area, and the third
 * gets that group's absolute address. Each step runs only if the previous one returned a token,
 * and any failure leaves the result at 0.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;

namespace PelmeDor.P600.Builder.Impl
{
    [AppService(Name = "ChannelGroupMemoryBuilder", Type = typeof(IChannelGroupMemoryBuilder))]
    public class ChannelGroupMemoryBuilderImpl : IChannelGroupMemoryBuilder
    {
        // 获取全局记录器
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource]
        public IEventServerClient ServerClient;

        public int GetAddress(JToken param)
        {
            log.Debug("获取通道分组的地址...");

            // Returned as 0 whenever any of the three requests fails or returns nothing.
            int address = 0;

            string storeArea = param.Value<string>("StorageArea");

            // 调用内存管理模块获取通道分组的内存分组指针
            log.Debug("调用内存管理模块获取通道分组的内存分组指针");
            JToken mPointerJToken = null;
            // The caller's ParentId, DataId and StorageArea are cloned and PointerType is added,
            // so the caller's token is untouched.
            JToken param2 = param.DeepClone();
            param2["PointerType"] = "ChannelGroup";
            ServerClient.CreateRequest("/TMMM/GetPointerByDataId", param2)
                .Success((mPointerObject) => {
                    log.Debug("内存管理模块成功获取通道分组的内存分组指针");
                    mPointerJToken = mPointerObject as JToken;
                })
                .Error((ex) => {
                    log.Error(ex, "内存管理模块未能成功获取通道分组的内存分组指针");
                })
                .Request();

            if (mPointerJToken == null)
            {
                log.Error("无法获取通道分组的内存分组指针");
            }
            else
            {
                string mPointerId = mPointerJToken.Value<string>("Id");

                // 调用内存管理模块获取内存分组
                log.Debug("调用内存管理模块获取通道分组的内存分组");
                JToken mBlockJToken = null;
                JToken param3 = new JObject();
                // The key is the pointer's Id, not the group's own data id, together with the
                // requested storage area.
                param3["DataId"] = mPointerId;
                param3["StorageArea"] = storeArea;
                param3["Category"] = "ChannelGroup";
                ServerClient.CreateRequest("/TMMM/GetGroupByKey", param3)
                    .Success((mBlockObject) => {
                        log.Debug("内存管理模块成功获取通道分组的内存分组");
                        mBlockJToken = mBlockObject as JToken;
                        })
                    .Error((ex) => {
                        log.Error(ex, "内存管理模块未能成功获取通道分组的内存分组");
                        })
                    .Request();

                if (mBlockJToken == null)
                {
                    log.Error("无法获取通道分组的内存分组");
                }
                else
                {
                    string id = mBlockJToken.Value<string>("Id");
                    // 调用内存管理模块获取通道分组的绝对地址
                    log.Debug("调用内存管理模块获取通道分组的绝对地址");
                    // This request's parameter is the memory group's Id string itself, not a JSON
                    // object.
                    ServerClient.CreateRequest("/TMMM/Group/GetAbsoluteAddress",id)
                        .Success((addressObject)=>{
                            log.Debug("内存管理模块成功获取通道分组的绝对地址");
                            address = (int)addressObject;
                        })
                        .Error((ex)=>{
                            log.Error(ex,"内存管理模块未能成功获取通道分组的绝对地址");
                        })
                        .Request();

                    // This is integer division, so an absolute address of 100 gives 12. It also
                    // runs when the last request failed, in which case 0 stays 0.
                    address = address / 8;
                }
            }

            log.Debug("获取完成");
            return address;
        }

    }

}
