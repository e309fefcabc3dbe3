/*
 * Fetches the devices under a configuration and flattens each device's pack tree into one
 * addressed module list. GetDeviceList requests /DP/GetDeviceList with ParentId from its
 * parameter. It hands each device to GetDevice with that same parameter, whose AddrIn and AddrOut
 * are the base bit offsets, and then numbers the device by position. GetDevice loads the device's
 * packs through the pack builder and walks every pack's ModuleList. It turns bit addresses into
 * byte addresses and stores the result under the device's own ModuleList key.
 */
using System;
using NLog;
using Mimevan.Tools.App;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using PelmeDor.Common.Builder;

namespace PelmeDor.Common.Builder.Impl
{
    [AppService(Names = new[] { "DPDeviceBuilder" }, Types = new[] { typeof(IDPDeviceBuilder) })]
    public class DPDeviceBuilderImpl : IDPDeviceBuilder
    {
        private static Logger log = LogManager.GetCurrentClassLogger();
        [AppResource]
        public IEventServerClient ServerClient;
        [AppResource("DPChannelPackBuilder")]
        public IDPChannelPackBuilder PackBuilder;

        // 获取DP设备列表
        public JArray GetDeviceList(JToken param)
        {
            var parentId = param.Value<string>("ParentId");
            //调用数据库模块获取DP设备列表
            log.Debug("调用数据库模块获取DP设备列表");
            JArray deviceJArray = null;
            ServerClient.CreateRequest("/DP/GetDeviceList", parentId)
                .Success(delegate (object deviceListObject)
                 {
                     log.Debug("数据库模块成功获取DP设备列表");
                     deviceJArray = deviceListObject as JArray;
                 })
                .Error(delegate (Exception ex)
                 {
                     throw new Exception("数据库模块未能成功获取DP设备列表", ex);
                 })
                .Request();

            if (deviceJArray != null && deviceJArray.Count > 0)
            {
                var deviceCount = deviceJArray.Count;
                for (var i = 0; i < deviceCount; i++)
                {
                    var deviceJToken = deviceJArray[i];
                    //获取分组
                    GetDevice(param, deviceJToken);
                    // OrderNumber is the zero-based position in the server's order, set after the
                    // device has been filled.
                    deviceJToken["OrderNumber"] = i;
                }
                return deviceJArray;
            }
            else
            {
                return null;
            }


        }

        // 获取DP设备
        public JToken GetDevice(JToken getDeviceParam, JToken param)
        {
            // getDeviceParam is the list request parameter that carries the base offsets; param is
            // the device token that is filled and returned.
            var addrIn = getDeviceParam.Value<int>("AddrIn");
            var addrOut = getDeviceParam.Value<int>("AddrOut");
            var id = param.Value<string>("Id");
            //获取分组列表
            var packJArray = PackBuilder.GetPackList(id);
            if (packJArray != null && packJArray.Count > 0)
            {
                var moduleJArray = new JArray();
                // index runs across all packs, so a module's OrderNumber is unique within the
                // device, not within its pack.
                var index = 0;
                foreach (var packJToken in packJArray)
                {   
                    //模块列表
                    var m_packJArray = packJToken["ModuleList"] as JArray;
                    if (m_packJArray != null && m_packJArray.Count > 0)
                    {
                        foreach (var m_packJToken in m_packJArray)
                        {
                            //计算模块字节地址
                            var inputAddress = m_packJToken.Value<int>("InputAddress");
                            var outputAddress = m_packJToken.Value<int>("OutputAddress");
                            var ioType = m_packJToken.Value<string>("IOType");

                            // Only the address that matches the module's IOType gets the base
                            // offset; the other one is divided as stored. Example: with AddrIn 16
                            // and InputAddress 5 on an input module, (16 + 5) / 8 gives byte 2.
                            switch (ioType)
                            {
                                case DPChannelIOTypeEnum.InputTypeStr:
                                    inputAddress = addrIn + inputAddress;
                                    break;
                                case DPChannelIOTypeEnum.OutputTypeStr:
                                    outputAddress = addrOut + outputAddress;
                                    break;
                                default:
                                    break;
                            }
                            // Integer division truncates, so bit offsets 0 to 7 all map to byte 0.
                            inputAddress = inputAddress / 8;
                            outputAddress = outputAddress / 8;
                            m_packJToken["AddrIn"] = inputAddress;
                            m_packJToken["AddrOut"] = outputAddress;
                            m_packJToken["OrderNumber"] = index;
                            index++;
                            moduleJArray.Add(m_packJToken);
                        }
                    }
                }
                // A device whose packs hold no modules gets an empty ModuleList; a device with no
                // packs gets no ModuleList key.
                param["ModuleList"] = moduleJArray;
            }
            return param;
        }
    }
}
