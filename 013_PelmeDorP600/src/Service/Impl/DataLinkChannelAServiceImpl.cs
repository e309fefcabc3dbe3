/*
 * Creates data-link channels. For each channel description it fills in a default name and
 * description and stores the channel through the database request. It then reserves the channel's
 * memory variable with the memory helper and registers a global variable with the CALVOMEX helper,
 * using the address offsets that came back. The steps are chained: the channel ID from the first
 * step is the DataId of both later ones, and the offsets from the memory step feed the last. A
 * failure in the first two steps skips what follows, and the method returns the channel ID it got,
 * or null when the database step failed.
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
    [AppService(Name = "DataLinkChannelAService", Type = typeof(IDataLinkChannelAService))]
    public class DataLinkChannelAServiceImpl : IDataLinkChannelAService
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource]
        public IEventServerClient ServerClient;
        /// <summary>
        /// Turns a stored channel into memory-block offsets; a null result from it stops the
        /// channel before a global variable is added.
        /// </summary>
        [AppResource("DataLinkChannelAMemoryHelper")]
        public IDataLinkChannelAMemoryHelper MemoryHelper;
        /// <summary>
        /// Bound to the DataLinkChannelATGVMHelper resource; its AddVariable returns nothing, so
        /// AddChannel still returns the new channel ID whatever happens there.
        /// </summary>
        [AppResource("DataLinkChannelATGVMHelper")]
        public IDataLinkChannelATGVMHelper CALVOMEXHelper;

        /// <summary>
        /// Adds each channel in channelJArray with the same list-level parameters. The IDs
        /// AddChannel returns are not kept, and a request that fails for one channel is only logged
        /// while the loop moves on.
        /// </summary>
        public void AddChannelList(JToken addChannelListParam, JArray channelJArray)
        {
            log.Debug($"添加通道列表...");

            // A null or empty array is treated as nothing to do rather than as an error.
            if (channelJArray == null)
            {
                goto addEnd;
            }
            if(channelJArray.Count < 1)
            {
                goto addEnd;
            }

            foreach(JToken channelJToken in channelJArray)
            {
                AddChannel(addChannelListParam, channelJToken);
            }

        addEnd:
            log.Debug($"添加完成");
        }

        /// <summary>
        /// addChannelParam carries the module-wide settings shared by all channels, and
        /// channelJToken the settings of one channel. Returns the database ID of the channel, or
        /// null when it could not be stored.
        /// </summary>
        public string AddChannel(JToken addChannelParam, JToken channelJToken)
        {
            log.Debug($"添加通道...");

            string channelId = null;

            string parentId = addChannelParam.Value<string>(nameof(IDLCAddChannelParam.ParentId));
            string name = addChannelParam.Value<string>(nameof(IDLCAddChannelParam.Name));
            string description = addChannelParam.Value<string>(nameof(IDLCAddChannelParam.Description));
            string moduleCategory = addChannelParam.Value<string>(nameof(IDLCAddChannelParam.ModuleCategory));
            string moduleType = addChannelParam.Value<string>(nameof(IDLCAddChannelParam.ModuleType));
            string signalType = addChannelParam.Value<string>(nameof(IDLCAddChannelParam.SignalType));
            string ioType = addChannelParam.Value<string>(nameof(IDLCAddChannelParam.IOType));
            string storageArea = addChannelParam.Value<string>(nameof(IDLCAddChannelParam.StorageArea));
            string ggroupId = addChannelParam.Value<string>(nameof(IDLCAddChannelParam.GGroupId));
            string ggroupName = addChannelParam.Value<string>(nameof(IDLCAddChannelParam.GGroupName));
            string mblockId = addChannelParam.Value<string>(nameof(IDLCAddChannelParam.MBlockId));

            string channelName = channelJToken.Value<string>(nameof(IDLCChannelParam.Name));
            string dataType = channelJToken.Value<string>(nameof(IDLCChannelParam.DataType));
            string channelType = channelJToken.Value<string>(nameof(IDLCChannelParam.ChannelType));
            bool opc = channelJToken.Value<bool>(nameof(IDLCChannelParam.OPC));
            int orderNumber = channelJToken.Value<int>(nameof(IDLCChannelParam.OrderNumber));
            string channelDescription = channelJToken.Value<string>(nameof(IDLCChannelParam.Description));
            // A name left empty or equal to the plain CH form is replaced by the module name plus
            // a zero-padded suffix. Module M1 with OrderNumber 5 and channel name CH5 gives
            // M1_CH05, and OrderNumber 12 gives M1_CH12, since PadLeft never truncates. Any other
            // name, CH05 included, is kept as given.
            string defaultChannelName = $"CH{orderNumber}";
            if (String.IsNullOrEmpty(channelName) || channelName == defaultChannelName)
            {
                string orderNumberStr = orderNumber.ToString().PadLeft(2, '0');
                StringBuilder channelNameBuilder = new StringBuilder(name);
                channelNameBuilder.Append("_CH");
                channelNameBuilder.Append(orderNumberStr);
                channelName = channelNameBuilder.ToString();
            }
            // An empty description becomes the module description plus the order number; for
            // example, Valve with OrderNumber 5 gives Valve Channel(5).
            if(String.IsNullOrEmpty(channelDescription))
            {
                StringBuilder channelDescriptionBuilder = new StringBuilder(description);
                channelDescriptionBuilder.Append(@" Channel(");
                channelDescriptionBuilder.Append(orderNumber.ToString());
                channelDescriptionBuilder.Append(")");
                channelDescription = channelDescriptionBuilder.ToString();
            }

            /* 注意顺序，既定义传参规则，也指定调用顺序 */

            /**********************************************
            ***添加通道***
            **********************************************/
            log.Debug($"调用数据库模块添加通道");
            // The callbacks write into this method's locals, which is how the ID reaches the check
            // after Request().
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
            // A missing ID means there is no channel to attach the memory and global variables to,
            // so both later steps are skipped.
            if (String.IsNullOrEmpty(channelId))
            {
                log.Error($"无法添加通道");
                goto addEnd;
            }

            /**********************************************
            ***添加通道的内存变量***
            **********************************************/
            log.Debug($"添加通道的内存变量");
            // The new channel's ID becomes the DataId of its memory variable, linking the two.
            JToken memoryAddParam = new JObject();
            memoryAddParam[nameof(IDLCAddVariableParam.DataId)] = channelId;
            memoryAddParam[nameof(IDLCAddVariableParam.MBlockId)] = mblockId;
            memoryAddParam[nameof(IDLCAddVariableParam.StorageArea)] = storageArea;
            memoryAddParam[nameof(IDLCAddVariableParam.DataType)] = dataType;
            memoryAddParam[nameof(IDLCAddVariableParam.Description)] = channelDescription;
            var addressJToken = MemoryHelper.AddVariable(memoryAddParam);
            // On this path the channel has already been stored, so the method still returns its
            // ID, but no global variable is created.
            if(addressJToken == null)
            {
                log.Error($"无法添加通道的内存变量");
                goto addEnd;
            }
            // The global variable is placed at the byte and bit offsets generated from the memory
            // variable's absolute address.
            int addrOffset = addressJToken.Value<int>(nameof(ITGVMGenerateAddressResp.AddrOffset));
            int bitOffset = addressJToken.Value<int>(nameof(ITGVMGenerateAddressResp.BitOffset));

            /**********************************************
            ***添加通道的全局变量***
            **********************************************/
            log.Debug($"添加通道的全局变量");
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
            // Nothing is returned from this call, so its outcome does not change the ID returned
            // below.
            CALVOMEXHelper.AddVariable(calvomexAddParam);

        addEnd:
            log.Debug($"添加完成");
            return channelId;
        }
    }
}
