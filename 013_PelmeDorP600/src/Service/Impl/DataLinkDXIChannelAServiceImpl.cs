/*
 * Creates one digital input channel of a DX module in three chained steps. It stores the channel
 * through the database request, reserves its memory variable through the memory helper, and
 * registers its global variable through the CALVOMEX helper with the offsets that came back. Names
 * and descriptions are numbered by NameNumber when the caller supplies it, otherwise by
 * OrderNumber, and use the CHI and Input Channel forms. The channel ID from the database is the
 * DataId of both later steps, and the method returns that ID, or null when the database step
 * yields none.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using NLog;
using System;
using System.Text;
using System.Windows;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace PelmeDor.P600.Service.Impl
{
    [AppService(Name = "DataLinkDXIChannelAService", Type = typeof(IDataLinkDXIChannelAService))]
    public class DataLinkDXIChannelAServiceImpl : IDataLinkDXIChannelAService
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource]
        public IEventServerClient ServerClient;
        [AppResource("DataLinkChannelAMemoryHelper")]
        public IDataLinkChannelAMemoryHelper MemoryHelper;
        [AppResource("DataLinkChannelATGVMHelper")]
        public IDataLinkChannelATGVMHelper CALVOMEXHelper;

        /// <summary>
        /// addChannelParam is the input template built by the DX module service, with NameNumber
        /// added; channelJToken is one entry of the module's channel array.
        /// </summary>
        public string AddChannel(JToken addChannelParam, JToken channelJToken)
        {
            log.Debug($"添加DX输入通道...");

            string channelId = null;

            string parentId = addChannelParam.Value<string>(nameof(IDLCAddChannelParam.ParentId));
            string name = addChannelParam.Value<string>(nameof(IDLCAddChannelParam.Name));
            string description = addChannelParam.Value<string>(nameof(IDLCAddChannelParam.Description));
            string moduleType = addChannelParam.Value<string>(nameof(IDLCAddChannelParam.ModuleType));
            string signalType = addChannelParam.Value<string>(nameof(IDLCAddChannelParam.SignalType));
            string ioType = addChannelParam.Value<string>(nameof(IDLCAddChannelParam.IOType));
            string storageArea = addChannelParam.Value<string>(nameof(IDLCAddChannelParam.StorageArea));
            string ggroupId = addChannelParam.Value<string>(nameof(IDLCAddChannelParam.GGroupId));
            string ggroupName = addChannelParam.Value<string>(nameof(IDLCAddChannelParam.GGroupName));
            string mblockId = addChannelParam.Value<string>(nameof(IDLCAddChannelParam.MBlockId));
            // Read with as, so a missing key, or a value that is an object or array, leaves this
            // null, and OrderNumber is used instead.
            JValue nameNumberJValue = addChannelParam[nameof(IDLCAddChannelParam.NameNumber)] as JValue;

            string channelName = channelJToken.Value<string>(nameof(IDLCChannelParam.Name));
            string dataType = channelJToken.Value<string>(nameof(IDLCChannelParam.DataType));
            string channelType = channelJToken.Value<string>(nameof(IDLCChannelParam.ChannelType));
            bool opc = channelJToken.Value<bool>(nameof(IDLCChannelParam.OPC));
            int orderNumber = channelJToken.Value<int>(nameof(IDLCChannelParam.OrderNumber));
            // signalNumber drives the name and description, while OrderNumber is still what the
            // database stores.
            int signalNumber = orderNumber;
            if(nameNumberJValue != null)
            {
                signalNumber = nameNumberJValue.Value<int>();
            }
            string channelDescription = channelJToken.Value<string>(nameof(IDLCChannelParam.Description));
            // With NameNumber 3 and module name M1 the default is CHI03: an empty name, or exactly
            // CHI03, becomes M1_CHI03, while CHI3 or any other name is kept.
            string signalNumberStr = signalNumber.ToString().PadLeft(2, '0');
            string defaultChannelName = $"CHI{signalNumberStr}";
            if (String.IsNullOrEmpty(channelName) || channelName == defaultChannelName)
            {
                StringBuilder channelNameBuilder = new StringBuilder(name);
                channelNameBuilder.Append("_CHI");
                channelNameBuilder.Append(signalNumberStr);
                channelName = channelNameBuilder.ToString();
            }
            // Unlike the name, the description number is not padded: description Valve with
            // NameNumber 3 gives Valve Input Channel(3).
            if (String.IsNullOrEmpty(channelDescription))
            {
                StringBuilder channelDescriptionBuilder = new StringBuilder(description);
                channelDescriptionBuilder.Append(@" Input Channel(");
                channelDescriptionBuilder.Append(signalNumber.ToString());
                channelDescriptionBuilder.Append(")");
                channelDescription = channelDescriptionBuilder.ToString();
            }

            /* 注意顺序，既定义传参规则，也指定调用顺序 */

            /**********************************************
            ***添加通道***
            **********************************************/
            log.Debug($"调用数据库模块添加通道");
            // The callback stores into this method's locals, and the check after Request() reads
            // channelId from there.
            void handleSuccess(object channelIdObject)
            {
                log.Debug($"数据库模块成功添加通道");
                channelId = channelIdObject as string;
            }
            void handleError(Exception ex)
            {
                log.Error(ex, $"数据库模块未能成功添加通道");
            }
            var addChannelJToken = new JObject();
            addChannelJToken[nameof(IChannelInfo.ParentId)] = parentId;
            addChannelJToken[nameof(IChannelInfo.Name)] = channelName;
            addChannelJToken[nameof(IChannelInfo.SignalType)] = signalType;
            addChannelJToken[nameof(IChannelInfo.IOType)] = ioType;
            addChannelJToken[nameof(IChannelInfo.DataType)] = dataType;
            addChannelJToken[nameof(IChannelInfo.ChannelType)] = channelType;
            addChannelJToken[nameof(IChannelInfo.OPC)] = opc;
            addChannelJToken[nameof(IChannelInfo.OrderNumber)] = orderNumber;
            addChannelJToken[nameof(IChannelInfo.Description)] = channelDescription;
            ServerClient.
                CreateRequest("/Channel/AddChannel", addChannelJToken).
                Success(handleSuccess).
                Error(handleError).
                Request();
            // Without an ID, both the memory and global variables are skipped and null is
            // returned.
            if (String.IsNullOrEmpty(channelId))
            {
                log.Error($"无法获取新添加的通道的ID");
                goto addEnd;
            }

            /**********************************************
            ***添加DX输入通道的内存变量***
            **********************************************/
            log.Debug($"添加DX输入通道的内存变量");
            JToken memoryAddParam = new JObject();
            memoryAddParam[nameof(IDLCAddVariableParam.DataId)] = channelId;
            memoryAddParam[nameof(IDLCAddVariableParam.MBlockId)] = mblockId;
            memoryAddParam[nameof(IDLCAddVariableParam.StorageArea)] = storageArea;
            memoryAddParam[nameof(IDLCAddVariableParam.DataType)] = dataType;
            memoryAddParam[nameof(IDLCAddVariableParam.Description)] = channelDescription;
            var addressJToken = MemoryHelper.AddVariable(memoryAddParam);
            // The channel has already been stored on this path, so its ID is still returned even
            // though it has no variable.
            if (addressJToken == null)
            {
                log.Error($"无法添加DX输入通道的内存变量");
                goto addEnd;
            }
            // Offsets from the generated address place the global variable on its byte and bit.
            int addrOffset = addressJToken.Value<int>(nameof(ITGVMGenerateAddressResp.AddrOffset));
            int bitOffset = addressJToken.Value<int>(nameof(ITGVMGenerateAddressResp.BitOffset));

            /**********************************************
            ***添加DX输入通道的全局变量***
            **********************************************/
            log.Debug($"添加DX输入通道的全局变量");
            JToken calvomexAddParam = new JObject();
            calvomexAddParam[nameof(IDLCAddVariable2Param.DataId)] = channelId;
            calvomexAddParam[nameof(IDLCAddVariable2Param.GroupId)] = ggroupId;
            calvomexAddParam[nameof(IDLCAddVariable2Param.GroupName)] = ggroupName;
            calvomexAddParam[nameof(IDLCAddVariable2Param.Name)] = channelName;
            calvomexAddParam[nameof(IDLCAddVariable2Param.DataType)] = dataType;
            calvomexAddParam[nameof(IDLCAddVariable2Param.StorageArea)] = storageArea;
            calvomexAddParam[nameof(IDLCAddVariable2Param.AddrOffset)] = addrOffset;
            calvomexAddParam[nameof(IDLCAddVariable2Param.BitOffset)] = bitOffset;
            calvomexAddParam[nameof(IDLCAddVariable2Param.OPC)] = opc;
            calvomexAddParam[nameof(IDLCAddVariable2Param.Description)] = channelDescription;
            // The helper returns nothing, so its result does not affect the returned ID.
            CALVOMEXHelper.AddVariable(calvomexAddParam);

        addEnd:
            log.Debug($"添加完成");
            return channelId;
        }
    }
}
